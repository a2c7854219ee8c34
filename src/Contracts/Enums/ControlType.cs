namespace Melmedex.Study.Core.CfgMgmt.Contracts.Enums
{
    /// <summary>
    /// The kind of a configure control.
    /// </summary>
    public enum ControlType
    {
        Suppress,
        MoveRotate
    }
}
