/*
 * Checks that import progress reaches a dynamic command only while a
 * ModelManagementProgressHandler made for it is alive, and that the handler's constructor refuses
 * bad arguments. RecordingCommand stores every report and can run a callback on each one, which
 * other tests use to cancel an import part way.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.Contracts;
using Melmedex.Study.Core.Contracts.DynamicCommands;
using Melmedex.Study.IoC;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>A command that keeps the progress it is shown and may act on each report.</summary>
    internal class RecordingCommand : IDynamicCommand
    {
        internal readonly List<ProgressEventArgs> Reports = new List<ProgressEventArgs>();
        /// <summary>
        /// Runs after the report is stored, so a callback that cancels still leaves the report that
        /// triggered it in Reports.
        /// </summary>
        internal Action<ProgressEventArgs> OnReport = r => { };

        public void OnProgress(ProgressEventArgs progressEventArgs)
        {
            Reports.Add(progressEventArgs);
            OnReport(progressEventArgs);
        }

        /// <summary>A progress handler for the manager, made through the program's container.</summary>
        internal ModelManagementProgressHandler Listen(IModelManagement manager)
        {
            // Registration is repeated on every call, before the handler is constructed.
            ConfigurationManagement.RegisterDependencies(AimDependencyResolver.Resolver);
            return new ModelManagementProgressHandler(manager, this);
        }
    }

    /// <summary>Any interface, answering null to every call.</summary>
    public class NullProxy : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }

    /// <summary>Import progress.</summary>
    public class ImportProgressTests
    {
        [Fact]
        public void ImportProgressReachesTheCommandUntilTheHandlerIsDisposed()
        {
            using var manager = TestModel.NewManager();
            var command = new RecordingCommand();
            using (command.Listen(manager))
            {
                TestModel.TwoBoxConfiguration(manager, out _);
            }

            // Index 0 is skipped: only reports 1 to 3 are checked, one for the unit and one for
            // each body in file order.
            Assert.Equal(new[] { "unit Millimeter", "body BoxA", "body BoxB" }, command.Reports.GetRange(1, 3).ConvertAll(r => r.Message));
            var reports = command.Reports.Count;
            Assert.Equal(100, command.Reports[reports - 1].Progress);
            // Starting at 1 compares each report with the one before it, so progress must rise
            // strictly and a repeated percentage fails.
            for (var i = 1; i < command.Reports.Count; i++)
            {
                Assert.True(command.Reports[i].Progress > command.Reports[i - 1].Progress);
            }

            // The handler was disposed at the end of the using block, so this second import must
            // add no reports.
            TestModel.TwoBoxConfiguration(manager, out _);
            Assert.Equal(reports, command.Reports.Count);
        }

        [Fact]
        public void HandlerRefusesNullArgumentsAndAnotherModelManagement()
        {
            using var manager = TestModel.NewManager();
            var command = new RecordingCommand();

            Assert.Throws<ArgumentNullException>(() => command.Listen(null));
            Assert.Throws<ArgumentNullException>(() => new ModelManagementProgressHandler(manager, null));
            // NullProxy supplies an IModelManagement that is not the test's manager; it is refused
            // with InvalidOperationException rather than a null-argument error.
            Assert.Throws<InvalidOperationException>(() => command.Listen(DispatchProxy.Create<IModelManagement, NullProxy>()));
        }
    }
}
