namespace Melmedex.Study.Core.BoundaryRepresentation.Contracts
{
    /// <summary>
    /// The boundary representation of a part or component.
    /// </summary>
    public interface IBoundaryRepresentation
    {
        /// <summary>
        /// The face (<see cref="IFace"/>) or edge (<see cref="IEdge"/>) with this topology id,
        /// null for another cell or an unknown id.
        /// </summary>
        object GetCell(uint topoId);
    }
}
