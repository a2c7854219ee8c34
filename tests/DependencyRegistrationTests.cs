/*
 * Checks that registering the configuration and persistence dependencies on the shared resolver is
 * enough to resolve a working ConfigurationManagement, its progress provider and a
 * PersistenceManager. Both registrations come before any Resolve call. The resolved manager loads
 * the two-box file into one root with two parts.
 */
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Logic.Operations;
using Melmedex.Study.IoC;
using Unity;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Dependency registration.</summary>
    public class DependencyRegistrationTests
    {
        [Fact]
        public void RegisteredContainerResolvesAWorkingManagerAndItsProgressProvider()
        {
            ConfigurationManagement.RegisterDependencies(AimDependencyResolver.Resolver);
            PersistenceManager.RegisterDependencies(AimDependencyResolver.Resolver);

            using var manager = AimDependencyResolver.Resolver.Resolve<ConfigurationManagement>();
            var configuration = manager.CreateEmptyConfiguration();
            configuration.AddAssembly("Text", TestModel.TwoBoxes, null);

            Assert.Equal(2, Assert.Single(manager.GetConfigurationById(configuration.Id).ConfigurationComponents).ConfigurationComponents.Count);
            Assert.IsType<ConfigurationManagementProgressProvider>(AimDependencyResolver.Resolver.Resolve<IModelManagementProgressProvider>());
            Assert.IsType<PersistenceManager>(AimDependencyResolver.Resolver.Resolve<PersistenceManager>());
        }
    }
}
