/*
 * Turns native references into wrap references by entity type and back again, so callers see wrap
 * types while the native reference stays inside the wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Wraps native references by their entity type and unwraps wrap references.
    /// </summary>
    public static class ReferenceManagerWrapperFactory
    {
        /// <summary>
        /// The wrap reference for a native one, null for null.
        /// </summary>
        public static IWrapReference CreateInstance(IGeometryReference nativeReference)
        {
            if (nativeReference == null)
            {
                return null;
            }

            // MeshReference, AnalyticalReference and Model get their own wrappers; any other type,
            // such as Geometry, GeometryReference or EntityBody, gets a WrapGeometryReference.
            switch (nativeReference.EntityType)
            {
                case EntityType.MeshReference:
                    return new WrapMeshReference(nativeReference);
                case EntityType.AnalyticalReference:
                    return new WrapAnalyticalReference(nativeReference);
                case EntityType.Model:
                    return new WrapTopologicalReference(nativeReference);
                default:
                    return new WrapGeometryReference(nativeReference);
            }
        }

        public static IList<IWrapReference> CreateCollectionInstance(IList<IGeometryReference> nativeReferences)
        {
            // Null entries map to null, and a null list throws ArgumentNullException from Select.
            return nativeReferences.Select(CreateInstance).ToList();
        }

        public static IGeometryReference GetReference(IWrapGeometryReference reference)
        {
            return GetTopologicalReference(reference);
        }

        public static IGeometryReference GetTopologicalReference(IWrapTopologicalReference reference)
        {
            // The argument must be a WrapTopologicalReference or derived from it, as the geometry
            // and mesh wraps are; another implementation throws InvalidCastException, and null
            // throws NullReferenceException.
            return ((WrapTopologicalReference)reference).NativeReference;
        }
    }
}
