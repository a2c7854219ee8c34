/*
 * Passes a native reference's id and entity type through, with the native uint id widened to
 * ulong. It does not derive from WrapTopologicalReference, so the factory's unwrap methods do not
 * take it.
 */
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Wraps a native reference to an analytical entity.
    /// </summary>
    public class WrapAnalyticalReference : IWrapAnalyticalReference
    {
        private readonly IGeometryReference _nativeReference;

        public WrapAnalyticalReference(IGeometryReference nativeReference)
        {
            _nativeReference = nativeReference;
        }

        public ulong Id => _nativeReference.Id;

        public EntityType EntityType => _nativeReference.EntityType;
    }
}
