/*
 * Covers building configurations from a modelling task's part manager, the errors and warnings of
 * the last text import, import preferences, and rereading a changed source. Text CAD files are
 * temp .txt files with "body" lines of a name and six numbers and "parameter" lines of a name, a
 * value and an optional part name. Cancelling is done from a RecordingCommand callback while its
 * progress handler is alive.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Logic;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Modelling-task sync, import settings and messages, source updates.</summary>
    public class ModelingTaskTests
    {
        private class Connection : IModelingConnection
        {
            public IPartManager PartManager { get; set; }
        }

        /// <summary>
        /// Answers false to every preference, so passing it to AddAssembly turns parameter import
        /// off.
        /// </summary>
        private class NoParameters : IPreferenceSource
        {
            public object GetPreference(PreferenceType preferenceType) => false;
        }

        /// <summary>
        /// Each call writes a new randomly named .txt file in the temp directory and returns its
        /// path; nothing deletes it.
        /// </summary>
        private static string CadFile(string text)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(file, text);
            return file;
        }

        private static object Value(IConfigurationComponent component, string name) => component.Parameters.Single(p => p.Name == name).Value;

        [Fact]
        public void SynchronizeWithModelingTaskMakesAConfigurationOfTheTasksAssemblies()
        {
            using var task = TestModel.NewManager();
            TestModel.TwoBoxConfiguration(task, out var taskRoot);
            using var manager = TestModel.NewManager();

            // The connection wraps the task manager's part manager, so the new configuration is
            // built from the other manager's assemblies.
            var configuration = manager.SynchronizeWithModelingTask(new Connection { PartManager = new PartManager(task.ConfigMgr.PartMgr) }, out var pairs);

            var root = manager.GetConfigurationById(configuration.Id).ConfigurationComponents.Single();
            Assert.Equal(new[] { "BoxA", "BoxB" }, root.ConfigurationComponents.Select(c => c.Name));
            var taskComponents = new[] { taskRoot }.Concat(taskRoot.ConfigurationComponents);
            // Pairs map each task component's InternalId (Item1) to the id of its new component
            // (Item2), root first and then the parts in order.
            Assert.Equal(taskComponents.Select(c => c.InternalId), pairs.Select(p => p.Item1));
            Assert.Equal(taskComponents.Select(c => c.Name), pairs.Select(p => configuration.GetConfigurationComponentById(p.Item2).Name));
            var own = manager.SynchronizeWithModelingTask(new Connection { PartManager = new PartManager(manager.ConfigMgr.PartMgr) }, out _);
            Assert.Equal(new[] { "BoxA", "BoxB" }, Assert.Single(own.ConfigurationComponents).ConfigurationComponents.Select(c => c.Name));

            // A part manager that answers null to every call gives no configuration and an empty
            // pair list.
            Assert.Null(manager.SynchronizeWithModelingTask(new Connection { PartManager = DispatchProxy.Create<IPartManager, NullProxy>() }, out var none));
            Assert.Empty(none);
        }

        [Fact]
        public void ErrorsAndWarningsTellWhatTheLastImportLeftOutAndCancelStopsIt()
        {
            using var manager = TestModel.NewManager();
            var configuration = manager.CreateEmptyConfiguration();
            configuration.AddAssembly("Text", CadFile("body Good 0 0 0 1 1 1\nbody Bad 0 0\nsphere S 1"), null);
            Assert.Contains("line 2", Assert.Single(configuration.GetErrors()));
            Assert.Contains("sphere", Assert.Single(configuration.GetWarnings()));

            // Cancels from inside the progress callback once BoxA is reported, so BoxB is never
            // read.
            var command = new RecordingCommand { OnReport = r => { if (r.Message == "body BoxA") manager.CancelOperation(); } };
            IConfigurationComponent root;
            using (command.Listen(manager))
            {
                root = configuration.AddAssembly("Text", TestModel.TwoBoxes, null);
            }

            Assert.Equal("BoxA", Assert.Single(root.ConfigurationComponents).Name);
            // The earlier error and warning are gone: the lists describe only the last import,
            // here the cancelled one.
            Assert.Contains("not read", Assert.Single(configuration.GetErrors()));
            Assert.Empty(configuration.GetWarnings());
        }

        [Fact]
        public void PreferencesGivenToAddAssemblyChangeWhatIsImported()
        {
            using var manager = TestModel.NewManager();
            var configuration = manager.CreateEmptyConfiguration();
            Assert.Equal(true, configuration.GetPreference(PreferenceType.ImportParameters));

            // The source's answer stays in the configuration after the call, which is why the
            // preference reads false afterwards.
            var without = configuration.AddAssembly("Text", TestModel.TwoBoxes, new NoParameters());
            Assert.Equal(false, configuration.GetPreference(PreferenceType.ImportParameters));
            Assert.Empty(without.Parameters);
            configuration.SetPreference(PreferenceType.ImportParameters, true);
            // With a null preference source the configuration's own setting applies, so parameters
            // are imported again.
            Assert.Equal(2.5, Value(configuration.AddAssembly("Text", TestModel.TwoBoxes, null), "Depth"));

            configuration.ReleaseHold = 1;
            // ReleaseHold is passed through to the underlying part manager.
            Assert.Equal(1, ((PartManager)configuration.PartManager).PmPartMgr.ReleaseHold);
        }

        [Fact]
        public void SetCadSourceDataRenamesTheSourceAndTakesTheTypeFromTheExtension()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var sourceId = configuration.SourceIds.Single();

            configuration.SetCADSourceData(sourceId, "moved/two_boxes.STEP");

            Assert.Equal(new[] { "moved/two_boxes.STEP" }, configuration.SourceNames);
            Assert.Equal(CADSourceType.Step, configuration.PartManager.GetAssemblyById(sourceId).CADSource);
        }

        [Fact]
        public void UpdateGeometricSourceRereadsTheFileAndKeepsOrReplacesSetParameterValues()
        {
            using var manager = TestModel.NewManager();
            var file = CadFile("body A 0 0 0 1 1 1\nbody B 2 0 0 3 1 1\nparameter Size 1 A\nparameter Label first");
            var configuration = manager.CreateEmptyConfiguration();
            var root = configuration.AddAssembly("Text", file, null);
            var boxA = TestModel.Part(root, "A");
            boxA.Parameters.Single().Value = 5.0;
            // The rewritten file moves A to a y extent of 7, drops B, adds C and changes both
            // parameter values.
            File.WriteAllText(file, "body A 0 0 0 1 7 1\nbody C 5 0 0 6 1 1\nparameter Size 2 A\nparameter Label second");

            configuration.UpdateGeometricSource(configuration.SourceIds.Single(), ParameterUpdateMethod.KeepConfigurationValues);

            Assert.Equal(new[] { "A", "C" }, root.ConfigurationComponents.Select(c => c.Name));
            Assert.Equal(boxA.Id, TestModel.Part(root, "A").Id);
            // Per axis, the largest upper corner of A (1, 7, 1) and C (6, 1, 1) is (6, 7, 1).
            Assert.Equal(new double[] { 6, 7, 1 }, configuration.GetBoundingBox(0, 0).GetMaxCoord().VectorToArray());
            // Size was set by hand to 5 and is kept; Label was never set, so it takes the file's
            // new value.
            Assert.Equal(5.0, Value(boxA, "Size"));
            Assert.Equal("second", Value(root, "Label"));

            configuration.UpdateGeometricSource(configuration.SourceIds.Single(), ParameterUpdateMethod.UseSourceValues);
            // UseSourceValues overwrites the hand-set value with the file's 2.
            Assert.Equal(2.0, Value(boxA, "Size"));
        }
    }
}
