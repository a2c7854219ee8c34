using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A plane defined in a CAD source.
    /// </summary>
    public interface IPlane
    {
        string Name { get; }
        Point3D Origin { get; }
        Vector3D Normal { get; }
    }
}
