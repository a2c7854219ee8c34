/*
 * Takes the CAD path from the first argument or a file beside the executable. Dependencies are
 * registered on the shared resolver before the manager is resolved from it, and the manager is
 * disposed when the using block ends. Output is one tab-separated line for the root and each
 * direct child, then the box corners.
 */
using System;
using System.IO;
using System.Linq;
using Melmedex.Study.Core.CfgMgmt.Logic;
using Melmedex.Study.Core.CfgMgmt.Logic.Operations;
using Melmedex.Study.Core.ReferenceManager.Logic;
using Melmedex.Study.IoC;
using Unity;

namespace Melmedex.Examples
{
    /// <summary>
    /// Imports a CAD file into a configuration and prints its components and bounding box.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // With no arguments, this falls back to assembly.txt in the application's base
            // directory.
            var cadFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "assembly.txt");
            ConfigurationManagement.RegisterDependencies(AimDependencyResolver.Resolver);
            PersistenceManager.RegisterDependencies(AimDependencyResolver.Resolver);

            using (var manager = AimDependencyResolver.Resolver.Resolve<ConfigurationManagement>())
            {
                manager.ReferenceManager = new WrapReferenceManager(manager.ConfigMgr);
                var configuration = manager.CreateEmptyConfiguration();
                var root = configuration.AddAssembly("Text", cadFile, null);

                // Lists only the root and its direct children; grandchildren are not visited.
                foreach (var component in new[] { root }.Concat(root.ConfigurationComponents))
                {
                    Console.WriteLine($"{component.Id}\t{component.DisplayName}\t{component.ComponentType}");
                }

                var box = configuration.GetBoundingBox(0, 0);
                Console.WriteLine($"bounding box: ({string.Join(", ", box.GetMinCoord().VectorToArray())}) to ({string.Join(", ", box.GetMaxCoord().VectorToArray())}) {configuration.LengthUnit}");
            }
        }
    }
}
