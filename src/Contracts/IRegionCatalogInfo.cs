using System;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// The file and settings of a region catalog to import.
    /// </summary>
    public interface IRegionCatalogInfo
    {
        string FileName { get; set; }
        string FileType { get; set; }
        string ImportOptions { get; set; }
        IntPtr RegionCatalog { get; set; }
        string UnitString { get; set; }
        bool UsePersistence { get; set; }
    }
}
