using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Wraps a native reference to a body, face, edge, vertex or construction geometry.
    /// </summary>
    public class WrapGeometryReference : WrapTopologicalReference, IWrapGeometryReference
    {
        public WrapGeometryReference(IGeometryReference nativeReference) : base(nativeReference)
        {
        }

        public ulong AssemblyId => NativeReference.AssemblyId;

        public ulong PartId => NativeReference.PartId;

        public WrappedTopologyType TopologyType => NativeReference.TopologyType;

        public int GeometryType => NativeReference.GeometryType;
    }
}
