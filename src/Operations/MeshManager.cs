/*
 * Keeps the native mesh manager passed to the constructor for the lifetime of the wrapper.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Operations
{
    /// <summary>
    /// Wraps the native mesh manager.
    /// </summary>
    public class MeshManager : IMeshManager
    {
        private readonly IWBMeshManager _meshManager;

        /// <summary>
        /// No null check is made, so a null argument is stored as it is.
        /// </summary>
        public MeshManager(IWBMeshManager meshManager)
        {
            _meshManager = meshManager;
        }
    }
}
