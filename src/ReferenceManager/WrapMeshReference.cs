using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Wraps a native reference to a mesh region.
    /// </summary>
    public class WrapMeshReference : WrapTopologicalReference, IWrapMeshReference
    {
        public WrapMeshReference(IGeometryReference nativeReference) : base(nativeReference)
        {
        }
    }
}
