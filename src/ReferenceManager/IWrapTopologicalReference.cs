namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// A reference to a topological entity, which the topology queries take.
    /// </summary>
    public interface IWrapTopologicalReference : IWrapReference
    {
    }
}
