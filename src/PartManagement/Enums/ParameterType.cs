namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// The kind of a CAD parameter's value.
    /// </summary>
    public enum ParameterType
    {
        Double,
        String
    }
}
