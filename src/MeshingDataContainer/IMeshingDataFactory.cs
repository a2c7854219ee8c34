using System;

namespace Melmedex.Study.Core.MeshingDataContainer.Contracts
{
    /// <summary>
    /// Finds the meshing data container behind a configuration's container pointer.
    /// </summary>
    public interface IMeshingDataFactory
    {
        IMeshingDataContainer GetMeshingDataContainerByPointer(IntPtr containerPointer);
    }
}
