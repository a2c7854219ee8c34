namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// The kind of a CAD attribute.
    /// </summary>
    public enum AttributeType
    {
        Alignment,
        Offset,
        SheetThickness,
        FaceThickness,
        Material,
        CoordinateSystem,
        CrossSection
    }
}
