/*
 * Exposes the interop persistence manager through IPersistenceManager so that entity mappings can
 * be kept across CAD updates. Most members forward their arguments, ref and out values included,
 * straight to the wrapped IPersistenceMgr. The three query methods copy the 1-based interop id
 * collections into ordinary 0-based lists. A map is identified by the uint index that
 * AddPersistenceMap returns, and callers pass that index to the initialize, query, reset and
 * mapping calls.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.IoC;
using System.Collections.Generic;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Operations
{
    /// <summary>
    /// Defines methods for the persistence and mapping of entities across CAD updates.
    /// </summary>
    /// <inheritdoc cref="IPersistenceManager" />
    public class PersistenceManager : IPersistenceManager
    {
        /// <summary>
        /// Set once in a constructor; every operation in the class goes through this interop
        /// object.
        /// </summary>
        private readonly IPersistenceMgr _persistenceMgr;

        /// <summary>
        /// Builds a PersistenceMgr directly, without the container, for callers that do not inject
        /// one.
        /// </summary>
        public PersistenceManager() : this(new PersistenceMgr())
        {
        }

        public PersistenceManager(IPersistenceMgr persistenceMgr)
        {
            _persistenceMgr = persistenceMgr;
        }

        /// <summary>
        /// Registers class dependencies with the <see cref="UnityContainer" />
        /// </summary>
        /// <param name="container">The Unity Container</param>
        public static void RegisterDependencies(UnityContainer container)
        {
            // Lets the Unity container resolve IPersistenceMgr, for example when it builds this
            // class through the injecting constructor.
            container.RegisterType<IPersistenceMgr, PersistenceMgr>();
        }

        /// <inheritdoc cref="IPersistenceManager.AddPersistenceMap" />
        public uint AddPersistenceMap()
        {
            return _persistenceMgr.AddPersistenceMap();
        }

        /// <inheritdoc cref="IPersistenceManager.InitializePersistenceMap" />
        public void InitializePersistenceMap(uint mapIndex, uint entityId, uint setSize,
            ref uint characteristicSet)
        {
            // characteristicSet is passed by ref, so any value the interop call writes into it
            // reaches the caller's variable.
            _persistenceMgr.InitializePersistenceMap(mapIndex, entityId, setSize, ref characteristicSet);
        }

        /// <inheritdoc cref="IPersistenceManager.IsPersistenceMapEmpty" />
        public int IsPersistenceMapEmpty(uint mapIndex)
        {
            return _persistenceMgr.IsPersistenceMapEmpty(mapIndex);
        }

        /// <inheritdoc cref="IPersistenceManager.ResetPersistenceMap" />
        public void ResetPersistenceMap(uint mapIndex)
        {
            _persistenceMgr.ResetPersistenceMap(mapIndex);
        }

        /// <inheritdoc cref="IPersistenceManager.Resume" />
        public void Resume()
        {
            _persistenceMgr.Resume();
        }

        /// <inheritdoc cref="IPersistenceManager.Save" />
        public void Save()
        {
            _persistenceMgr.Save();
        }

        /// <inheritdoc cref="IPersistenceManager.GetMappedEntityIds" />
        public ICollection<uint> GetMappedEntityIds(uint persistentMapIndex, out int noOfMatchedEntities)
        {
            // The out count comes straight from the interop call and is not computed from the
            // copied list.
            var anUintColl = _persistenceMgr.GetMappedEntityIds(persistentMapIndex, out noOfMatchedEntities);
            var uintColl = new List<uint>();

            // The interop collection is indexed from 1 up to Count inclusive. With Count 3, items
            // 1, 2 and 3 land at list positions 0, 1 and 2. With Count 0 the loop does not run and
            // an empty list is returned.
            for (uint i = 1; i <= anUintColl.Count; i++)
            {
                uintColl.Add(anUintColl[i]);
            }

            return uintColl;
        }

        /// <inheritdoc cref="IPersistenceManager.GetMappedEntities" />
        public ICollection<uint> GetMappedEntities(uint persistentMapIndex, out int noOfMatchedUniqueIds)
        {
            // Same 1-based copy as GetMappedEntityIds, with the count again taken from the interop
            // out parameter.
            var anUintColl = _persistenceMgr.GetMappedEntities(persistentMapIndex, out noOfMatchedUniqueIds);
            var uintColl = new List<uint>();

            for (uint i = 1; i <= anUintColl.Count; i++)
            {
                uintColl.Add(anUintColl[i]);
            }

            return uintColl;
        }

        /// <inheritdoc cref="IPersistenceManager.GetUnMatchedEntities" />
        public ICollection<uint> GetUnMatchedEntities(uint persistentMapIndex, out int noOfUnMatchedUniqueId)
        {
            // Same copy pattern, here for the entities the interop call reports as unmatched.
            var anUintColl = _persistenceMgr.GetUnMatchedEntities(persistentMapIndex, out noOfUnMatchedUniqueId);
            var uintColl = new List<uint>();

            for (uint i = 1; i <= anUintColl.Count; i++)
            {
                uintColl.Add(anUintColl[i]);
            }

            return uintColl;
        }

        /// <inheritdoc cref="IPersistenceManager.GenerateMapping" />
        public void GenerateMapping(uint persistentMapIndex, int i)
        {
            _persistenceMgr.GenerateMapping(persistentMapIndex, i);
        }

        /// <inheritdoc cref="IPersistenceManager.AddCharacteristicSet" />
        public void AddCharacteristicSet(uint persistentMapIndex, uint uniqueIdForCset, uint count,
            ref uint characteristicSetId)
        {
            // characteristicSetId is forwarded by ref, so the caller sees whatever the interop
            // call writes into it.
            _persistenceMgr.AddCharacteristicSet(persistentMapIndex, uniqueIdForCset, count, ref characteristicSetId);
        }
    }
}
