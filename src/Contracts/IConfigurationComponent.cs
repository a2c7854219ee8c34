/*
 * Declares one node of a configuration's component tree: its kind, child components, owning
 * configuration, assembly or part, boundary representation and transform. It adds per-body
 * suppression and naming keyed by reference id, and GetAttributesByName filters attributes by type
 * and name.
 */
using System;
using System.Collections.Generic;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A component of a configuration: an assembly occurrence or a part holding bodies.
    /// </summary>
    public interface IConfigurationComponent
    {
        ICollection<IGeometryAttribute> Alignments { get; }
        ComponentType ComponentType { get; }
        /// <summary>
        /// Holds direct children only; the example walks just this one level below the root.
        /// </summary>
        ICollection<IConfigurationComponent> ConfigurationComponents { get; }
        ICollection<IGeometryAttribute> Offsets { get; }
        ICollection<IGeometryAttribute> SheetThicknesses { get; }
        ICollection<IGeometryAttribute> FaceThicknesses { get; }
        IAssembly Assembly { get; }
        IPart Part { get; }
        IConfiguration Configuration { get; }
        uint Id { get; }
        IBoundaryRepresentation BRep { get; }
        Transform4x4 Transform { get; }
        IntPtr MeshRegion { get; }
        ICollection<IParameter> Parameters { get; }
        string Name { get; set; }
        string DisplayName { get; }
        bool IsSuppressed { get; set; }
        bool IsDirty { get; set; }
        uint InternalId { get; }
        string GetBodyName(uint id);
        ICollection<IGeometryAttribute> GetAttributesByName(AttributeType attributeType, string attributeName);
        /// <summary>
        /// Body suppression is read and set per reference id, separately from the component's own
        /// IsSuppressed.
        /// </summary>
        bool GetBodySuppressed(uint refId);
        void SetBodySuppressed(uint refId, bool suppressBody);
    }
}
