// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// region catalog imports and the mesh import data they leave.
using System;
using System.Collections.Generic;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IRegionCatalogData
    {
        string FileName { get; set; }
        string FileType { get; set; }
        string ImportOptions { get; set; }
        nint RegionCatalog { get; set; }
        string UnitString { get; set; }
        int UsePersistence { get; set; }
    }

    public class RegionCatalogData : IRegionCatalogData
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string ImportOptions { get; set; }
        public nint RegionCatalog { get; set; }
        public string UnitString { get; set; }
        public int UsePersistence { get; set; }
    }

    public interface ICMMeshImport
    {
        uint AssemblyMeshId { get; }
        IAnsUINTColl PartRegionIds { get; }
        IAnsUINTColl ComponentRegionIds { get; }
        MeshFormat MeshFileFormat { get; }
        string MeshFileName { get; set; }
        uint SourceId { get; }
        void get_TopoReferenceString(uint topologyReferenceId, ref string topologyReferenceString);
    }

    public interface IWBMeshManager
    {
        void Clear();
    }

    /// <summary>Keeps the mesh import data by source id.</summary>
    public class WBMeshManager : IWBMeshManager
    {
        internal readonly Dictionary<uint, ICMMeshImport> Imports = new Dictionary<uint, ICMMeshImport>();

        public void Clear()
        {
            Imports.Clear();
        }
    }

    public partial class WBConfiguration
    {
        public void UpdateRegionCatalogSource(uint sourceId, IRegionCatalogData regionCatalogData)
        {
            throw new NotImplementedException();
        }
    }

    public partial class WBConfigurationMgr
    {
        /// <summary>Whether the configuration holds the mesh region with this id.</summary>
        internal bool HoldsMeshRegion(WBConfiguration configuration, uint regionId)
        {
            throw new NotImplementedException();
        }

        public CMLookup<ICMMeshImport> MeshImportData => throw new NotImplementedException();

        public IWBConfiguration ImportRegionCatalog(IRegionCatalogData regionCatalogData)
        {
            throw new NotImplementedException();
        }
    }
}
