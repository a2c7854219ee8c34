namespace Melmedex.Study.Core.CfgMgmt.Contracts.Enums
{
    /// <summary>
    /// The format of an imported mesh file, named by the region catalog's file type.
    /// </summary>
    public enum MeshFormat
    {
        Unknown,
        Cdb
    }
}
