namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// The configuration manager's mesh manager.
    /// </summary>
    public interface IMeshManager
    {
    }
}
