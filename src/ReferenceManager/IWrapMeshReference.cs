namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// A reference to a mesh region.
    /// </summary>
    public interface IWrapMeshReference : IWrapTopologicalReference
    {
    }
}
