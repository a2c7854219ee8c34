namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// An import preference of the part manager.
    /// </summary>
    public enum PreferenceType
    {
        /// <summary>
        /// Whether CAD parameters are imported (bool).
        /// </summary>
        ImportParameters
    }
}
