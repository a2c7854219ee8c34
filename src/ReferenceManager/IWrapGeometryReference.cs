using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// A reference to a body, face, edge or vertex of a part, or to construction geometry.
    /// </summary>
    public interface IWrapGeometryReference : IWrapTopologicalReference
    {
        ulong AssemblyId { get; }
        ulong PartId { get; }
        WrappedTopologyType TopologyType { get; }

        /// <summary>
        /// The kernel's surface or curve type of the entity, 0 where it has none.
        /// </summary>
        int GeometryType { get; }
    }
}
