namespace Melmedex.Study.Core.AnsCoreObjects.Contracts
{
    /// <summary>
    /// Two bodies found close to each other.
    /// </summary>
    public interface IManageProximityPair
    {
        uint FirstBodyReferenceId { get; }
        uint SecondBodyReferenceId { get; }
        double Distance { get; }
    }
}
