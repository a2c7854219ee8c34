using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Wraps a native topological reference, such as a whole model.
    /// </summary>
    public class WrapTopologicalReference : IWrapTopologicalReference
    {
        public WrapTopologicalReference(IGeometryReference nativeReference)
        {
            NativeReference = nativeReference;
        }

        /// <summary>
        /// The native reference the queries go to.
        /// </summary>
        public IGeometryReference NativeReference { get; private set; }

        public ulong Id => NativeReference.Id;

        public EntityType EntityType => NativeReference.EntityType;
    }
}
