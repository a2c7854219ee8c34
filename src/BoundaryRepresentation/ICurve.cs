using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts
{
    /// <summary>
    /// An edge's curve.
    /// </summary>
    public interface ICurve
    {
        Vector3D GetTangent(Point3D point);
    }
}
