/*
 * Checks the configuration life cycle: attaching the two-box CAD file, finding, duplicating,
 * merging and destroying configurations, adding and removing assemblies, and choosing the length
 * unit. Each test creates its own manager and disposes it when it ends. Bounding boxes come from
 * GetBoundingBox and are compared as coordinate arrays.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Configurations.</summary>
    public class ConfigurationTests
    {
        [Fact]
        public void AddAssemblyAttachesTheCadFileAsAnAssemblyWithAPartPerBody()
        {
            using var manager = TestModel.NewManager();
            var configuration = manager.CreateEmptyConfiguration();
            // A new empty configuration reports itself as default until an assembly is attached.
            // After that it has a nonzero id.
            Assert.True(configuration.IsDefaultConfiguration);

            var root = configuration.AddAssembly("Text", TestModel.TwoBoxes, null);

            Assert.False(configuration.IsDefaultConfiguration);
            Assert.NotEqual(0u, configuration.Id);
            Assert.Equal(ComponentType.AssemblyOccurrence, root.ComponentType);
            Assert.Equal(new[] { "BoxA", "BoxB" }, root.ConfigurationComponents.Select(c => c.Name));
            Assert.All(root.ConfigurationComponents, c => Assert.Equal(ComponentType.PartComponent, c.ComponentType));
            Assert.Equal(new[] { TestModel.TwoBoxes }, configuration.SourceNames);
            Assert.Equal(UnitType.Millimeter, configuration.LengthUnit);
            // The overall box covers both bodies, from the origin to (6, 2, 3).
            var box = configuration.GetBoundingBox(0, 0);
            Assert.Equal(new double[] { 0, 0, 0 }, box.GetMinCoord().VectorToArray());
            Assert.Equal(new double[] { 6, 2, 3 }, box.GetMaxCoord().VectorToArray());

            // Adding the same file a second time adds another root component and another source id
            // rather than replacing the first.
            configuration.AddAssembly("Text", TestModel.TwoBoxes, null);
            Assert.Equal(2, manager.GetConfigurationById(configuration.Id).ConfigurationComponents.Count);
            Assert.Equal(2, configuration.SourceIds.Count);
        }

        [Fact]
        public void ConfigurationsAreFoundDuplicatedMergedAndDestroyed()
        {
            using var manager = TestModel.NewManager();
            var first = TestModel.TwoBoxConfiguration(manager, out var root);
            var boxA = TestModel.Part(root, "BoxA");

            Assert.Equal(first.Id, manager.GetConfigurationByComponentId(boxA.Id).Id);
            Assert.Null(manager.GetConfigurationByComponentId(99999));

            var duplicate = manager.DuplicateConfiguration(first);
            Assert.NotEqual(first.Id, duplicate.Id);
            Assert.Equal(new[] { "BoxA", "BoxB" }, duplicate.ConfigurationComponents.Single().ConfigurationComponents.Select(c => c.Name));

            var dummy = duplicate.CreateDummyBoxAssembly("Dummy");
            Assert.Equal("Dummy", Assert.Single(dummy.ConfigurationComponents).Name);
            // The merge lists the top-level components of the sources in order: first's root, the
            // duplicate's root, then the duplicate's Dummy assembly. Roots are named after the
            // source path.
            var merged = manager.CreateConfiguration(new List<IConfiguration> { first, duplicate });
            Assert.Equal(new[] { TestModel.TwoBoxes, TestModel.TwoBoxes, "Dummy" }, merged.ConfigurationComponents.Select(c => c.Name));

            manager.DestroyConfiguration(merged);
            // After a configuration is destroyed, looking up its id returns a default
            // configuration rather than null.
            Assert.True(manager.GetConfigurationById(merged.Id).IsDefaultConfiguration);
        }

        [Fact]
        public void ComponentsAreAddedRemovedAndLeftOutOfTheVisibleBox()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var existing = configuration.AddExistingAssembly(root.Name);
            Assert.Equal(2, existing.ConfigurationComponents.Count);
            // AddExistingAssembly copies an assembly found by name and returns null for an unknown
            // name. Removing the copy leaves only the original root.
            Assert.Null(configuration.AddExistingAssembly("none"));
            configuration.RemoveComponent(existing);
            Assert.Single(configuration.ConfigurationComponents);

            TestModel.Part(root, "BoxA").IsSuppressed = true;

            // With 1 as the second argument, the suppressed BoxA is left out, so the box starts at
            // BoxB's x of 5. With 0, BoxA still counts and the box starts at the origin.
            Assert.Equal(new double[] { 5, 0, 0 }, configuration.GetBoundingBox(0, 1).GetMinCoord().VectorToArray());
            Assert.Equal(new double[] { 0, 0, 0 }, configuration.GetBoundingBox(0, 0).GetMinCoord().VectorToArray());
        }

        [Fact]
        public void LengthUnitFallsBackToTheDefaultUnitSystem()
        {
            using var manager = TestModel.NewManager();
            // The temporary file holds one body line and no unit, so the length unit falls back to
            // the DefaultUnitSystem set here before the file is added.
            manager.DefaultUnitSystem = UnitType.Inch;
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(file, "body Box 0 0 0 1 1 1");
            var configuration = manager.CreateEmptyConfiguration();
            configuration.AddAssembly("Text", file, null);

            Assert.Equal(UnitType.Inch, manager.GetConfigurationById(configuration.Id).LengthUnit);
        }
    }
}
