namespace Melmedex.Study.Core.PartManagement.Contracts
{
    /// <summary>
    /// The connection to the modelling task whose part manager a configuration follows.
    /// </summary>
    public interface IModelingConnection
    {
        IPartManager PartManager { get; }
    }
}
