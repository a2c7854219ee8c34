using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;

namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts
{
    /// <summary>
    /// A face and its surface.
    /// </summary>
    public interface IFace
    {
        SurfaceType SurfaceType { get; }
        ISurface Surface { get; }
    }
}
