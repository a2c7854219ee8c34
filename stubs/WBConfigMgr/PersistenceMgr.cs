// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// persistence maps, which match old entities to new ones by their characteristic sets.
using System;
using Melmedex.Common.Interop.AnsCoreObjects;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IPersistenceMgr
    {
        uint AddPersistenceMap();
        void InitializePersistenceMap(uint mapIndex, uint entityId, uint setSize, ref uint characteristicSet);
        int IsPersistenceMapEmpty(uint mapIndex);
        void ResetPersistenceMap(uint mapIndex);
        void Resume();
        void Save();
        IAnsUINTColl GetMappedEntityIds(uint mapIndex, out int count);
        IAnsUINTColl GetMappedEntities(uint mapIndex, out int count);
        IAnsUINTColl GetUnMatchedEntities(uint mapIndex, out int count);
        void GenerateMapping(uint mapIndex, int option);
        void AddCharacteristicSet(uint mapIndex, uint entityId, uint count, ref uint characteristicSet);
    }

    public class PersistenceMgr : IPersistenceMgr
    {
        public uint AddPersistenceMap() => throw new NotImplementedException();
        public void InitializePersistenceMap(uint mapIndex, uint entityId, uint setSize, ref uint characteristicSet) => throw new NotImplementedException();
        public int IsPersistenceMapEmpty(uint mapIndex) => throw new NotImplementedException();
        public void ResetPersistenceMap(uint mapIndex) => throw new NotImplementedException();
        public void Resume() => throw new NotImplementedException();
        public void Save() => throw new NotImplementedException();
        public IAnsUINTColl GetMappedEntityIds(uint mapIndex, out int count) => throw new NotImplementedException();
        public IAnsUINTColl GetMappedEntities(uint mapIndex, out int count) => throw new NotImplementedException();
        public IAnsUINTColl GetUnMatchedEntities(uint mapIndex, out int count) => throw new NotImplementedException();
        public void GenerateMapping(uint mapIndex, int option) => throw new NotImplementedException();
        public void AddCharacteristicSet(uint mapIndex, uint entityId, uint count, ref uint characteristicSet) => throw new NotImplementedException();
    }
}
