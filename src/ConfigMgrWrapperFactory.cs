using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.BoundaryRepresentation.Logic;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Configuration Manager Wrapper Factory
    /// </summary>
    public static class ConfigMgrWrapperFactory
    {
        /// <summary>
        /// Creates instance of type ConfigurationWrapper
        /// </summary>
        public static ConfigurationWrapper CreateInstance(IWBConfigurationMgr wbConfigurationManager, IWBConfiguration wbConfiguration, IWrapReferenceManager wrapReferenceManager)
        {
            // This overload is the only one without a null guard, so it always returns a wrapper.
            return new ConfigurationWrapper(wbConfigurationManager, wbConfiguration, wrapReferenceManager);
        }

        /// <summary>
        /// Creates instance of type ConfigurationComponentWrapper
        /// </summary>
        public static ConfigurationComponentWrapper CreateInstance(IWBConfigurationComponent wbConfigurationComponent, IWrapReferenceManager wrapReferenceManager)
        {
            // A null component yields null rather than a wrapper, so callers and collection
            // builders may receive null entries.
            return wbConfigurationComponent != null ? new ConfigurationComponentWrapper(wbConfigurationComponent, wrapReferenceManager) : null;
        }

        /// <summary>
        /// Creates instance of type BoundaryRepresentationWrapper
        /// </summary>
        public static BoundaryRepresentationWrapper CreateInstance(IABrBRep abrBRep)
        {
            return abrBRep != null ? new BoundaryRepresentationWrapper(abrBRep) : null;
        }

        /// <summary>
        /// Creates instance of type GeometryAttributeWrapper
        /// </summary>
        public static GeometryAttributeWrapper CreateInstance(IConfiguration configuration, ICMAttribute cmAttribute)
        {
            return cmAttribute != null ? new GeometryAttributeWrapper(configuration, cmAttribute) : null;
        }

        /// <summary>
        /// Creates instance of type ParameterWrapper
        /// </summary>
        public static ParameterWrapper CreateInstance(IWBCMParameter wbcmParameter, uint id)
        {
            return wbcmParameter != null ? new ParameterWrapper(wbcmParameter, id) : null;
        }

        /// <summary>
        /// Creates instance of type RegionCatalogInfoWrapper
        /// </summary>
        public static RegionCatalogInfoWrapper CreateInstance(IRegionCatalogData regionCatalogData)
        {
            return regionCatalogData != null ? new RegionCatalogInfoWrapper(regionCatalogData) : null;
        }

        /// <summary>
        /// Creates instance of type SelectionSetAttributeWrapper
        /// </summary>
        public static SelectionSetAttributeWrapper CreateInstance(ICMSelectionSet selectionSet, IWrapReferenceManager referenceManager)
        {
            return selectionSet != null ? new SelectionSetAttributeWrapper(selectionSet, referenceManager) : null;
        }

        /// <summary>
        /// Creates instance of type MeshImportWrapper
        /// </summary>
        public static MeshImportWrapper CreateInstance(ICMMeshImport cmMeshImport)
        {
            return cmMeshImport != null ? new MeshImportWrapper(cmMeshImport) : null;
        }

        /// <summary>
        /// Creates instance of type SuppressComponent
        /// </summary>
        public static SuppressComponent CreateInstance(IWBSuppressComponent wbSuppressComponent)
        {
            return wbSuppressComponent != null ? new SuppressComponent(wbSuppressComponent) : null;
        }

        /// <summary>
        /// Creates instance of type MoveRotateComponent
        /// </summary>
        public static MoveRotateComponent CreateInstance(IWBMoveRotateComponent wbMoveRotateComponent)
        {
            // Each remaining overload likewise maps a null COM object to null instead of wrapping
            // it.
            return wbMoveRotateComponent != null
                 ? new MoveRotateComponent(wbMoveRotateComponent)
                   : null;
        }

        /// <summary>
        /// Creates an instance of type SuppressControlWrapper
        /// </summary>
        public static SuppressControlWrapper CreateInstanceForSuppressControl(IWBConfigureControl wbConfigureControl)
        {
            // Separately named because the suppress and move-rotate control wrappers take the same
            // IWBConfigureControl type, so overloading cannot tell them apart.
            return wbConfigureControl != null
                 ? new SuppressControlWrapper(wbConfigureControl)
                   : null;
        }

        /// <summary>
        /// Creates an instance of type MoveRotateControlWrapper
        /// </summary>
        public static MoveRotateControlWrapper CreateInstanceForMoveRotateControl(IWBConfigureControl wbConfigureControl)
        {
            return wbConfigureControl != null
                 ? new MoveRotateControlWrapper(wbConfigureControl)
                   : null;
        }
    }
}
