/*
 * Forwards progress reports from model management to a dynamic command. Construction checks both
 * arguments for null, resolves the progress provider from the dependency resolver and registers
 * this handler for the given model management. After that, each OnProgress call is passed to the
 * command unchanged. Dispose undoes the registration through the same provider.
 */
using System;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.Contracts;
using Melmedex.Study.Core.Contracts.DynamicCommands;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.IoC;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class ModelManagementProgressHandler : IModelManagementProgressHandler, IDisposable
    {
        private readonly IDynamicCommand _dynamicCommand;
        private readonly IModelManagementProgressProvider _modelManagementProgressProvider;
            
        public ModelManagementProgressHandler(IModelManagement modelManagement, IDynamicCommand dynamicCommand)
        {
            if (modelManagement == null)
            {
                throw new ArgumentNullException(nameof(modelManagement));
            }

            if (dynamicCommand == null)
            {
                throw new ArgumentNullException(nameof(dynamicCommand));
            }

            // Subscribe to the model progress event.
            _dynamicCommand = dynamicCommand;
            // The provider is kept in a field because Dispose needs this instance to unregister.
            _modelManagementProgressProvider = AimDependencyResolver.Resolver.Resolve<IModelManagementProgressProvider>();
            // Registration comes last, after both fields are set, so a progress callback arriving
            // at once finds _dynamicCommand ready.
            _modelManagementProgressProvider.RegisterModelManagementProgressHandler(modelManagement,this);
        }

        public void Dispose()
        {
            AimDependencyResolver.Resolver.Resolve<IModelManagementProgressProvider>();
            _modelManagementProgressProvider.UnregisterModelManagementProgressHandler();
        }

        /// <summary>
        /// Event for reporting the progress to the dynamic command.
        /// </summary>
        /// <param name="progressEventArgs"> Information regarding the status of progress. </param>
        public void OnProgress(ProgressEventArgs progressEventArgs)
        {
            // The arguments are passed through without change or filtering.
            _dynamicCommand.OnProgress(progressEventArgs);
        }
    }
}
