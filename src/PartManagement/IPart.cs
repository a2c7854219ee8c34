using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Contracts
{
    /// <summary>
    /// A part of an imported assembly, holding its bodies.
    /// </summary>
    public interface IPart
    {
        PartType PartType { get; }
        IBoundaryRepresentation BRep { get; }
        uint GetReferenceId(uint topoId);
        uint GetTopoId(uint referenceId);
    }
}
