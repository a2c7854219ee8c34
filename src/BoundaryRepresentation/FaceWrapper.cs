/*
 * Holds the native representation and one topology id; the surface type and normals are read from
 * native calls for that id each time they are requested.
 */
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;

namespace Melmedex.Study.Core.BoundaryRepresentation.Logic
{
    /// <summary>
    /// Wraps a native face, which is also its own surface.
    /// </summary>
    public class FaceWrapper : IFace, ISurface
    {
        private readonly IABrBRep _abrBRep;
        private readonly uint _topoId;

        public FaceWrapper(IABrBRep abrBRep, uint topoId)
        {
            _abrBRep = abrBRep;
            _topoId = topoId;
        }

        public SurfaceType SurfaceType => _abrBRep.get_SurfaceType(_topoId);

        /// <summary>
        /// Returns itself, so face and surface are one object sharing the same id.
        /// </summary>
        public ISurface Surface => this;

        public Vector3D GetNormal(SurfaceType surfaceType, Point3D point)
        {
            return new Vector3D(_abrBRep.SurfaceNormal(_topoId, point.ToArray()));
        }
    }
}
