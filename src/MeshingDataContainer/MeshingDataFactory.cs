using System;
using System.Runtime.InteropServices;
using Melmedex.Study.Core.MeshingDataContainer.Contracts;

namespace Melmedex.Study.Core.MeshingDataContainer.Logic
{
    /// <summary>
    /// Resolves a container pointer, a <see cref="GCHandle"/> made with GCHandle.ToIntPtr.
    /// </summary>
    public class MeshingDataFactory : IMeshingDataFactory
    {
        public IMeshingDataContainer GetMeshingDataContainerByPointer(IntPtr containerPointer)
        {
            return containerPointer == IntPtr.Zero ? null : GCHandle.FromIntPtr(containerPointer).Target as IMeshingDataContainer;
        }
    }
}
