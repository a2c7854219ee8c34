namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts
{
    /// <summary>
    /// An edge and its curve.
    /// </summary>
    public interface IEdge
    {
        ICurve Curve { get; }
    }
}
