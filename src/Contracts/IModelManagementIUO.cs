namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// The model management as the user objects see it.
    /// </summary>
    public interface IModelManagementIUO : IModelManagement
    {
    }
}
