namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// The kind of a part's bodies.
    /// </summary>
    public enum PartType
    {
        Solid
    }
}
