namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums
{
    /// <summary>
    /// The kind of a curve.
    /// </summary>
    public enum CurveType
    {
        Line,
        Circle
    }
}
