/*
 * Declares one configuration: its components and CAD sources, units and id, and the managers and
 * query objects that act on its references. Per-root lookups take a root component id and return
 * attribute collections, while sources are updated or replaced by source id. Components enter
 * through AddAssembly, AddExistingAssembly or CreateDummyBoxAssembly and leave through
 * RemoveComponent or Clear.
 */
using System;
using System.Collections.Generic;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A configuration: the components imported from CAD sources, with their queries and controls.
    /// </summary>
    public interface IConfiguration
    {
        string PersistenceKey { get; set; }
        int ReleaseHold { set; }
        ICollection<IConfigurationComponent> ConfigurationComponents { get; }
        ICollection<string> SourceNames { get; }
        ICollection<uint> SourceIds { get; }
        UnitType LengthUnit { get; }
        uint Id { get; }
        IntPtr MeshingDataContainer { get; set; }
        IConfigureControlManager ControlManager { get; }
        IPartManager PartManager { get; }
        IWrapReferenceManager ReferenceManager { get; }
        IModelTopologyQuery ModelTopologyQuery { get; }
        IModelGeometryQuery ModelGeometryQuery { get; }
        bool IsDefaultConfiguration { get; }
        bool IsMarked { get; set; }
        ICollection<IGeometryAttribute> GetRootCrossSectionDefinitions(uint rootId);
        IConfigurationComponent GetConfigurationComponentById(uint rootId);
        ICollection<ISelectionSetAttribute> GetRootSelectionSets(bool allowMixed, uint rootId);
        object GetPreference(PreferenceType preferenceType);
        ICollection<IGeometryAttribute> GetRootCoordinateSystemDefinitions(uint rootId);
        ICollection<IPlane> GetRootPlaneDefinitions(uint rootId);
        ICollection<IParameter> GetRootParameters(uint rootComponentId);
        ICollection<IGeometryAttribute> GetRootMaterialDefinitions(uint rootComponentId);
        void Clear();
        /// <summary>
        /// The example passes a plug-in name, the CAD file path and a null preference source, and
        /// uses the returned root component.
        /// </summary>
        IConfigurationComponent AddAssembly(string plugInName, string filePath, IPreferenceSource preferenceSource);
        /// <summary>
        /// Both parameters are ints; the example passes 0 for each and reads the min and max
        /// corners from the result.
        /// </summary>
        BoxMinMax GetBoundingBox(int transform, int useVisibility);
        /// <summary>
        /// Points an existing source id at a new CAD file name.
        /// </summary>
        void SetCADSourceData(uint sourceId, string newCadFileName);
        void SetPreference(PreferenceType preferenceType, object preferenceValue);
        void UpdateRegionCatalogSource(uint sourceId, IRegionCatalogInfo regionCatalogInfo);
        void SaveToPmdbFile(string pmdbFilePath);
        IEnumerable<string> GetErrors();
        IEnumerable<string> GetWarnings();
        void RemoveComponent(IConfigurationComponent configurationComponent);
        void UpdateGeometricSource(uint sourceId, ParameterUpdateMethod parameterUpdateMethod);
        IConfigurationComponent AddExistingAssembly(string assemblyName);
        IConfigurationComponent CreateDummyBoxAssembly(string assemblyName);
        /// <summary>
        /// Takes a part reference and the new box as min and max corners.
        /// </summary>
        void UpdatePrimitiveBox(IWrapGeometryReference partReference, BoxMinMax boxMinMax);
        /// <summary>
        /// Overloaded for geometry and mesh references; each returns a uint offset reference id.
        /// </summary>
        uint GetOffsetReferenceId(IWrapGeometryReference wrapGeometryReference);
        uint GetOffsetReferenceId(IWrapMeshReference wrapMeshReference);
    }
}
