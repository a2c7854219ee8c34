using System.Collections.Generic;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// What a region catalog import made of a mesh source.
    /// </summary>
    public interface IMeshImport
    {
        uint AssemblyMeshId { get; }
        ICollection<uint> PartRegionIds { get; }
        ICollection<uint> ComponentRegionIds { get; }
        MeshFormat MeshFileFormat { get; }
        string MeshFileName { get; set; }
        uint SourceId { get; }
        string GetTopoReferenceString(uint topologyReferenceId);
    }
}
