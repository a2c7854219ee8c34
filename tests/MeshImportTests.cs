/*
 * Imports region catalogs, which are files with one region line per name, into configurations and
 * checks the mesh import data kept for each source. An imported catalog gives a single root whose
 * parts are the regions in file order, and the mesh data links that root, the source and the
 * region ids. Updating a source rereads its catalog, and a failed update leaves the configuration
 * as it was. Catalog infos of a type other than RegionCatalogInfoWrapper end in
 * InvalidCastException.
 */
using System;
using System.IO;
using System.Linq;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Region catalogs and mesh imports.</summary>
    public class MeshImportTests
    {
        /// <summary>
        /// A second IRegionCatalogInfo implementation, used only to show that catalog infos which
        /// aren't RegionCatalogInfoWrapper are rejected.
        /// </summary>
        private class OtherRegionCatalogInfo : IRegionCatalogInfo
        {
            public string FileName { get; set; }
            public string FileType { get; set; }
            public string ImportOptions { get; set; }
            public IntPtr RegionCatalog { get; set; }
            public string UnitString { get; set; }
            public bool UsePersistence { get; set; }
        }

        /// <summary>
        /// Writes a randomly named temp file with one "region &lt;name&gt;" line per argument, in
        /// argument order, and wraps it as a cdb catalog with no unit; the file is not deleted.
        /// </summary>
        private static RegionCatalogInfoWrapper Catalog(params string[] regions)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(file, regions.Select(r => "region " + r));
            return new RegionCatalogInfoWrapper { FileName = file, FileType = "cdb" };
        }

        [Fact]
        public void ImportedCatalogGivesAComponentAndImportDataPerRegion()
        {
            using var manager = TestModel.NewManager();
            var missing = new RegionCatalogInfoWrapper { FileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), FileType = "cdb" };
            Assert.Throws<FileNotFoundException>(() => manager.ImportRegionCatalog(missing));
            var pmdb = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // An empty configuration saved to pmdb reads back as no configurations at all.
            manager.CreateEmptyConfiguration().PartManager.SaveToFile(pmdb, false);
            Assert.Empty(manager.ConfigurationsFromPmdb(pmdb));
            var catalog = Catalog("Inlet", "Outlet");
            // This unit becomes the configuration's LengthUnit, checked below.
            catalog.UnitString = "Millimeter";

            var configuration = manager.ImportRegionCatalog(catalog);

            var root = Assert.Single(configuration.ConfigurationComponents);
            Assert.Equal(new[] { "Inlet", "Outlet" }, root.ConfigurationComponents.Select(c => c.Name));
            Assert.Equal(UnitType.Millimeter, configuration.LengthUnit);
            Assert.All(root.ConfigurationComponents, c => Assert.Equal(ComponentType.PartComponent, c.ComponentType));
            var sourceId = Assert.Single(configuration.SourceIds);
            var data = manager.GetMeshImportData(sourceId);
            Assert.Equal(root.Id, data.AssemblyMeshId);
            Assert.Equal(sourceId, data.SourceId);
            Assert.Equal(MeshFormat.Cdb, data.MeshFileFormat);
            Assert.Equal(catalog.FileName, data.MeshFileName);
            // Component ids and region ids come in the same order as the catalog's region lines.
            Assert.Equal(root.ConfigurationComponents.Select(c => c.Id), data.ComponentRegionIds);
            Assert.Equal(new[] { "Inlet", "Outlet" }, data.PartRegionIds.Select(data.GetTopoReferenceString));
            // The returned object is live: setting its file name changes what the next lookup
            // returns.
            data.MeshFileName = "renamed.cdb";
            Assert.Equal("renamed.cdb", manager.GetMeshImportData(sourceId).MeshFileName);
            // An id that belongs to no source gives null instead of throwing.
            Assert.Null(manager.GetMeshImportData(sourceId + 1000));

            // Replacing the Inlet and Outlet catalog with a one-region catalog leaves a root whose
            // only part is Wall.
            configuration.UpdateRegionCatalogSource(sourceId, Catalog("Wall"));

            Assert.Equal("Wall", Assert.Single(Assert.Single(configuration.ConfigurationComponents).ConfigurationComponents).Name);
            Assert.Equal(new[] { "Wall" }, manager.GetMeshImportData(sourceId).PartRegionIds.Select(manager.GetMeshImportData(sourceId).GetTopoReferenceString));
            var names = configuration.SourceNames.ToList();
            // A missing file fails the update and leaves source names and components as they were.
            Assert.Throws<FileNotFoundException>(() => configuration.UpdateRegionCatalogSource(sourceId, missing));
            Assert.Equal(names, configuration.SourceNames);
            Assert.Equal("Wall", Assert.Single(Assert.Single(configuration.ConfigurationComponents).ConfigurationComponents).Name);
        }

        [Fact]
        public void MeshReferenceOffsetIsFoundOnlyInTheConfigurationHoldingTheRegion()
        {
            using var manager = TestModel.NewManager();
            var configuration = manager.ImportRegionCatalog(Catalog("Inlet"));
            var other = TestModel.TwoBoxConfiguration(manager, out _);
            var region = manager.GetMeshImportData(configuration.SourceIds.Single()).PartRegionIds.Single();
            var referenceId = manager.CreateReference(EntityType.MeshReference, region, configuration);

            var reference = (IWrapMeshReference)manager.ReferenceManager.GetReference(EntityType.MeshReference, referenceId);

            Assert.Equal(referenceId, configuration.GetOffsetReferenceId(reference));
            // Zero means the reference is not found in that configuration.
            Assert.Equal(0u, other.GetOffsetReferenceId(reference));
        }

        [Fact]
        public void CatalogInfoOfAnotherTypeThrows()
        {
            using var manager = TestModel.NewManager();

            Assert.Throws<InvalidCastException>(() => manager.ImportRegionCatalog(new OtherRegionCatalogInfo()));
            // The empty configuration has no source 1, yet the cast error is what surfaces.
            Assert.Throws<InvalidCastException>(() => manager.CreateEmptyConfiguration().UpdateRegionCatalogSource(1, new OtherRegionCatalogInfo()));
        }
    }
}
