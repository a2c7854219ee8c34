namespace Melmedex.Study.Core.PartManagement.Contracts
{
    /// <summary>
    /// The part manager: the assemblies and parts imported from CAD sources.
    /// </summary>
    public interface IPartManager
    {
        int ReleaseHold { set; }
        IAssembly GetAssemblyById(uint assemblyId);
        IPart GetPartById(uint partId);
        void SaveToFile(string filePath, bool markedOnly);
    }
}
