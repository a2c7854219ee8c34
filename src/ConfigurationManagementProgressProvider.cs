using System;
using System.Runtime.InteropServices;

using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Logic;
using Melmedex.Study.Core.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Configuration Management Progress provider
    /// </summary>
    public class ConfigurationManagementProgressProvider : IModelManagementProgressProvider
    {
        /// <summary> C# side delegate handler.  </summary>
        /// <param name="sender">Sender HA context.</param>
        /// <param name="args">Event Arguments.</param>
        private delegate void OnProgressHandler([MarshalAs(UnmanagedType.IUnknown)] object sender, [MarshalAs(UnmanagedType.Interface)] IPmPartMgrEventArgs args);

        /// <summary>  Pointer to the C# delegate handler for progress event.  </summary>
        private OnProgressHandler _handler;

        /// <summary>  Progress handler consumer.  </summary>
        private IModelManagementProgressHandler _importProgressHandler;

        /// <summary>  Our Configuration Management.  </summary>
        private IModelManagement _modelManagement;

        /// <summary>
        /// Registers the geometry import progress handler.
        /// </summary>
        /// <param name="modelManagement">The geometry management.</param>
        /// <param name="modelManagementProgressHandler">The progress handler.</param>
        public void RegisterModelManagementProgressHandler(IModelManagement modelManagement, IModelManagementProgressHandler modelManagementProgressHandler)
        {
            _modelManagement = modelManagement;
            _importProgressHandler = modelManagementProgressHandler;
            AddFunctionPointer(_modelManagement);
        }

        /// <summary>
        /// Unregisters the geometry import progress handler.
        /// </summary>
        public void UnregisterModelManagementProgressHandler()
        {
            RemoveFunctionPointer(_modelManagement);
        }

        /// <summary>
        /// Progress handler.
        /// </summary>
        /// <param name="sender">Object sending event.</param>
        /// <param name="args">Event parameters, progress, etc.</param>
        public void OnProgress(object sender, IPmPartMgrEventArgs args)
        {
            // Native progress is converted to a double and passed on with its message to the
            // consumer registered last.
            _importProgressHandler.OnProgress(new ProgressEventArgs(Convert.ToDouble(args.TotalProgress), args.Message));
        }

        /// <summary>
        /// Add C++/CLI delegate to handle progress updates.
        /// </summary>
        private void AddFunctionPointer(IModelManagement modelManagement)
        {
            // The delegate is kept in a field so the garbage collector does not collect it while
            // native code still holds its function pointer.
            _handler = OnProgress;
            var cpp = GetPartManagerDelegate(modelManagement);
            if (cpp == null)
            {
                // Registration fails when the model management is not this concrete
                // ConfigurationManagement or its part manager is missing.
                throw new InvalidOperationException("Cannot access the OnProgress event.");
            }

            var pointer = Marshal.GetFunctionPointerForDelegate(_handler);
            cpp.AddCFncPtr(pointer);
        }

        private Common.Interop.AnsCoreObjects.INoMarshalAnsDelegate GetPartManagerDelegate(IModelManagement modelManagement)
        {
            // The native progress event can only be reached through the concrete
            // ConfigurationManagement and its part manager; any other type returns null.
            if (!(modelManagement is ConfigurationManagement configurationManagement))
            {
                return null;
            }

            var pmPartMgr = configurationManagement.ConfigMgr.PartMgr;

            Common.Interop.AnsCoreObjects.INoMarshalAnsDelegate progressInvoke = null;
            if (pmPartMgr != null)
            {
                progressInvoke = pmPartMgr.OnProgress;
            }

            return progressInvoke;
        }

        /// <summary>
        /// Remove C++/CLI delegate handler for progress updates.
        /// </summary>
        private void RemoveFunctionPointer(IModelManagement modelManagement)
        {
            var cpp = GetPartManagerDelegate(modelManagement);
            // The pointer is taken from the same stored delegate, so it matches the one added and
            // native code can find it for removal.
            var pointer = Marshal.GetFunctionPointerForDelegate(_handler);
            if (pointer != IntPtr.Zero)
            {
                cpp.RemoveCFncPtr(pointer);
                pointer = IntPtr.Zero;
            }

            cpp.RemoveCFncPtr(pointer);
        }
    }
}
