/*
 * Presents an interop IRegionCatalogData through IRegionCatalogInfo. Each property reads and
 * writes the underlying object directly, with no copy or validation. The one exception is
 * UsePersistence, which is converted between the interop integer and a bool.
 */
using System;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class RegionCatalogInfoWrapper : IRegionCatalogInfo
    {
        private readonly IRegionCatalogData _regionCatalogData;

        /// <summary>
        /// Without an argument, the wrapper owns a new RegionCatalogData instance, which callers
        /// can then reach through the RegionCatalogData property.
        /// </summary>
        public RegionCatalogInfoWrapper()
        {
            _regionCatalogData = new RegionCatalogData();
        }

        public RegionCatalogInfoWrapper(IRegionCatalogData regionCatalogData)
        {
            _regionCatalogData = regionCatalogData;
        }

        public IRegionCatalogData RegionCatalogData => _regionCatalogData;

        public string FileName
        {
            get => _regionCatalogData.FileName;
            set => _regionCatalogData.FileName = value;
        }

        public string FileType
        {
            get => _regionCatalogData.FileType;
            set => _regionCatalogData.FileType = value;
        }

        public string ImportOptions
        {
            get => _regionCatalogData.ImportOptions;
            set => _regionCatalogData.ImportOptions = value;
        }

        public IntPtr RegionCatalog
        {
            get => _regionCatalogData.RegionCatalog;
            set => _regionCatalogData.RegionCatalog = value;
        }

        public string UnitString
        {
            get => _regionCatalogData.UnitString;
            set => _regionCatalogData.UnitString = value;
        }

        public bool UsePersistence
        {
            // Only the exact value 1 reads as true, so 0, 2 or -1 all read false. Writing always
            // stores 1 or 0.
            get => _regionCatalogData.UsePersistence == 1;
            set => _regionCatalogData.UsePersistence = value ? 1 : 0;
        }
    }
}
