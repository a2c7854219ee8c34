namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// The kind of CAD file an assembly comes from, told by its extension.
    /// </summary>
    public enum CADSourceType
    {
        Unknown,
        Text,
        Step,
        Iges
    }
}
