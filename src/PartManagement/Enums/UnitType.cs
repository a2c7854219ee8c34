namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// A length unit.
    /// </summary>
    public enum UnitType
    {
        Meter,
        Millimeter,
        Inch
    }
}
