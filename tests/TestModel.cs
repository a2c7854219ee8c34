using System;
using System.IO;
using System.Linq;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Logic;
using Melmedex.Study.Core.ReferenceManager.Logic;
using Xunit;

// Several tests register on the program's one static container.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>
    /// Builds managers the way the program does and finds the test data.
    /// </summary>
    internal static class TestModel
    {
        internal static string TwoBoxes => DataFile("two_boxes.txt");

        internal static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "Data", name);

        internal static ConfigurationManagement NewManager()
        {
            var manager = new ConfigurationManagement(new WBConfigurationMgr());
            manager.ReferenceManager = new WrapReferenceManager(manager.ConfigMgr);
            return manager;
        }

        /// <summary>A configuration holding the two boxes, and its root component.</summary>
        internal static IConfiguration TwoBoxConfiguration(ConfigurationManagement manager, out IConfigurationComponent root)
        {
            var configuration = manager.CreateEmptyConfiguration();
            root = configuration.AddAssembly("Text", TwoBoxes, null);
            return configuration;
        }

        internal static IConfigurationComponent Part(IConfigurationComponent root, string name) =>
            root.ConfigurationComponents.Single(c => c.Name == name);
    }
}
