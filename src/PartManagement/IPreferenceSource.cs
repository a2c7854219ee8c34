using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Contracts
{
    /// <summary>
    /// Import preferences that the caller sets; null for a preference it leaves as it is.
    /// </summary>
    public interface IPreferenceSource
    {
        object GetPreference(PreferenceType preferenceType);
    }
}
