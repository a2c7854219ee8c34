using Melmedex.Study.Core.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Receives a model management's import progress.
    /// </summary>
    public interface IModelManagementProgressHandler
    {
        void OnProgress(ProgressEventArgs progressEventArgs);
    }
}
