/*
 * Declares a normal query that takes both a surface type and a point on the surface.
 */
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;

namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts
{
    /// <summary>
    /// A face's surface.
    /// </summary>
    public interface ISurface
    {
        Vector3D GetNormal(SurfaceType surfaceType, Point3D point);
    }
}
