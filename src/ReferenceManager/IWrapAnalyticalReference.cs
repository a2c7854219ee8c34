namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// A reference to an analytical entity, which is not checked against a model.
    /// </summary>
    public interface IWrapAnalyticalReference : IWrapReference
    {
    }
}
