using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Contracts
{
    /// <summary>
    /// An assembly imported from a CAD source.
    /// </summary>
    public interface IAssembly
    {
        CADSourceType CADSource { get; set; }
        bool IsMarked { get; set; }
    }
}
