/*
 * Declares the top-level service over all configurations: it creates, duplicates, merges, loads,
 * saves and destroys them, finds them by id or component id, and builds and verifies references
 * within a configuration. It also exposes the construction-geometry, mesh, persistence and
 * reference managers. The reference manager is settable, and the example assigns it before
 * creating its first configuration.
 */
using System;
using System.Collections.Generic;
using Melmedex.Study.Core.MeshingDataContainer.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Creates, looks up, saves and verifies configurations and their references.
    /// </summary>
    public interface IModelManagement
    {
        ICreateConstructionGeometry CreateConstructionGeometry { get; }
        IMeshManager MeshManager { get; }
        IPersistenceManager PersistenceManager { get; }
        IWrapReferenceManager ReferenceManager { get; set; }
        /// <summary>
        /// Write-only, so the unit cannot be read back.
        /// </summary>
        UnitType DefaultUnitSystem { set; }
        bool VerifyReference(IWrapReference iReference, IConfiguration configuration, bool verifyAnalyticalReference, IMeshingDataFactory meshingDataFactory = null);
        ICollection<IConfiguration> ConfigurationsFromPmdb(string fileName);
        void CancelOperation();
        /// <summary>
        /// Takes an entity type and id and returns a uint reference id; the family label defaults
        /// to Unknown.
        /// </summary>
        uint CreateReference(EntityType entityType, uint entityId, IConfiguration configuration, IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel referenceFamilyLabel = ReferenceFamilyLabel.Unknown);
        IConfiguration CreateEmptyConfiguration();
        IConfiguration GetConfigurationById(uint ulId);
        /// <summary>
        /// Besides the configuration, hands back a collection of uint pairs through an out
        /// parameter.
        /// </summary>
        IConfiguration SynchronizeWithModelingTask(IModelingConnection modelingConnection, out ICollection<Tuple<uint, uint>> piPairs);
        IConfiguration DuplicateConfiguration(IConfiguration sourceConfiguration);
        IConfiguration CreateConfiguration(List<IConfiguration> configurations);
        void SaveToFile(IConfiguration configuration, string directory, string fileName);
        void DestroyConfiguration(IConfiguration configuration);
        IMeshImport GetMeshImportData(uint id);
        IConfiguration ImportRegionCatalog(IRegionCatalogInfo regionCatalogInfo);
        IConfiguration LoadFromFile(string directory, string fileName);
        void ClearAllDirtyFlags(IConfiguration configuration);
        void ModelChangedOrRemoved(IConfiguration configuration);
        void ReferencesChangedOrRemoved(IConfiguration configuration, List<ulong> refIds);
        /// <summary>
        /// The configuration argument is optional and defaults to null.
        /// </summary>
        void Clear(IConfiguration configuration = null);
        IConfiguration GetConfigurationByComponentId(uint componentId);
    }
}
