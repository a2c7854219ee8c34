namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Carries a model management's import progress to a registered handler.
    /// </summary>
    public interface IModelManagementProgressProvider
    {
        void RegisterModelManagementProgressHandler(IModelManagement modelManagement, IModelManagementProgressHandler modelManagementProgressHandler);
        void UnregisterModelManagementProgressHandler();
    }
}
