/*
 * Persistence maps are added and then addressed by a uint index, initialized per entity with a
 * characteristic set, and queried for matched and unmatched entities.
 */
using System.Collections.Generic;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Maps entities across CAD updates by their characteristic sets.
    /// </summary>
    public interface IPersistenceManager
    {
        uint AddPersistenceMap();
        /// <summary>
        /// The characteristic set is passed by reference.
        /// </summary>
        void InitializePersistenceMap(uint mapIndex, uint entityId, uint setSize, ref uint characteristicSet);
        int IsPersistenceMapEmpty(uint mapIndex);
        void ResetPersistenceMap(uint mapIndex);
        void Resume();
        void Save();
        /// <summary>
        /// Each of these getters also reports a count through its out parameter.
        /// </summary>
        ICollection<uint> GetMappedEntityIds(uint persistentMapIndex, out int noOfMatchedEntities);
        ICollection<uint> GetMappedEntities(uint persistentMapIndex, out int noOfMatchedUniqueIds);
        ICollection<uint> GetUnMatchedEntities(uint persistentMapIndex, out int noOfUnMatchedUniqueId);
        void GenerateMapping(uint persistentMapIndex, int i);
        void AddCharacteristicSet(uint persistentMapIndex, uint uniqueIdForCset, uint count, ref uint characteristicSetId);
    }
}
