/*
 * Holds the native representation and one topology id, and answers tangent queries by passing the
 * point's coordinates to the native curve tangent call for that id.
 */
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;

namespace Melmedex.Study.Core.BoundaryRepresentation.Logic
{
    /// <summary>
    /// Wraps a native edge, which is also its own curve.
    /// </summary>
    public class EdgeWrapper : IEdge, ICurve
    {
        private readonly IABrBRep _abrBRep;
        private readonly uint _topoId;

        public EdgeWrapper(IABrBRep abrBRep, uint topoId)
        {
            _abrBRep = abrBRep;
            _topoId = topoId;
        }

        /// <summary>
        /// Returns itself, so the edge and its curve are one object.
        /// </summary>
        public ICurve Curve => this;

        public Vector3D GetTangent(Point3D point)
        {
            return new Vector3D(_abrBRep.CurveTangent(_topoId, point.ToArray()));
        }
    }
}
