// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// region catalog imports and the mesh import data they leave.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IRegionCatalogData
    {
        string FileName { get; set; }
        string FileType { get; set; }
        string ImportOptions { get; set; }
        IntPtr RegionCatalog { get; set; }
        string UnitString { get; set; }
        int UsePersistence { get; set; }
    }

    public class RegionCatalogData : IRegionCatalogData
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string ImportOptions { get; set; }
        public IntPtr RegionCatalog { get; set; }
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

    /// <summary>What a region catalog import made: its mesh assembly, regions and their components.</summary>
    public class CMMeshImport : ICMMeshImport
    {
        internal readonly Dictionary<uint, string> Regions = new Dictionary<uint, string>();
        internal readonly List<uint> ComponentIds = new List<uint>();
        internal string FileType;

        public uint AssemblyMeshId { get; internal set; }

        public IAnsUINTColl PartRegionIds => new AnsUINTColl(Regions.Keys);

        public IAnsUINTColl ComponentRegionIds => new AnsUINTColl(ComponentIds);

        public MeshFormat MeshFileFormat => Enum.TryParse<MeshFormat>(FileType, true, out var format) ? format : MeshFormat.Unknown;

        public string MeshFileName { get; set; }

        public uint SourceId { get; internal set; }

        /// <summary>The region's name, for a region id of this import.</summary>
        public void get_TopoReferenceString(uint topologyReferenceId, ref string topologyReferenceString)
        {
            if (Regions.TryGetValue(topologyReferenceId, out var name))
            {
                topologyReferenceString = name;
            }
        }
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
        /// <summary>Replaces the source's regions with those of the catalog's file.</summary>
        public void UpdateRegionCatalogSource(uint sourceId, IRegionCatalogData regionCatalogData)
        {
            var regionNames = WBConfigurationMgr.RegionNames(regionCatalogData);
            var root = Roots.First(r => r.PmAssembly.Id == sourceId);
            root.Children.Clear();
            root.PmAssembly.FilePath = regionCatalogData.FileName;
            Manager.ReadRegions(root, regionCatalogData, regionNames);
        }
    }

    public partial class WBConfigurationMgr
    {
        private WBMeshManager Meshes => (WBMeshManager)MeshManager;

        /// <summary>Whether the configuration holds the mesh region with this id.</summary>
        internal bool HoldsMeshRegion(WBConfiguration configuration, uint regionId) => configuration.AllComponents.Any(c => c.RegionId == regionId);

        public CMLookup<ICMMeshImport> MeshImportData => new CMLookup<ICMMeshImport>(id => Meshes.Imports.TryGetValue(id, out var data) ? data : null);

        /// <summary>
        /// A configuration holding the catalog as an assembly component with a part component per
        /// <c>region NAME</c> line of its file.
        /// </summary>
        public IWBConfiguration ImportRegionCatalog(IRegionCatalogData regionCatalogData)
        {
            var regionNames = RegionNames(regionCatalogData);
            var configuration = NewConfiguration();
            var assembly = new PmAssembly { Id = PartManager.NextId(), Name = regionCatalogData.FileName, FilePath = regionCatalogData.FileName, Lines = new string[0] };
            PartManager.Assemblies.Add(assembly);
            ReadRegions(configuration.AddRoot(assembly), regionCatalogData, regionNames);
            return configuration;
        }

        /// <summary>The names on the <c>region NAME</c> lines of the catalog's file, which must exist.</summary>
        internal static List<string> RegionNames(IRegionCatalogData regionCatalogData)
        {
            var names = new List<string>();
            foreach (var line in File.ReadAllLines(regionCatalogData.FileName))
            {
                var fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 2 && fields[0] == "region")
                {
                    names.Add(fields[1]);
                }
            }
            return names;
        }

        /// <summary>Gives the catalog's root its unit and a component per region, and records its import data.</summary>
        internal void ReadRegions(WBConfigurationComponent root, IRegionCatalogData regionCatalogData, List<string> regionNames)
        {
            if (Enum.TryParse<UnitType>(regionCatalogData.UnitString, true, out var unit))
            {
                root.PmAssembly.Unit = unit;
            }
            var import = new CMMeshImport { AssemblyMeshId = root.Id, SourceId = root.PmAssembly.Id, MeshFileName = regionCatalogData.FileName, FileType = regionCatalogData.FileType };
            foreach (var name in regionNames)
            {
                var region = new WBConfigurationComponent(root.Owner, PartManager.NextId(), root.PmAssembly, null) { Parent = root, RegionId = PartManager.NextId(), Name = name };
                root.Children.Add(region);
                import.Regions[region.RegionId] = name;
                import.ComponentIds.Add(region.Id);
            }
            Meshes.Imports[import.SourceId] = import;
        }
    }
}
