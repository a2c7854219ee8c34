/*
 * Exposes a configuration-manager component through IConfigurationComponent by reading through to
 * the wrapped IWBConfigurationComponent on every access, with nothing cached. Each collection
 * getter builds a new list by walking a 1-based collection from 1 to Count and wrapping each item,
 * so callers get a snapshot that does not write back to the component. Child components and the
 * owning configuration are wrapped through ConfigMgrWrapperFactory with this wrapper's reference
 * manager, so everything reached from here shares one manager. Integer flags on the wrapped
 * component are turned into bools, and bools are written back as 1 or 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.BoundaryRepresentation.Logic;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Configuration Manager Configuration Component Wrapper
    /// </summary>
    public class ConfigurationComponentWrapper : IConfigurationComponent
    {
        /// <summary>
        /// ReferenceManager interface.
        /// </summary>
        private readonly IWrapReferenceManager _wrapReferenceManager;

        /// <summary>
        /// Constructs an instance representing IConfigurationComponent provided WBConfigMgr interface wrapper
        /// </summary>
        public ConfigurationComponentWrapper(IWBConfigurationComponent wbConfigurationComponent, IWrapReferenceManager wrapReferenceManager = null)
        {
            // The reference manager may be null because the constructor defaults it. It is stored
            // unchanged and passed to every ConfigurationWrapper and child component wrapper built
            // here.
            _wrapReferenceManager = wrapReferenceManager;
            // The wrapped component is the only state, so each property below reflects the
            // component's current values at the time of the call.
            WbConfigurationComponent = wbConfigurationComponent;
        }

        #region Properties

        /// <summary>
        /// Wrapper for IWBConfigurationComponent (SPI from Config Manager)
        /// </summary>
        public IWBConfigurationComponent WbConfigurationComponent { get; private set; }

        /// <summary>
        /// IConfigurationComponent.Alignments (Implemented for Imported Configuration Components only)
        /// </summary>
        public ICollection<IGeometryAttribute> Alignments
        {
            get
            {
                // The alignment collection is fetched once per call. The returned list is a fresh
                // copy, so adding to or removing from it leaves the component unchanged.
                ICMAttributeColl cmAttributeColl = WbConfigurationComponent.Alignments;
                var geometryAttributeList = new List<IGeometryAttribute>();
                // Indexing is 1-based and inclusive: a Count of 3 reads items 1, 2 and 3, and a
                // Count of 0 yields an empty list.
                for (uint index = 1; index <= cmAttributeColl.Count; index++)
                {
                    // Configuration is evaluated again on each iteration, so every attribute gets
                    // its own new ConfigurationWrapper around the same underlying configuration.
                    // This component is passed in as the attribute's owner.
                    var geometryAttribute = new GeometryAttributeWrapper(Configuration, this,
                                                                         cmAttributeColl[index]);
                    geometryAttributeList.Add(geometryAttribute);
                }
                return geometryAttributeList;
            }
        }

        /// <summary>
        /// IConfigurationComponent.ComponentType (Imported Configuration Components = AssemblyOccurrence, ComponentOccurrence, CoordinateSystem, PartComponent, SelectionSetComponent, SketchComponent)
        /// </summary>
        public ComponentType ComponentType => (ComponentType)WbConfigurationComponent.ComponentType;

        /// <summary>
        /// IConfigurationComponent.ConfigurationComponents (Allowed only for Assembly Components)
        /// </summary>
        ICollection<IConfigurationComponent> IConfigurationComponent.ConfigurationComponents
        {
            get
            {
                var configurationComponents = new List<IConfigurationComponent>();
                // The child collection and its Count are read from the wrapped component again on
                // every loop test and again for every item.
                for (uint index = 1; index <= WbConfigurationComponent.ConfigurationComponents.Count; index++)
                {
                    // The factory returns null for a null child, so this list can contain null
                    // entries. Non-null children share this wrapper's reference manager.
                    configurationComponents.Add(ConfigMgrWrapperFactory.CreateInstance(WbConfigurationComponent.ConfigurationComponents[index], _wrapReferenceManager));
                }
                return configurationComponents;
            }
        }

        /// <summary>
        /// IConfigurationComponent.Offsets (Implemented for Imported Configuration Components only)
        /// </summary>
        public ICollection<IGeometryAttribute> Offsets
        {
            get
            {
                // Offsets follow the same 1-based walk as Alignments, each item wrapped with a new
                // configuration wrapper and this component as owner.
                ICMAttributeColl cmAttributeColl = WbConfigurationComponent.Offsets;
                var geometryAttributeList = new List<IGeometryAttribute>();
                for (uint index = 1; index <= cmAttributeColl.Count; index++)
                {
                    var geometryAttribute = new GeometryAttributeWrapper(Configuration, this,
                                                                         cmAttributeColl[index]);
                    geometryAttributeList.Add(geometryAttribute);
                }
                return geometryAttributeList;
            }
        }

        /// <summary>
        /// IConfigurationComponent.SheetThicknesses (Implemented for Imported Configuration Components only)
        /// </summary>
        public ICollection<IGeometryAttribute> SheetThicknesses
        {
            get
            {
                // Sheet thicknesses are wrapped the same way, so each call yields a new list that
                // is independent of earlier calls.
                ICMAttributeColl cmAttributeColl = WbConfigurationComponent.SheetThicknesses;
                var geometryAttributeList = new List<IGeometryAttribute>();
                for (uint index = 1; index <= cmAttributeColl.Count; index++)
                {
                    var geometryAttribute = new GeometryAttributeWrapper(Configuration, this,
                                                                         cmAttributeColl[index]);
                    geometryAttributeList.Add(geometryAttribute);
                }
                return geometryAttributeList;
            }
        }

        /// <summary>
        /// IConfigurationComponent.FaceThicknesses
        /// </summary>
        public ICollection<IGeometryAttribute> FaceThicknesses
        {
            get
            {
                // Face thicknesses use the same pattern. Unlike the three collections above, this
                // one has no imported-components-only remark in its summary.
                ICMAttributeColl cmAttributeColl = WbConfigurationComponent.FaceThicknesses;
                var geometryAttributeList = new List<IGeometryAttribute>();
                for (uint index = 1; index <= cmAttributeColl.Count; index++)
                {
                    var geometryAttribute = new GeometryAttributeWrapper(Configuration, this,
                                                                         cmAttributeColl[index]);
                    geometryAttributeList.Add(geometryAttribute);
                }
                return geometryAttributeList;
            }
        }

        /// <summary>
        /// IConfigurationComponent.Assembly (Imported configuration components only)
        /// </summary>
        public IAssembly Assembly => PmPartMgrWrapperFactory.CreateInstance(WbConfigurationComponent.Assembly);

        /// <summary>
        /// IConfigurationComponent.Part (Imported configuration components only)
        /// </summary>
        public IPart Part => PmPartMgrWrapperFactory.CreateInstance(WbConfigurationComponent.Part);

        /// <summary>
        /// IConfigurationComponent.Configuration
        /// </summary>
        public IConfiguration Configuration
            => ConfigMgrWrapperFactory.CreateInstance(WbConfigurationComponent.Configuration.ConfigurationMgr,
                                                      WbConfigurationComponent.Configuration, _wrapReferenceManager);

        /// <summary>
        /// IConfigurationComponent.Id
        /// </summary>
        public uint Id => WbConfigurationComponent.Id;

        /// <summary>
        /// IConfigurationComponent.BRep (Geometry Components only)
        /// </summary>
        public IBoundaryRepresentation BRep => new BoundaryRepresentationWrapper(WbConfigurationComponent.BRep);

        /// <summary>
        /// IConfigurationComponent.Transform
        /// </summary>
        public Transform4x4 Transform =>
            MathObjectsWrapperFactory.ConvertAnsTransformToTransform4x4(WbConfigurationComponent.Transform);

        /// <summary>
        /// IConfigurationComponent.MeshRegion
        /// </summary>
        public IntPtr MeshRegion => WbConfigurationComponent.MeshRegion;

        /// <summary>
        /// IConfigurationComponent.Parameters
        /// </summary>
        public ICollection<IParameter> Parameters
        {
            get
            {
                // The parameter collection is read once, and its items are wrapped in order from
                // index 1 to Count.
                IWBCMParameterColl paramColl = WbConfigurationComponent.Parameters;
                var paramList = new List<IParameter>();
                for (uint index = 1; index <= paramColl.Count; index++)
                {
                    // Every parameter receives the Id of the component's configuration, not the
                    // component's own Id, so all parameters from one call share the same id. A
                    // null item makes the factory return null, which is added as is.
                    ParameterWrapper param = ConfigMgrWrapperFactory.CreateInstance(paramColl[index], WbConfigurationComponent.Configuration.Id);
                    paramList.Add(param);
                }
                return paramList;
            }
        }

        /// <summary>
        /// IConfigurationComponent.Name
        /// </summary>
        public string Name
        {
            // Name is a direct pass-through, and DisplayName is derived from it by removing
            // invalid path characters and keeping only the final path segment.
            get { return WbConfigurationComponent.Name; }
            set { WbConfigurationComponent.Name = value; }
        }

        /// <summary>
        /// IConfigurationComponent.DisplayName
        /// </summary>
        public string DisplayName => Path.GetFileName(Path.GetInvalidPathChars().Aggregate(Name, (current, c) => current.Replace(c.ToString(), "")));

        /// <summary>
        /// IConfigurationComponent.IsSuppressed
        /// </summary>
        public bool IsSuppressed
        {
            // Only the exact value 1 reads as suppressed. Any other value, 2 for example, reads as
            // false here, whereas GetBodySuppressed treats any nonzero value as true.
            get { return WbConfigurationComponent.IsSuppressed == 1; }
            // True is written as 1 and false as 0, which round-trips through the getter above.
            set { WbConfigurationComponent.IsSuppressed = value ? 1 : 0; }
        }

        /// <summary>
        /// IConfigurationComponent.IsDirty
        /// </summary>
        public bool IsDirty
        {
            // As with IsSuppressed, only the exact value 1 reads as dirty.
            get { return WbConfigurationComponent.IsDirty == 1; }
            // Setting the flag writes 1 or 0 to the wrapped component immediately.
            set { WbConfigurationComponent.IsDirty = value ? 1 : 0; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// IConfigurationComponent.InternalId (Implemented Imported configuration components Component Occurrence)
        /// </summary>
        public uint InternalId => WbConfigurationComponent.InternalId;

        /// <summary>
        /// IConfigurationComponent.GetBodyName (Implemented for Imported configuration components Assembly Occurrence)
        /// </summary>
        public string GetBodyName(uint id)
        {
            // The id is forwarded unchanged, and the name is whatever the wrapped component
            // returns for it.
            return WbConfigurationComponent.get_BodyName(id);
        }

        /// <summary>
        /// IConfigurationComponent.GetAttributesByName (Implemented for Imported configuration components (Part, Assembly occurrence, Component Occurrence) using ASource Attributes)
        /// </summary>
        public ICollection<IGeometryAttribute> GetAttributesByName(AttributeType attributeType, string attributeName)
        {
            // The attribute type and name are forwarded as given. The result is wrapped with the
            // same 1-based walk used by the collection properties.
            ICMAttributeColl cmAttributeColl = WbConfigurationComponent.get_AttributesByName(attributeType, attributeName);
            var geometryAttributeList = new List<IGeometryAttribute>();
            for (uint index = 1; index <= cmAttributeColl.Count; index++)
            {
                var geometryAttribute = new GeometryAttributeWrapper(Configuration, this,
                                                                     cmAttributeColl[index]);
                geometryAttributeList.Add(geometryAttribute);
            }
            return geometryAttributeList;
        }

        /// <summary>
        /// IConfigurationComponent.GetBodySuppressed (Implemented for Imported configuration components Assembly Occurrence)
        /// </summary>
        public bool GetBodySuppressed(uint refId)
        {
            // Any nonzero value counts as suppressed, so a returned 2 yields true, which differs
            // from IsSuppressed.
            return WbConfigurationComponent.get_BodySuppressed(refId) != 0;
        }

        /// <summary>
        /// IConfigurationComponent.SetBodySuppressed (Implemented for Imported configuration components Assembly Occurrence)
        /// </summary>
        public void SetBodySuppressed(uint refId, bool suppressBody)
        {
            // The bool is encoded as 1 or 0 for the body identified by refId.
            WbConfigurationComponent.set_BodySuppressed(refId,
                                                        suppressBody ? 1 : 0);
        }

        #endregion Methods
    }
}
