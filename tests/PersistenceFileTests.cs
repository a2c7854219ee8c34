/*
 * Saves a configuration to files and reads it back, checks the pmdb export, and shows what Clear
 * and Dispose do to the model. After the model is cleared, looking up an old configuration id
 * gives the default configuration, which the tests use as the sign that the model is gone.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Save/load, pmdb, dirty flags, Clear and Dispose.</summary>
    public class PersistenceFileTests
    {
        /// <summary>
        /// Creates a new randomly named directory under the temp path on each call and returns its
        /// full path.
        /// </summary>
        private static string TempDirectory() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void SavedModelComesBackAfterClear()
        {
            var directory = TempDirectory();
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var boxA = TestModel.Part(root, "BoxA");
            // BoxA's single alignment refers to its body; that id is kept to check body
            // suppression and the alignment after loading.
            var bodyOfA = (uint)Assert.Single(boxA.Alignments).Reference.Id;
            boxA.Name = "Renamed";
            TestModel.Part(root, "BoxB").IsSuppressed = true;
            root.SetBodySuppressed(bodyOfA, true);
            Assert.Single(boxA.Parameters).Value = 12.0;
            configuration.IsMarked = true;
            // Component ids are recorded so the load can be shown to restore the same ids, not new
            // ones.
            var ids = root.ConfigurationComponents.Select(c => c.Id).ToList();

            // Writes model.cfgmgr into the directory; Clear then empties the model, so the load
            // below must restore everything from the file.
            manager.SaveToFile(configuration, directory, "model");
            Assert.True(File.Exists(Path.Combine(directory, "model.cfgmgr")));
            manager.Clear();
            Assert.True(manager.GetConfigurationById(configuration.Id).IsDefaultConfiguration);
            manager.LoadFromFile(directory, "model");

            var loaded = manager.GetConfigurationById(configuration.Id);
            var loadedRoot = loaded.ConfigurationComponents.Single();
            var parts = loadedRoot.ConfigurationComponents;
            Assert.True(loaded.IsMarked);
            Assert.Equal(ids, parts.Select(c => c.Id));
            Assert.Equal(new[] { "Renamed", "BoxB" }, parts.Select(c => c.Name));
            Assert.Equal(new[] { false, true }, parts.Select(c => c.IsSuppressed));
            Assert.True(loadedRoot.GetBodySuppressed(bodyOfA));
            Assert.Equal(12.0, parts.First().Parameters.Single().Value);
            Assert.Equal(bodyOfA, parts.First().Alignments.Single().Reference.Id);
        }

        [Fact]
        public void LoadingAMissingFileThrowsAndLeavesTheModel()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);

            Assert.Throws<FileNotFoundException>(() => manager.LoadFromFile(TempDirectory(), "missing"));
            // The exception leaves the existing configuration in place instead of clearing it
            // first.
            Assert.False(manager.GetConfigurationById(configuration.Id).IsDefaultConfiguration);
        }

        [Fact]
        public void PmdbHoldsOnlyTheSavedConfigurationsAssemblies()
        {
            var file = Path.Combine(TempDirectory(), "model.pmdb");
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            // A second configuration with an extra dummy assembly exists only to show that it is
            // not written to the pmdb.
            TestModel.TwoBoxConfiguration(manager, out _).CreateDummyBoxAssembly("Dummy");

            configuration.SaveToPmdbFile(file);

            // After saving, the root assembly is no longer marked.
            Assert.False(root.Assembly.IsMarked);
            var read = Assert.Single(manager.ConfigurationsFromPmdb(file));
            // Reading a pmdb creates a new configuration with its own id.
            Assert.NotEqual(configuration.Id, read.Id);
            Assert.Equal(new[] { "BoxA", "BoxB" }, read.ConfigurationComponents.Single().ConfigurationComponents.Select(c => c.Name));
            // An empty pmdb file yields no configurations instead of an exception.
            File.WriteAllText(file, string.Empty);
            Assert.Empty(manager.ConfigurationsFromPmdb(file));
        }

        [Fact]
        public void DisposeClearsTheModelOnce()
        {
            var manager = TestModel.NewManager();
            var first = TestModel.TwoBoxConfiguration(manager, out _);
            manager.Dispose();
            Assert.True(manager.GetConfigurationById(first.Id).IsDefaultConfiguration);

            var second = TestModel.TwoBoxConfiguration(manager, out _);
            // A second Dispose does not clear again, so the configuration made after the first one
            // survives.
            manager.Dispose();
            Assert.False(manager.GetConfigurationById(second.Id).IsDefaultConfiguration);
        }
    }
}
