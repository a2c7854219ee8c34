namespace Melmedex.Study.Core.CfgMgmt.Contracts.Enums
{
    /// <summary>
    /// The kind of a configuration component.
    /// </summary>
    public enum ComponentType
    {
        AssemblyOccurrence,
        ComponentOccurrence,
        CoordinateSystem,
        PartComponent,
        SelectionSetComponent,
        SketchComponent
    }
}
