namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// The kind of a CAD attribute's value.
    /// </summary>
    public enum AttributeTypes
    {
        String,
        Integer,
        Double,
        DoubleColl
    }
}
