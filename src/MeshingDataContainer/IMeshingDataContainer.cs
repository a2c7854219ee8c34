namespace Melmedex.Study.Core.MeshingDataContainer.Contracts
{
    /// <summary>
    /// A configuration's meshing data, made by the meshing side of the program.
    /// </summary>
    public interface IMeshingDataContainer
    {
        /// <summary>
        /// The meshing region with this reference id, or null.
        /// </summary>
        object GetMeshingRegionbyId(ulong referenceId);
    }
}
