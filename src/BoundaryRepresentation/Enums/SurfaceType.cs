namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums
{
    /// <summary>
    /// The kind of a surface.
    /// </summary>
    public enum SurfaceType
    {
        Unknown,
        Plane,
        Cylinder,
        Cone
    }
}
