using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Core.DataModel;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Logic.Operations;
using Melmedex.Study.Core.MeshingDataContainer.Contracts;
using Melmedex.Study.Core.MeshingDataContainer.Logic;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Melmedex.Study.IoC;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
      /// <summary>
      /// Configuration management class implementation.
      /// </summary>
      [DataEntity]
      public class ConfigurationManagement : IModelManagement, IDisposable, IModelManagementIUO
        {
            public const string ImportedMaterials = "GeometryImportedMaterials";
            private const string ConfigurationManagementFileExtension = ".cfgmgr";
            private readonly IWBConfigurationMgr _configMgr;
            private readonly IWBMeshManager _meshMgr;
            private readonly IPartManager _partManager;
            private readonly VerifyReferenceCache _verifyReferenceCache = new VerifyReferenceCache();
            /// <summary>
            /// Initializes a new instance of the <see cref="ConfigurationManagement"/> class.
            /// </summary>
            /// <param name="wbConfigMgr">wbConfigMgr reference.</param>
            public ConfigurationManagement(IWBConfigurationMgr wbConfigMgr) : this(wbConfigMgr, new WBMeshManager())
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ConfigurationManagement"/> class.
            /// </summary>
            /// <param name="wbConfigMgr">wbConfigMgr reference.</param>
            /// <param name="wbMeshMgr">wbMeshMgr reference.</param>
            public ConfigurationManagement(IWBConfigurationMgr wbConfigMgr, IWBMeshManager wbMeshMgr)
            {
                _configMgr = wbConfigMgr;
                _meshMgr = wbMeshMgr;
                // The mesh manager must be attached to the native manager before the MeshManager
                // wrapper below reads it back.
                _configMgr.MeshManager = _meshMgr;
                _partManager = PmPartMgrWrapperFactory.CreateInstance(_configMgr.PartMgr);
                CreateConstructionGeometry = new CreateConstructionGeometry(wbConfigMgr);
                MeshManager = new MeshManager(_configMgr.MeshManager);
                PersistenceManager = new PersistenceManager(_configMgr.PersistenceMgr);
            }

            /// <summary>
            /// Register  some dependencies.
            /// </summary>
            /// <param name="container">The ioc container.</param>
            public static void RegisterDependencies(UnityContainer container)
            {
                container.RegisterType<IWBMeshManager, WBMeshManager>();
                container.RegisterType<IWBConfigurationMgr, WBConfigurationMgr>();
                container.RegisterType<IModelManagementProgressProvider, ConfigurationManagementProgressProvider>();
            }

            /// <summary>
            /// Gets the create construction geometry.
            /// </summary>
            public ICreateConstructionGeometry CreateConstructionGeometry { get; private set; }

            /// <summary>
            /// Gets the mesh manager.
            /// </summary>
            public IMeshManager MeshManager { get; private set; }

            /// <summary>
            /// Gets the persistence manager.
            /// </summary>
            public IPersistenceManager PersistenceManager { get; private set; }

            /// <summary>
            /// Passed to every configuration wrapper created here, so set it before creating or
            /// looking up configurations.
            /// </summary>
            public IWrapReferenceManager ReferenceManager { get => _wrapReferenceManager; set => _wrapReferenceManager = value; }

            /// <summary>
            /// Sets the default unit system.
            /// </summary>
            /// <value>incomin unit system</value>
            public UnitType DefaultUnitSystem { set => _configMgr.DefaultUnitSystem = value; }

            /// <summary>
            /// Get wbconfigurationMgr
            /// </summary>
            public IWBConfigurationMgr ConfigMgr
            {
                get
                {
                    return _configMgr;
                }
            }

            /// <summary>
            /// Verifies the reference.
            /// </summary>
            /// <param name="iReference">The i reference.</param>
            /// <param name="configuration">The configuration.</param>
            /// <param name="verifyAnalyticalReference">Flag for AnalyticalReference validation</param>
            /// <param name="meshingDataFactory">Meshing data factory object</param>
            /// <returns>if set to <c>true</c> [verify reference].</returns>
            public bool VerifyReference(IWrapReference iReference, IConfiguration configuration, bool verifyAnalyticalReference, IMeshingDataFactory meshingDataFactory = null)
            {
                // A null argument or the default configuration always yields false, and nothing is
                // cached for them.
                if (iReference == null || configuration == null || configuration.IsDefaultConfiguration)
                {
                    return false;
                }
                // verification of reference is not suppose to verify reference created by Assign and Project
                if (!(iReference is IWrapTopologicalReference) && !(iReference is IWrapAnalyticalReference))
                {
                    return true;
                }
                // Results are cached per configuration id and reference id, so a repeated check
                // skips the native call until ModelChangedOrRemoved, ReferencesChangedOrRemoved or
                // Clear evicts the entry. An analytical reference takes the caller's current flag.
                if (_verifyReferenceCache.TryGetCachedVerification(configuration, iReference.Id, out bool valid) && iReference.EntityType != EntityType.AnalyticalReference)
                {
                    return valid;
                }

                switch (iReference.EntityType)
                {
                    case EntityType.GeometryReference:  // geometry reference
                        {
                            valid = VerifyGeometryReference(iReference as IWrapGeometryReference, configuration);
                        }
                        break;
                    case EntityType.MeshReference: // mesh reference
                        {
                            valid = VerifyMeshReference(iReference as IWrapMeshReference, configuration, meshingDataFactory);
                        }
                        break;
                    case EntityType.AnalyticalReference:   // analytical reference
                        {
                            // Analytical references are not checked natively; the caller's flag
                            // decides on every call.
                            valid = verifyAnalyticalReference;
                        }
                        break;
                }
                // Every outcome is cached, including false from an entity type with no case above,
                // which stays false because the failed cache lookup left valid at false.
                return _verifyReferenceCache.CacheReferenceVerification(configuration, iReference.Id, valid);
            }

            /// <summary>
            /// Map the Configuration projects from pmdb file.
            /// </summary>
            /// <param name="fileName"> the pmdb file name.</param>
            /// <returns>configurations from pmdb file.</returns>
            public ICollection<IConfiguration> ConfigurationsFromPmdb(string fileName)
            {
                IList<IConfiguration> configurationColl = new List<IConfiguration>();
                var configurationCollFromPmdb = _configMgr.ConfigurationsFromPmdb(fileName);
                uint m = configurationCollFromPmdb.Count;
                // The native collection is 1-based, so the loop runs from 1 to Count inclusive;
                // when Count is 0 it never runs and an empty list is returned.
                for (uint i = 1; i <= m; ++i)
                {
                    configurationColl.Add(ConfigMgrWrapperFactory.CreateInstance(_configMgr, configurationCollFromPmdb[i], _wrapReferenceManager));
                }

                return configurationColl;
            }

            /// <summary>
            /// Cancel on going import operation
            /// </summary>
            public void CancelOperation()
            {
                ConfigMgr.PartMgr.CancelOperation();
            }

            /// <summary>
            /// Method to create reference.
            /// </summary>
            /// <param name="entityType">Type of entity whose reference to be created.</param>
            /// <param name="entityId">Id of the entity.</param>
            /// <param name="configuration">Configuration against which reference to be created.</param>
            /// <param name="provideJournalingInfo">Journalling information to be provided</param>
            /// <param name="referenceFamilyLabel">Type of analytical reference</param>
            /// <returns>Id of reference created</returns>
            public uint CreateReference(EntityType entityType, uint entityId, IConfiguration configuration, IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel referenceFamilyLabel = ReferenceFamilyLabel.Unknown)
            {
                return _configMgr.CreateReference(entityType, entityId);
            }

            /// <summary>
            /// Method to Create an empty configuration.
            /// </summary>
            /// <returns>Configuration created</returns>
            public IConfiguration CreateEmptyConfiguration()
            {
                return ConfigMgrWrapperFactory.CreateInstance(_configMgr, null, _wrapReferenceManager);
            }

            /// <summary>
            /// Method to Get a configuration, given its Id.
            /// </summary>
            /// <param name="ulId">Id of the configuration whose details is needed.</param>
            /// <returns>Matching Configuration</returns>
            public IConfiguration GetConfigurationById(uint ulId)
            {
                var iWBConfiguration = _configMgr.Configuration[ulId];

                var iconfiguration = ConfigMgrWrapperFactory.CreateInstance(_configMgr, iWBConfiguration, _wrapReferenceManager);
                return iconfiguration;
            }

            /// <summary>
            /// Rebuilds the configuration from the modelling task's part manager and returns the id
            /// pairs reported by the native sync.
            /// </summary>
            public IConfiguration SynchronizeWithModelingTask(IModelingConnection modelingConnection, out ICollection<Tuple<uint,uint>> piPairs)
            {
                var partManager = modelingConnection.PartManager;
                piPairs = new List<Tuple<uint, uint>>();
                // Synchronization only works with the concrete PartManager. Any other part manager
                // returns null and leaves piPairs empty but not null.
                if (partManager is PartManager part)
                {
                    var retVal = _configMgr.SynchFromPartManager(part.PmPartMgr, out Melmedex.Common.Interop.AnsCoreObjects.IAnsUINTUINTPairColl pairColl);
                    // The native pair collection is also 1-based; each Key and Value pair becomes
                    // one tuple in piPairs.
                    for (uint i = 1; i <= pairColl.Count; ++i)
                    {
                        piPairs.Add(new Tuple<uint, uint>(pairColl[i].Key, pairColl[i].Value));
                    }

                    return ConfigMgrWrapperFactory.CreateInstance(_configMgr, retVal, _wrapReferenceManager);
                }

                return null;
            }

            /// <summary>
            /// Duplicates a configuration.
            /// </summary>
            /// <param name="sourceConfiguration">The source configuration.</param>
            /// <returns>The duplicated configuration.</returns>
            public IConfiguration DuplicateConfiguration(IConfiguration sourceConfiguration)
            {
                ConfigurationWrapper source = sourceConfiguration as ConfigurationWrapper;
                // Only a ConfigurationWrapper carries the native configuration, so any other
                // implementation returns null.
                if (source != null)
                {
                    var duplicate = _configMgr.DuplicateConfiguration(source.WbConfiguration);
                    return ConfigMgrWrapperFactory.CreateInstance(_configMgr, duplicate, _wrapReferenceManager);
                }

                return null;
            }

            /// <summary>
            /// Merge multiple configurations in one single configuration.
            /// </summary>
            /// <param name="configurations">The configuration to merge.</param>
            /// <returns>The merged configuration.</returns>
            public IConfiguration CreateConfiguration(List<IConfiguration> configurations)
            {
                var configurationsCollection = new WBConfigurationColl();
                foreach (var configuration in configurations)
                {
                    // Entries that are not ConfigurationWrapper are skipped silently, so the merge
                    // may cover fewer configurations than were passed in.
                    if (configuration is ConfigurationWrapper configurationWrapper)
                    {
                        configurationsCollection.Add(configurationWrapper.WbConfiguration);
                    }
                }

                // With an empty or entirely skipped list, the native manager still receives an
                // empty collection.
                var configurationResult = _configMgr.CreateConfiguration(configurationsCollection);
                return ConfigMgrWrapperFactory.CreateInstance(_configMgr, configurationResult,_wrapReferenceManager);
            }

            /// <summary>
            /// Saves the configuration manager to file.
            /// </summary>
            /// <param name="configuration">The configuration.</param>
            /// <param name="directory">The directory.</param>
            /// <param name="fileName">Name of the file.</param>
            public void SaveToFile(IConfiguration configuration, string directory, string fileName)
            {
                // The extension is always appended, so callers pass the base name only;
                // LoadFromFile appends it the same way, so the two match.
                fileName = fileName + ConfigurationManagementFileExtension;
                string filePath = Path.Combine(directory, fileName);
                // cm_flag = 0 for save configuration
                // cm_flag = 1 for export configuration
                _configMgr.SaveToFile(filePath, 0);
            }

            /// <summary>
            /// Destroys the configuration.
            /// </summary>
            /// <param name="configuration">The configuration.</param>
            public void DestroyConfiguration(IConfiguration configuration)
            {
                _configMgr.DestroyConfigurationById(configuration.Id);
            }

            /// <summary>
            /// Gets the mesh import data.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <returns></returns>
            public IMeshImport GetMeshImportData(uint id)
            {
                return ConfigMgrWrapperFactory.CreateInstance(_configMgr.MeshImportData[id]);
            }

            /// <summary>
            /// Get all other resources related data corresponding to RegionCatalogInfo.
            /// </summary>
            /// <param name="regionCatalogInfo"> RegionCatalogInfo Id.</param>
            /// <returns>configurations from regionCatalogInfo.</returns>
            public IConfiguration ImportRegionCatalog(IRegionCatalogInfo regionCatalogInfo)
            {
                // A direct cast, so any other IRegionCatalogInfo implementation throws
                // InvalidCastException.
                RegionCatalogInfoWrapper  regionCatalogInfoRef = (RegionCatalogInfoWrapper)regionCatalogInfo;
                    return ConfigMgrWrapperFactory.CreateInstance(_configMgr, _configMgr.ImportRegionCatalog(regionCatalogInfoRef.RegionCatalogData), _wrapReferenceManager);
            }

            /// <summary>
            /// Loads the configuration manager from file.
            /// </summary>
            /// <param name="directory">The directory.</param>
            /// <param name="fileName">Name of the file.</param>
            /// <exception cref="System.IO.FileNotFoundException">Could not find the  + fileName + file.</exception>
            public IConfiguration LoadFromFile(string directory, string fileName)
            {
                fileName = fileName + ConfigurationManagementFileExtension;
                string filePath = Path.Combine(directory, fileName);

                // The file is checked here so that a missing file gives a managed
                // FileNotFoundException before the native load runs.
                if (!File.Exists(filePath))
                {
                    throw new FileNotFoundException("Could not find the " + fileName + " file.");
                }

                _configMgr.LoadFromFile(filePath);
                // Always returns null; the loaded state is reached through the manager, not
                // through this result.
                return null;
            }

            /// <summary>
            /// Clears the cfgmgr configuation from all DIRTY flags.
            /// </summary>
            /// <param name="configuration"></param>
            /// <remarks>
            /// This is the result of a discussion with CfgMgr team on 11/03/2010. To limit training data
            /// being sent to engine twice, it was suggested, we remove the flags manually.
            /// The next save or connection invocation is anticipated to occur only after a full synchronization.
            /// Related discussion history follows:
            /// Remove the Dirty flag from everything, without setting Study back to homogeneous.
            /// We also wish the saved training to be capable of running multiple times. How can we achieve this in this sequence?
            /// We install the training into init_study.
            /// 1-It happens during destruction.            
            /// 2-It happens only for the first MON (second connect).            
            /// Can we use latter and clear the dirty flags?
            /// Will using synchfrompm on QC13 clear away the training-crated stuff? Is it EVEN supported?
            /// We can clear the dirty flag manually by querying the components and the configuration.
            /// However that may cause issues on the next save, since we are going to miss the dirty components when saving to database.
            /// It results in the study being written to the database again after all the computation is complete.
            /// From a functional design point of view, it does not cause any data corruption. It is just an inefficiency.
            /// A better approach would be to sync the dirty components and then clear all the flags.
            /// Will using synchfrompm on QC13 clear away the training-crated stuff? Is it EVEN supported?
            /// Yes we can do that; given we want to go home, it will clear off training stuff.
            /// </remarks>
            public void ClearAllDirtyFlags(IConfiguration configuration)
            {
                // The native configuration is looked up again by id; if it is not found, nothing
                // is cleared.
                IWBConfiguration wbConfiguration = _configMgr.Configuration[configuration.Id];  // this must be a configuration of proper type

                if (wbConfiguration == null)
                    return;

                var outerCompColl = wbConfiguration.ConfigurationComponents;
                // Both component levels use 1-based indexing.
                for (uint i = 1; i <= outerCompColl.Count; i++)
                {
                    outerCompColl[i].IsDirty = 0;
                    var innerCompColl = outerCompColl[i].ConfigurationComponents;
                    for (uint j = 1; j <= innerCompColl.Count; j++)
                        innerCompColl[j].IsDirty = 0;
                }
            }

            /// <summary>
            /// Notify the mesh data container that the model was changed
            /// </summary>
            /// <param name="configuration">
            /// </param>
            public void ModelChangedOrRemoved(IConfiguration configuration)
            {
                // The default configuration never gets cache entries, so there is nothing to evict
                // for it.
                if (configuration != null && !configuration.IsDefaultConfiguration)
                {
                    _verifyReferenceCache.RemoveCachedReferenceVerificationForModel(configuration);
                }
            }

            /// <summary>
            /// Notify the mesh data container that the geometry selections were changed or removed
            /// </summary>
            /// <param name="configuration">
            /// </param>
            /// <param name="refIds">
            /// List of reference ids that were changed.
            /// </param>
            public void ReferencesChangedOrRemoved(IConfiguration configuration, List<ulong> refIds)
            {
                if (configuration != null && !configuration.IsDefaultConfiguration)
                {
                    _verifyReferenceCache.RemoveCachedReferenceVerificationForRefIds(configuration, refIds);
                }
            }

            /// <summary>
            /// Clears the model.
            /// </summary>
            public void Clear(IConfiguration configuration = null)
            {
                // Mesh data, the native database and the verification cache are cleared together,
                // so no cached result outlives the data it describes. The configuration argument
                // is ignored.
                _meshMgr.Clear();
                _configMgr.ClearDatabase();
                _verifyReferenceCache.ClearCache();
            }

            /// <summary>
            /// Verifies the geometry reference.
            /// </summary>
            /// <param name="geometryReference">The geometry reference.</param>
            /// <param name="configuration">The configuration.</param>
            private bool VerifyGeometryReference(IWrapGeometryReference geometryReference, IConfiguration configuration)
            {
                if (geometryReference == null)
                {
                    return false;
                }

                // The native check takes a fixed six-slot array in this order: a leading 0,
                // assembly, part, reference id, topology type and geometry type. Reordering the
                // slots changes what is verified.
                uint[] geometryReferenceParameters =
                    {
                        0,
                        (uint)geometryReference.AssemblyId,
                        (uint)geometryReference.PartId,
                        (uint)geometryReference.Id,
                        (uint)geometryReference.TopologyType,
                        (uint)geometryReference.GeometryType
                    };
                // The native call returns an integer, and any nonzero result means valid.
                return _configMgr.VerifyReference(configuration.Id, geometryReferenceParameters) != 0;
            }

            /// <summary>
            /// Verifies if MeshReference is valid or not
            /// </summary>
            /// <param name="meshReference"></param>
            /// <param name="configuration"></param>
            /// <param name="meshingDataFactory">Meshing data factory object</param>
            /// <returns></returns>
            private bool VerifyMeshReference(IWrapMeshReference meshReference, IConfiguration configuration, IMeshingDataFactory meshingDataFactory = null)
            {
                bool valid;
                if (meshReference == null)
                {
                    return false;
                }

                if (meshingDataFactory == null)
                {
                    // A default factory is built when the caller passes none, so the optional
                    // parameter never reaches the lookup as null.
                    meshingDataFactory = new MeshingDataFactory();
                }

                // A zero container pointer means the configuration has no meshing data, so the
                // reference is invalid without a lookup.
                valid = configuration.MeshingDataContainer != IntPtr.Zero;

                if (valid)
                {
                    // The reference is valid only if the container resolves and holds a meshing
                    // region with the reference id.
                    var meshingDataContainer = meshingDataFactory.GetMeshingDataContainerByPointer(configuration.MeshingDataContainer);
                    valid = meshingDataContainer != null && meshingDataContainer.GetMeshingRegionbyId(meshReference.Id) != null;
                }
                return valid;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // Clear runs at most once, and only on an explicit Dispose; a finalizer path does
                // no native work.
                if (!_disposed)
                {
                    if (disposing)
                    {
                        Clear();     // Dispose managed resources.
                    }
                    _disposed = true;
                }
            }

            private bool _disposed = false;     // To detect redundant calls

            public IConfiguration GetConfigurationByComponentId(uint componentId)
            {
                // Returns null when the component is missing or has no owning configuration.
                var configurationComponent = ConfigMgr.ConfigurationComponent[componentId];
                if (configurationComponent != null && configurationComponent.Configuration != null)
                    return ConfigMgrWrapperFactory.CreateInstance(_configMgr, configurationComponent.Configuration, _wrapReferenceManager);

                return null;
            }

            private IWrapReferenceManager _wrapReferenceManager;

            /// <summary>
            /// Caches the results of reference verification
            /// </summary>
            private class VerifyReferenceCache
            {
                private readonly Dictionary<VerifyReferenceCacheKey, bool> _verificationCache = new Dictionary<VerifyReferenceCacheKey, bool>(new VerifyReferenceCacheKeyEqualityComparer());

                private struct VerifyReferenceCacheKey
                {
                    internal uint ModelId;

                    internal ulong RefId;
                }

                private class VerifyReferenceCacheKeyEqualityComparer : EqualityComparer<VerifyReferenceCacheKey>
                {
                    public override bool Equals(VerifyReferenceCacheKey x, VerifyReferenceCacheKey y)
                    {
                        return x.ModelId == y.ModelId && x.RefId == y.RefId;
                    }

                    public override int GetHashCode(VerifyReferenceCacheKey obj)
                    {
                        // The 64-bit XOR is cut to 32 bits in an unchecked context; high bits of
                        // the reference id are lost, which only causes hash collisions, while
                        // Equals still compares both fields in full.
                        return unchecked((int)(obj.ModelId ^ obj.RefId));
                    }
                }

                internal bool CacheReferenceVerification(IConfiguration configuration, ulong referenceId, bool valid)
                {
                    _verificationCache[new VerifyReferenceCacheKey { ModelId = configuration.Id, RefId = referenceId }] = valid;

                    return valid;
                }

                internal bool TryGetCachedVerification(IConfiguration configuration, ulong referenceId, out bool valid)
                {
                    return _verificationCache.TryGetValue(new VerifyReferenceCacheKey { ModelId = configuration.Id, RefId = referenceId }, out valid);
                }

                internal void RemoveCachedReferenceVerificationForModel(IConfiguration configuration)
                {
                    // Matching keys are copied with ToList first, because removing from the
                    // dictionary while enumerating its live Keys would throw.
                    foreach (var key in this._verificationCache.Keys.Where(key => key.ModelId == configuration.Id).ToList())
                    {
                        this._verificationCache.Remove(key);
                    }
                }

                internal void RemoveCachedReferenceVerificationForRefIds(IConfiguration configuration, IEnumerable<ulong> list)
                {
                    // The removal is limited to this configuration, so equal reference ids held by
                    // other configurations stay cached.
                    foreach (var key in this._verificationCache.Keys.Where(key => key.ModelId == configuration.Id && list.Contains(key.RefId)).ToList())
                    {
                        this._verificationCache.Remove(key);
                    }
                }

                internal void ClearCache()
                {
                    _verificationCache.Clear();
                }
            }
        }
    }
