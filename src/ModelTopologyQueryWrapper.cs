using System.Collections.Generic;
using System.Linq;
using Ans.ComponentSystem;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Logic;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Adapts topology queries. Every query is evaluated against the configuration given at
    /// construction.
    /// </summary>
    public class ModelTopologyQueryWrapper : IModelTopologyQuery
    {
        private readonly IConfiguration _configuration;

        public ModelTopologyQueryWrapper(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Returns the collection of bodies owning the vertex/edge/face.
        /// </summary>
        /// <param name="topologyReference"> Pointer to the reference owning the vertex/edge/face. </param>
        /// <returns> Interface to the owner bodies of this topology reference. </returns>
        public ICollection<IWrapReference> GetOwnerBodies(IWrapTopologicalReference topologyReference)
        {
            // Bodies are found by asking for entities of type Body that relate to the given
            // reference.
            return GetEntitiesOfType(topologyReference, WrappedTopologyType.Body);
        }

        /// <summary>
        /// Returns the dimension of the topology reference.
        /// </summary>
        /// <param name="topologicalReference"> Pointer to the reference. </param>
        /// <returns> Returns dimension of the topology (vertex => 0, edge => 1, face => 2 and body => 3). </returns>
        public int GetDimension(IWrapTopologicalReference topologicalReference)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(topologicalReference);
            return reference.Dimension;
        }

        /// <summary>
        /// Retrieves part type for specified geometry reference.
        /// </summary>
        /// <param name="geometryReference"> Geometry reference to get the owning part type of. </param>
        /// <returns> Retrieved part type. </returns>
        public PartType GetPartType(IWrapGeometryReference geometryReference)
        {
            return GetPart(geometryReference).PartType;
        }

        /// <summary>
        /// Checks if the reference contains the other reference.
        /// </summary>
        /// <param name="firstTopologicalReference">The topology reference 1 (Parent in case this invokes true).</param>
        /// <param name="secondTopologicalReference">The topological reference 2.</param>
        /// <returns></returns>
        public bool Contains(IWrapTopologicalReference firstTopologicalReference,
            IWrapTopologicalReference secondTopologicalReference)
        {
            var firstReference = ReferenceManagerWrapperFactory.GetTopologicalReference(firstTopologicalReference);
            var secondReference = ReferenceManagerWrapperFactory.GetTopologicalReference(secondTopologicalReference);
            // Argument order matters: this asks whether the first reference contains the second.
            return firstReference.Contains(_configuration.Id, secondReference);
        }

        /// <summary>
        /// Checks if the reference is contained in the other reference.
        /// </summary>
        /// <param name="firstTopologicalReference">The topology reference 1.</param>
        /// <param name="secondTopologicalReference">The topology reference 2 (Parent in case this invokes true).</param>
        /// <returns></returns>
        public bool IsContainedIn(IWrapTopologicalReference firstTopologicalReference,
            IWrapTopologicalReference secondTopologicalReference)
        {
            var firstReference = ReferenceManagerWrapperFactory.GetTopologicalReference(firstTopologicalReference);
            var secondReference = ReferenceManagerWrapperFactory.GetTopologicalReference(secondTopologicalReference);
            // This is the reverse direction: it asks whether the first reference lies inside the
            // second.
            return firstReference.IsContainedIn(_configuration.Id, secondReference);
        }

        /// <summary>
        /// Returns a bounding box for the given topological entity(vertex/edge/face/body) as a (array of two 3-points).
        /// </summary>
        /// <param name="wrapTopologicalReference"> Pointer to a topological reference. </param>
        /// <returns> 3D point values of the bounding box. </returns>
        public BoxMinMax GetBoundingBox(IWrapTopologicalReference wrapTopologicalReference)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(wrapTopologicalReference);
            var minCoordsArray = new double[3];
            // The buffers start at zero. If the query fails below, both corners stay at the
            // origin.
            var maxCoordsArray = new double[3];
            // Surrounds with try catch as this query internally doesn't check for null pointers.
            try
            {
                // A NullReferenceException from the query is swallowed. The caller then gets a box
                // with both corners at (0, 0, 0) instead of an exception.
                reference.GetBoundingBox(_configuration.Id, minCoordsArray, maxCoordsArray);
            }
            catch (System.NullReferenceException)
            {
            }

            var returnValue = new BoxMinMax();
            returnValue.SetCoords(new[]
            {
                MathObjectsWrapperFactory.ConvertDoublesTo3DPoint(minCoordsArray),
                MathObjectsWrapperFactory.ConvertDoublesTo3DPoint(maxCoordsArray)
            });
            return returnValue;
        }

        /// <summary>
        /// Returns the centroid for the given topological entity.
        /// </summary>
        /// <param name="reference"> Pointer to the topological reference. </param>
        /// <returns> 3-Point data of the centroid. Expects an array of 3 doubles in the vec3Arr pointer. </returns>
        public Point3D GetCentroid(IWrapTopologicalReference reference)
        {
            var topologicalReference = ReferenceManagerWrapperFactory.GetTopologicalReference(reference);
            // The query writes x, y, z into this buffer, which must hold three values.
            var coordsArray = new double[3];

            topologicalReference.GetCentroid(_configuration.Id, coordsArray);

            return new Point3D(coordsArray);
        }

        /// <summary>
        /// Returns the moment of inertia based on the principal axes of inertia directions as a collection vector
        /// </summary>
        /// <param name="reference"> Pointer to a topological reference. </param>
        /// <returns> 3-vector data of the direction of the principal axes of inertia. </returns>
        public IEnumerable<Vector3D> GetPrincipalAxesOfInertia(IWrapTopologicalReference reference)
        {
            var topologicalReference = ReferenceManagerWrapperFactory.GetTopologicalReference(reference);
            // The nine values are three axis directions stored one after another, each three
            // values long.
            var momentTensor = new double[9];

            topologicalReference.GetPrincipalAxesOfInertia(_configuration.Id, momentTensor);
            // For example, values 0 to 2 give the first axis, 3 to 5 the second and 6 to 8 the
            // third.
            var axis1 = new Vector3D(momentTensor[0], momentTensor[1], momentTensor[2]);
            var axis2 = new Vector3D(momentTensor[3], momentTensor[4], momentTensor[5]);
            var axis3 = new Vector3D(momentTensor[6], momentTensor[7], momentTensor[8]);

            return new[] { axis1, axis2, axis3 };
        }

        /// <summary>
        /// Returns the tessellated/discretized data for a geometry edge.
        /// </summary>
        /// <param name="wrapTopologicalReference"> Geometry edge pointer. </param>
        /// <returns> Vertex coordinates of the discretized edge tessellation. </returns>
        public ICollection<Point3D> GetEdgeTessellation(IWrapTopologicalReference wrapTopologicalReference)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(wrapTopologicalReference);

            // Only the first display list is used. The second out value is discarded.
            reference.GetDoubleDisplayData(_configuration.Id, false, out var doubleList, out _);

            // The double display data is read as doubles for every entity type, models included.
            var returnValues = ListCppCreationFactory.ConvertDoubleListCppsTo3DPoints(doubleList);
            return returnValues.ToList();
        }

        /// <summary>
        /// Gets the surface type of the reference for Face reference
        /// </summary>
        /// <param name="geometryReference">The geometry reference.</param>
        public SurfaceType GetSurfaceType(IWrapGeometryReference geometryReference)
        {
            // Unknown is returned when the cell is missing or is not a face.
            var cell = GetCell(geometryReference);
            if (cell is IFace face)
            {
                return face.SurfaceType;
            }

            return SurfaceType.Unknown;
        }
        
        /// <summary>
        /// Gets the normal for the specified face reference at a point(only for surface type analytical).
        /// </summary>
        /// <param name="geometryReference">Face Reference.</param>
        /// <param name="point3D">Point</param>
        /// <returns> Computed normal at the point according to the surface type. </returns>
        /// <exception cref="Exception">Normal computation error. Error message. </exception>
        public Vector3D GetNormalForFace(IWrapGeometryReference geometryReference, Point3D point3D)
        {
            if (GetCell(geometryReference) is IFace face)
            {
                // The normal depends on the face's surface type. A non-face or missing cell yields
                // a zero vector instead of an error.
                return face.Surface.GetNormal(face.SurfaceType, point3D);
            }

            return new Vector3D();
        }

        /// <summary>
        /// Gets the tangent for the specified edge reference at a point(only for line type)
        /// </summary>
        /// <param name="geometryReference">Edge Reference</param>
        /// <param name="point3D">Point</param>
        /// <returns> Computed tangent at the point according to the Curve type. </returns>
        /// <exception cref="Exception">Tangent computation error. Error message. </exception>
        public Vector3D GetTangentForEdge(IWrapGeometryReference geometryReference, Point3D point3D)
        {
            if (GetCell(geometryReference) is IEdge edge)
            {
                // A non-edge or missing cell yields a zero vector instead of an error.
                return edge.Curve.GetTangent(point3D);
            }
            return new Vector3D();
        }

        /// <summary>
        /// Description in parent class.
        /// </summary>
        /// <remarks> Finds the references of the specified type that contain the details of the topology. </remarks>
        /// <param name="wrapTopologicalReference"> Pointer to topological reference. </param>
        /// <param name="topoType"> The topology type of the required references. </param>
        /// <returns> Reference Collection having the required topology type as specified. </returns>
        public IList<IWrapReference> GetEntitiesOfType(IWrapTopologicalReference wrapTopologicalReference, WrappedTopologyType topoType)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(wrapTopologicalReference);
            
            // References are looked up in this configuration. The native list is converted into
            // wrapper references.
            reference.GetEntitiesOfType(_configuration.Id, topoType, out var references);

            return ReferenceManagerWrapperFactory.CreateCollectionInstance(references);
        }

        /// <summary>
        /// Retrieves the parent references to the given topological reference as a list of ids of references.
        /// </summary>
        /// <param name="wrapTopologicalReference"> Pointer to the topological reference. </param>
        /// <returns> List of parent references as references ids (example: face to face pair). </returns>
        public IList<IWrapReference> GetBoundReferences(IWrapTopologicalReference wrapTopologicalReference)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(wrapTopologicalReference);
            return ReferenceManagerWrapperFactory.CreateCollectionInstance(reference.GetBoundReferences(_configuration.Id));
        }

        /// <summary>
        /// Retrieves the child references to the given topological reference as a list of ids of references.
        /// </summary>
        /// <param name="wrapTopologicalReference"> Pointer to the topological reference. </param>
        /// <returns> List of child references as references ids (example: parts in an assembly). </returns>
        public IList<IWrapReference> GetUseReferences(IWrapTopologicalReference wrapTopologicalReference)
        {
            var reference = ReferenceManagerWrapperFactory.GetTopologicalReference(wrapTopologicalReference);
            return ReferenceManagerWrapperFactory.CreateCollectionInstance(reference.GetUseReferences(_configuration.Id));
        }

        /// <summary>
        /// Returns the moment of inertia based on the principal axes of inertia(mathematical names: ( I1, I2 and I3)) directions.
        /// </summary>
        /// <param name="reference"> Pointer to a topological reference. </param>
        /// <returns> 3 doubles about the axes of inertia. </returns>
        public double[] GetPrincipalMomentsOfInertia(IWrapTopologicalReference reference)
        {
            var topologicalReference = ReferenceManagerWrapperFactory.GetTopologicalReference(reference);
            // The query fills three moments, one per principal axis.
            var moments = new double[3];

            topologicalReference.GetPrincipalMomentsOfInertia(_configuration.Id, moments);

            return moments;
        }

        /// <summary>
        /// Returns the topology id for a geometry reference as an unsigned integer.
        /// </summary>
        /// <param name="geometryReference"> Valid geometry reference. </param>
        /// <returns> Topology id. </returns>
        public uint GetTopoId(IWrapGeometryReference geometryReference)
        {
            // The geometry id is narrowed to uint. The part maps it to a topology id.
            var geometricReferenceId = (uint)geometryReference.Id;
            var part = GetPart(geometryReference);
            return part.GetTopoId(geometricReferenceId);
        }

        private object GetCell(IWrapGeometryReference geometryReference)
        {
            // The id is narrowed to uint, and the topology id comes from the owning part.
            var geometricReferenceId = (uint)geometryReference.Id;
            var part = GetPart(geometryReference);
            var topoId = part.GetTopoId(geometricReferenceId);
            var brep = part.BRep;
            // Returns null when the part has no boundary representation or no cell matches the
            // topology id. Callers test the result with is-patterns.
            if (brep != null)
            {
                var cell = brep.GetCell(topoId);
                if (cell != null)
                {
                    return cell;
                }
            }
            return null;
        }

        private IPart GetPart(IWrapGeometryReference geometryReference)
        {
            var partId = geometryReference.PartId;
            // The part id is cast to uint to match the part manager's lookup key.
            return _configuration.PartManager.GetPartById((uint) partId);
        }
    }
}
