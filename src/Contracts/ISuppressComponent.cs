namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A component that a suppress control suppresses.
    /// </summary>
    public interface ISuppressComponent
    {
        IConfigurationComponent ConfigurationComponent { set; }
    }
}
