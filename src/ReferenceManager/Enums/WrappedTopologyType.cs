namespace Melmedex.Study.Core.ReferenceManager.Contracts.Enums
{
    /// <summary>
    /// The topology kind of a referenced entity.
    /// </summary>
    public enum WrappedTopologyType
    {
        Vertex,
        Edge,
        Face,
        Body
    }
}
