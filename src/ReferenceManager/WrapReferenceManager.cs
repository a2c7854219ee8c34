/*
 * Resolves a reference id through the configuration manager and wraps the native result by its
 * entity type, so a null from the configuration manager comes back as null.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// The project's reference manager over a configuration manager: resolves its reference ids.
    /// </summary>
    public class WrapReferenceManager : IWrapReferenceManager
    {
        private readonly IWBConfigurationMgr _configMgr;

        public WrapReferenceManager(IWBConfigurationMgr configMgr)
        {
            _configMgr = configMgr;
        }

        /// <summary>
        /// False unless a caller sets it.
        /// </summary>
        public bool IsExternalManager { get; set; }

        public IWrapReference GetReference(EntityType entityType, ulong referenceId)
        {
            // The id is narrowed to uint for the native call.
            return ReferenceManagerWrapperFactory.CreateInstance(_configMgr.GetReference((uint)referenceId));
        }
    }
}
