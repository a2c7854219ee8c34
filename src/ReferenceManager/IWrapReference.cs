using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// A reference to an entity of a model, by its id.
    /// </summary>
    public interface IWrapReference
    {
        ulong Id { get; }
        EntityType EntityType { get; }
    }
}
