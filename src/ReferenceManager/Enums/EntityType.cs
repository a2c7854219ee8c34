namespace Melmedex.Study.Core.ReferenceManager.Contracts.Enums
{
    /// <summary>
    /// The kind of entity a reference refers to, or that a reference is asked for.
    /// </summary>
    public enum EntityType
    {
        Geometry,
        GeometryReference,
        EntityBody,
        MeshReference,
        AnalyticalReference,
        Model
    }
}
