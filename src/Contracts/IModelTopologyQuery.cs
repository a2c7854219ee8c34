/*
 * Declares queries over the topological and geometric references of one configuration: ownership
 * and containment between references, dimension, part and surface types, bounding boxes,
 * centroids, inertia and edge tessellation. Navigation queries return lists of IWrapReference,
 * either of a requested wrapped topology type or as bound and use references. GetNormalForFace and
 * GetTangentForEdge take the point at which to evaluate.
 */
using System.Collections.Generic;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Topology queries on the references of one configuration.
    /// </summary>
    public interface IModelTopologyQuery
    {
        ICollection<IWrapReference> GetOwnerBodies(IWrapTopologicalReference topologyReference);
        int GetDimension(IWrapTopologicalReference topologicalReference);
        PartType GetPartType(IWrapGeometryReference geometryReference);
        bool Contains(IWrapTopologicalReference firstTopologicalReference, IWrapTopologicalReference secondTopologicalReference);
        bool IsContainedIn(IWrapTopologicalReference firstTopologicalReference, IWrapTopologicalReference secondTopologicalReference);
        BoxMinMax GetBoundingBox(IWrapTopologicalReference wrapTopologicalReference);
        Point3D GetCentroid(IWrapTopologicalReference reference);
        IEnumerable<Vector3D> GetPrincipalAxesOfInertia(IWrapTopologicalReference reference);
        ICollection<Point3D> GetEdgeTessellation(IWrapTopologicalReference wrapTopologicalReference);
        SurfaceType GetSurfaceType(IWrapGeometryReference geometryReference);
        Vector3D GetNormalForFace(IWrapGeometryReference geometryReference, Point3D point3D);
        Vector3D GetTangentForEdge(IWrapGeometryReference geometryReference, Point3D point3D);
        IList<IWrapReference> GetEntitiesOfType(IWrapTopologicalReference wrapTopologicalReference, WrappedTopologyType topoType);
        IList<IWrapReference> GetBoundReferences(IWrapTopologicalReference wrapTopologicalReference);
        IList<IWrapReference> GetUseReferences(IWrapTopologicalReference wrapTopologicalReference);
        /// <summary>
        /// Moments come back as a raw double array, while GetPrincipalAxesOfInertia returns the
        /// axes as vectors.
        /// </summary>
        double[] GetPrincipalMomentsOfInertia(IWrapTopologicalReference reference);
        /// <summary>
        /// Maps a geometry reference to its uint topology id, the kind of id the boundary
        /// representation's GetCell takes.
        /// </summary>
        uint GetTopoId(IWrapGeometryReference geometryReference);
    }
}
