namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A control that changes a configuration when its manager updates.
    /// </summary>
    public interface IConfigureControl
    {
        bool IsSuppressed { set; }
        int Id { get; }
    }
}
