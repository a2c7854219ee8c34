using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// Turns reference ids into wrap references.
    /// </summary>
    public interface IWrapReferenceManager
    {
        /// <summary>
        /// Whether the references belong to a manager other than the configuration manager.
        /// </summary>
        bool IsExternalManager { get; }

        /// <summary>
        /// The reference with this id, or null where there is none.
        /// </summary>
        IWrapReference GetReference(EntityType entityType, ulong referenceId);
    }
}
