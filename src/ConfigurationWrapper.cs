/*
 * Adapts a raw IWBConfiguration and its IWBConfigurationMgr to the IConfiguration contract,
 * passing most reads and calls straight to the raw object. Raw collections are 1-based, and each
 * read copies them into a new list, wrapping every element again. Assigning WbConfiguration sets
 * the default flag. A non-null value also builds new topology and geometry query wrappers that
 * point back at this instance. Preferences, error and warning messages and box updates need the
 * concrete PartManager's PmPartMgr, and they do nothing, or return null, for any other part
 * manager. AddAssembly also attaches a first configuration when none is held yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.CfgMgmt.Logic.Operations;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Logic;
using Melmedex.Study.Core.PartManagement.Logic.Preferences;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Melmedex.Common.Interop.WBKernel;
using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Configuration Wrapper
    /// </summary>
    public class ConfigurationWrapper : IConfiguration
    {
        /// <summary>
        /// Built once from the manager's PartMgr and reused for the life of the wrapper, so every
        /// call below works on the same part manager.
        /// </summary>
        private readonly IPartManager _partManager;
        /// <summary>
        /// May be null because the constructor parameter is optional. It is handed on to every
        /// component and selection-set wrapper made here.
        /// </summary>
        private readonly IWrapReferenceManager _wrapReferenceManager;

        private IWBConfiguration _wbConfiguration;
        /// <summary>
        /// True only while no raw configuration is held. It is set in the WbConfiguration setter,
        /// never directly.
        /// </summary>
        private bool _isDefaultConfiguration;
        private IModelTopologyQuery _modelTopologyQuery;
        private IModelGeometryQuery _modelGeometryQuery;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationWrapper"/> class.
        /// </summary>
        public ConfigurationWrapper(IWBConfigurationMgr wbConfigurationManager, IWBConfiguration wbConfiguration,
            IWrapReferenceManager wrapReferenceManager = null)
        {
            // wbConfigurationManager is dereferenced here, so it must not be null even when
            // wbConfiguration is.
            _partManager = PmPartMgrWrapperFactory.CreateInstance(wbConfigurationManager.PartMgr);
            _wrapReferenceManager = wrapReferenceManager;
            WbConfigurationManager = wbConfigurationManager;
            // Assigned through the property, not the field, so the default flag and the query
            // wrappers are set up from the start.
            WbConfiguration = wbConfiguration;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get/Set configuration wrapper wrapper around raw configuration object from configuration system.
        /// Perform model topology and geometry access operations on the updated topology of this object.
        /// </summary>
        public IWBConfiguration WbConfiguration
        {
            get
            {
                return _wbConfiguration;
            }

            set
            {
                // A null configuration is treated as the default one. The query wrappers are not
                // rebuilt, so any built for an earlier non-null value stay in place.
                if (ReferenceEquals(value, null))
                {
                    _isDefaultConfiguration = true;
                }
                else // this is hack, because we dont have anyway to find if its a default part/configuration
                {
                    _isDefaultConfiguration = false;
                    // Both query wrappers take this wrapper rather than the raw object, so they
                    // always see whatever configuration is assigned at the time of the query.
                    _modelTopologyQuery = new ModelTopologyQueryWrapper(this);
                    _modelGeometryQuery = new ModelGeometryQueryWrapper(this);
                }
                _wbConfiguration = value;
            }
        }

        /// <summary>
        /// Get/Set configuration manager
        /// </summary>
        public IWBConfigurationMgr WbConfigurationManager { get; private set; }

        /// <summary>
        /// Get/Set configuration Persistence Key
        /// </summary>
        public string PersistenceKey
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        /// <summary>
        /// Setter for releasing already locked topology
        /// </summary>
        public int ReleaseHold
        {
            set
            {
                // Write-only and forwarded as is, so the hold count is owned by the part manager,
                // not by this wrapper.
                PartManager.ReleaseHold = value;
            }
        }

        /// <summary>
        /// Get list of component for this configuration.
        /// </summary>
        public ICollection<IConfigurationComponent> ConfigurationComponents
        {
            get
            {
                var componentCollection = new List<IConfigurationComponent>();
                // Raw collections are 1-based, so the loop runs from 1 through Count inclusive. A
                // count of 0 gives an empty list. Each read builds new component wrappers, so
                // changes to the returned list do not reach the configuration.
                for (uint i = 1; i <= WbConfiguration.ConfigurationComponents.Count; i++)
                {
                    componentCollection.Add(ConfigMgrWrapperFactory.CreateInstance(WbConfiguration.ConfigurationComponents[i], _wrapReferenceManager));
                }

                return componentCollection;
            }
        }

        public ICollection<string> SourceNames
        {
            get
            {
                // The raw name collection is fetched once and copied in the same 1-based way. For
                // a count of 3, indexes 1, 2 and 3 are read.
                var cadNames = WbConfiguration.SourceNames;
                var names = new List<string>();
                for (uint i = 1; i <= cadNames.Count; i++)
                {
                    names.Add(cadNames[i]);
                }

                return names;
            }
        }

        public ICollection<uint> SourceIds
        {
            get
            {
                // Same copy pattern as SourceNames, giving a detached list of ids.
                var cadIds = WbConfiguration.SourceIds;
                var ids = new List<uint>();
                for (uint i = 1; i <= cadIds.Count; i++)
                {
                    ids.Add(cadIds[i]);
                }

                return ids;
            }
        }

        /// <summary>
        /// Get Length Unit
        /// </summary>
        public UnitType LengthUnit
        {
            get
            {
                return WbConfiguration.LengthUnit;
            }
        }
        public uint Id
        {
            get
            {
                return WbConfiguration.Id;
            }
        }

        public IntPtr MeshingDataContainer
        {
            get
            {
                return WbConfiguration.MeshDataContainer;
            }

            set
            {
                WbConfiguration.MeshDataContainer = value;
            }
        }

        public IConfigureControlManager ControlManager
        {
            get
            {
                // Each read returns a new ConfigureControlManager around the raw control manager,
                // so callers should not rely on getting the same instance twice.
                return new ConfigureControlManager(WbConfiguration.ControlManager);
            }
        }

        public IPartManager PartManager
        {
            get
            {
                return _partManager;
            }
        }

        public IWrapReferenceManager ReferenceManager
        {
            get
            {
                return _wrapReferenceManager;
            }
        }

        public IModelTopologyQuery ModelTopologyQuery
        {
            get
            {
                return _modelTopologyQuery;
            }
        }

        public IModelGeometryQuery ModelGeometryQuery
        {
            get
            {
                return _modelGeometryQuery;
            }
        }

        public bool IsDefaultConfiguration
        {
            get
            {
                return _isDefaultConfiguration;
            }
        }

        public bool IsMarked
        {
            get
            {
                return WbConfiguration.IsMarked;
            }

            set
            {
                WbConfiguration.IsMarked = value;
            }
        }
        #endregion

        #region Operations

        public ICollection<IGeometryAttribute> GetRootCrossSectionDefinitions(uint rootId)
        {
            // Every raw attribute is wrapped with this configuration and no component. Such
            // wrappers can resolve only explicit geometry reference ids, not topology ids.
            var wbCmAttributes = WbConfiguration.get_RootCrossSectionDefinitions(rootId);
            var cmAttributes = new List<IGeometryAttribute>();
            for (uint i = 1; i <= wbCmAttributes.Count; i++)
            {
                var geomAttribute = new GeometryAttributeWrapper(this, wbCmAttributes[i]);
                cmAttributes.Add(geomAttribute);
            }
            return cmAttributes;
        }

        public IConfigurationComponent GetConfigurationComponentById(uint rootId)
        {
            var wbConfigurationComponent = WbConfiguration.get_ConfigurationComponent(rootId);
            // A missing component comes back as null instead of an empty wrapper.
            return wbConfigurationComponent != null ? ConfigMgrWrapperFactory.CreateInstance(wbConfigurationComponent, _wrapReferenceManager) : null;
        }

        public ICollection<ISelectionSetAttribute> GetRootSelectionSets(bool allowMixed, uint rootId)
        {
            // true is converted to 1. 0 otherwise
            int allowMixedNum = 0;
            if (allowMixed)
            {
                allowMixedNum = 1;
            }

            // rootId picks the root component. The 1/0 flag computed above is passed unchanged.
            var wbCmSelectionSets = WbConfiguration.get_RootSelectionSets(allowMixedNum, rootId);
            var cmSelectionSets = new List<ISelectionSetAttribute>();
            for (uint i = 1; i <= wbCmSelectionSets.Count; i++)
            {
                var geomSelectionSet = ConfigMgrWrapperFactory.CreateInstance(wbCmSelectionSets[i], _wrapReferenceManager);
                cmSelectionSets.Add(geomSelectionSet);
            }
            return cmSelectionSets;
        }

        public object GetPreference(PreferenceType preferenceType)
        {
            // Only the concrete PartManager exposes PmPartMgr. For any other implementation the
            // preference is reported as null.
            var pmPartManager = PartManager as PartManager;
            if (pmPartManager == null)
            {
                return null;
            }
            return pmPartManager.PmPartMgr.GetPref(preferenceType);
        }

        public ICollection<IGeometryAttribute> GetRootCoordinateSystemDefinitions(uint rootId)
        {
            var wbCmAttributes = WbConfiguration.get_RootCoordinateSystemDefinitions(rootId);
            var cmAttributes = new List<IGeometryAttribute>();
            for (uint i = 1; i <= wbCmAttributes.Count; i++)
            {
                var geomAttribute = new GeometryAttributeWrapper(this, wbCmAttributes[i]);
                cmAttributes.Add(geomAttribute);
            }
            return cmAttributes;
        }

        public ICollection<IPlane> GetRootPlaneDefinitions(uint rootId)
        {
            var wbCmPlanes = WbConfiguration.get_RootPlaneDefinitions(rootId);
            var cmPlanes = new List<IPlane>();
            for (uint i = 1; i <= wbCmPlanes.Count; i++)
            {
                // Planes are wrapped without the configuration, unlike the attribute methods.
                var plane = new PlaneWrapper(wbCmPlanes[i]);
                cmPlanes.Add(plane);
            }
            return cmPlanes;
        }

        public ICollection<IParameter> GetRootParameters(uint rootComponentId)
        {
            var wbCmParameterColl = WbConfiguration.get_RootParameters(rootComponentId);
            var cmParameters = new List<IParameter>();
            for (uint i = 1; i <= wbCmParameterColl.Count; i++)
            {
                // Parameters are tied to this configuration's Id instead of the reference manager.
                var param = ConfigMgrWrapperFactory.CreateInstance(wbCmParameterColl[i], WbConfiguration.Id);
                cmParameters.Add(param);
            }

            return cmParameters;
        }

        public ICollection<IGeometryAttribute> GetRootMaterialDefinitions(uint rootComponentId)
        {
            var wbCmAttributes = WbConfiguration.get_RootMaterialDefinitions(rootComponentId);
            var cmAttributes = new List<IGeometryAttribute>();
            for (uint i = 1; i <= wbCmAttributes.Count; i++)
            {
                var geomAttribute = new GeometryAttributeWrapper(this, wbCmAttributes[i]);
                cmAttributes.Add(geomAttribute);
            }
            return cmAttributes;
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public IConfigurationComponent AddAssembly(string plugInName, string filePath, IPreferenceSource preferenceSource)
        {
            IWBConfigurationComponent configurationComponent = null;
            // Preferences from preferenceSource are applied before the assembly is attached or
            // added, so the import runs with them in place.
            var adapter = new ImportPreferenceAdapter(this);
            adapter.ApplyPreferencesFrom(preferenceSource);
            if (ReferenceEquals(WbConfiguration, null))
            {
                // This is when we call App.CreatePartite and CadFilePath is "". 
                WbConfiguration = WbConfigurationManager.AttachAssembly(plugInName, filePath);
                // Index 1 is the first element of the 1-based collection, which is the component
                // that AttachAssembly just created.
                configurationComponent = WbConfiguration.ConfigurationComponents[1];
            }
            else
            {
                configurationComponent = WbConfiguration.AddAssembly(plugInName, filePath);
            }

            return ConfigMgrWrapperFactory.CreateInstance(configurationComponent, _wrapReferenceManager);
        }

        public BoxMinMax GetBoundingBox(int transform, int useVisibility)
        {
            // The raw XYZ collection is turned into a BoxMinMax, and both int flags are passed
            // through unchanged.
            return MathObjectsWrapperFactory.CreateBoxMinMaxFromXYZCollection(WbConfiguration.get_BoundingBox(transform, useVisibility));
        }

        public void SetCADSourceData(uint sourceId, string newCadFileName)
        {
            WbConfiguration.SetSourceCADFileName(sourceId, newCadFileName);
            // The assembly is looked up by the same id as the source. If there is none, only the
            // raw file name changes and CADSource stays as it was.
            IAssembly assembly = PartManager.GetAssemblyById(sourceId);
            if (ReferenceEquals(assembly, null) == false)
            {
                var plugInManager = new PlugInManager();
                // The source type is derived from the new file name, so renaming to a different
                // kind of file also updates the assembly's CADSource.
                var sourceType = plugInManager.GetSourceType(newCadFileName);
                assembly.CADSource = sourceType;
            }
        }

        public void SetPreference(PreferenceType preferenceType, object preferenceValue)
        {
            // Silently does nothing when the part manager is not the concrete PartManager.
            var pmPartManager = PartManager as PartManager;
            if (pmPartManager == null)
            {
                return;
            }
            pmPartManager.PmPartMgr.SetPref(preferenceType, preferenceValue);
        }

        public void UpdateRegionCatalogSource(uint sourceId, IRegionCatalogInfo regionCatalogInfo)
        {
            // A null argument casts to null and skips the update. Only RegionCatalogInfoWrapper
            // carries the RegionCatalogData the raw call needs.
            var wrapper = (RegionCatalogInfoWrapper)regionCatalogInfo;
            if (wrapper != null)
            {
                WbConfiguration.UpdateRegionCatalogSource(sourceId, wrapper.RegionCatalogData);
            }
        }

        public void SaveToPmdbFile(string pmdbFilePath)
        {
            // PushState is called before the marking, and PushOriginalState runs in the finally
            // block, so the pair always brackets the save.
            WbConfiguration.PushState();
            // Read once so the unmarking in the finally block reaches the same wrappers that were
            // marked. A second read would build new wrappers.
            var allComponents = ConfigurationComponents;
            foreach (var component in allComponents)
            {
                // Every assembly is marked so the save writes all of them, then unmarked
                // afterwards, also when SaveToFile throws.
                component.Assembly.IsMarked = true;
            }

            try
            {
                PartManager.SaveToFile(pmdbFilePath, true);
            }
            finally
            {
                foreach (var component in allComponents)
                {
                    component.Assembly.IsMarked = false;
                }
                WbConfiguration.PushOriginalState();
            }
        }

        public IEnumerable<string> GetErrors()
        {
            List<string> messages = new List<string>();
            PartManager pm = PartManager as PartManager;
            if (pm == null)
            {
                return null;
            }
            // Messages are read with 0-based indexes, unlike the 1-based collections elsewhere. A
            // count of 0 gives an empty list, while a non-concrete part manager gives null, so
            // callers must handle both.
            uint numErrors = pm.PmPartMgr.NumberErrorMessages();
            for (int i = 0; i != numErrors; ++i)
            {
                messages.Add(pm.PmPartMgr.GetErrorMessage(i));
            }
            return messages;
        }

        public IEnumerable<string> GetWarnings()
        {
            List<string> messages = new List<string>();
            PartManager pm = PartManager as PartManager;
            if (pm == null)
            {
                return null;
            }
            // Same scheme as GetErrors. For 2 warnings, indexes 0 and 1 are read.
            uint numWarnings = pm.PmPartMgr.NumberWarningMessages();
            for (int i = 0; i != numWarnings; ++i)
            {
                messages.Add(pm.PmPartMgr.GetWarningMessage(i));
            }
            return messages;
        }

        public void RemoveComponent(IConfigurationComponent configurationComponent)
        {
            // Only ConfigurationComponentWrapper holds the raw component. Other implementations,
            // and null, are ignored without error.
            var wrapper = configurationComponent as ConfigurationComponentWrapper;
            if (wrapper != null)
            {
                WbConfiguration.RemoveComponent(wrapper.WbConfigurationComponent);
            }
        }

        public void UpdateGeometricSource(uint sourceId, ParameterUpdateMethod parameterUpdateMethod)
        {
            WbConfiguration.UpdateGeometricSource(sourceId, parameterUpdateMethod);
        }

        public IConfigurationComponent AddExistingAssembly(string assemblyName)
        {
            return ConfigMgrWrapperFactory.CreateInstance(WbConfiguration.AddExistingAssembly(assemblyName), _wrapReferenceManager);
        }

        public IConfigurationComponent CreateDummyBoxAssembly(string assemblyName)
        {
            // The dummy box is created under this configuration's Id, and it is wrapped with no
            // reference manager, unlike components built through the factory.
            return new ConfigurationComponentWrapper(WbConfigurationManager.CreateDummyBoxAssembly(Id, assemblyName), null);
        }

        /// <summary>
        /// Updates Primitive box by new BoxMinMax Values
        /// </summary>
        public void UpdatePrimitiveBox(IWrapGeometryReference partReference, BoxMinMax boxMinMax)
        {
            // Returns without change if the kernel lacks IWBKernelDispatch or the part manager is
            // not concrete.
            var kernelDispatch = WbConfigurationManager.Kernel as IWBKernelDispatch;
            if (kernelDispatch == null) return;
            var partManager = PartManager as PartManager;
            if (partManager == null) return;
            var minCoords = boxMinMax.GetMinCoord().VectorToArray();
            var maxCoords = boxMinMax.GetMaxCoord().VectorToArray();
            // The reference Id is narrowed to uint, and the box corners are passed as plain
            // coordinate arrays.
            kernelDispatch.UpdateBoxPrimitive(partManager.PmPartMgr, (uint)partReference.Id, minCoords, maxCoords);
        }

        public uint GetOffsetReferenceId(IWrapGeometryReference wrapGeometryReference)
        {
            // The raw manager expects the three ids in the order assembly, part, reference.
            uint[] referenceIds = new uint[3];
            referenceIds[0] = (uint)wrapGeometryReference.AssemblyId;
            referenceIds[1] = (uint)wrapGeometryReference.PartId;
            referenceIds[2] = (uint)wrapGeometryReference.Id;
            return WbConfigurationManager.GetOffsetReferenceId(Id, referenceIds);
        }

        public uint GetOffsetReferenceId(IWrapMeshReference wrapMeshReference)
        {
            // Mesh references have no assembly or part, so those slots are 0. A mesh reference
            // with Id 42 is sent as {0, 0, 42}.
            uint[] referenceIds = new uint[3];
            referenceIds[0] = 0;
            referenceIds[1] = 0;
            referenceIds[2] = (uint)wrapMeshReference.Id;
            return WbConfigurationManager.GetOffsetReferenceId(Id, referenceIds);
        }

        #endregion
    }
}
