namespace Melmedex.Study.Core.ReferenceManager.Contracts.Enums
{
    /// <summary>
    /// The family an ASIM reference number counts in.
    /// </summary>
    public enum ReferenceFamilyLabel
    {
        None,
        Unknown,
        Geometry,
        Mesh
    }
}
