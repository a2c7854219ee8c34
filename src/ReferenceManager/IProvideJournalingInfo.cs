namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// Journaling information that a caller hands to reference creation.
    /// </summary>
    public interface IProvideJournalingInfo
    {
    }
}
