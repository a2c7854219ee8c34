// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// persistence maps, which match old entities to new ones by their characteristic sets.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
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

    /// <summary>
    /// Persistence maps: old entities and new ones, each with a set of characteristics; a mapping
    /// matches an old entity to a new one with the same set. Map indexes start at 1.
    /// </summary>
    public class PersistenceMgr : IPersistenceMgr
    {
        private List<PersistenceMap> _maps = new List<PersistenceMap>();
        private List<PersistenceMap> _saved = new List<PersistenceMap>();

        private class PersistenceMap
        {
            internal List<KeyValuePair<uint, uint[]>> Old = new List<KeyValuePair<uint, uint[]>>();
            internal List<KeyValuePair<uint, uint[]>> New = new List<KeyValuePair<uint, uint[]>>();
            internal List<KeyValuePair<uint, uint>> Matches = new List<KeyValuePair<uint, uint>>();

            internal PersistenceMap Copy() => new PersistenceMap { Old = Old.ToList(), New = New.ToList(), Matches = Matches.ToList() };
        }

        private PersistenceMap Map(uint mapIndex) => _maps[(int)mapIndex - 1];

        private static KeyValuePair<uint, uint[]> Entity(uint entityId, uint count, ref uint characteristicSet)
        {
            var set = new uint[count];
            for (var i = 0; i < count; i++)
            {
                set[i] = Unsafe.Add(ref characteristicSet, i);
            }
            return new KeyValuePair<uint, uint[]>(entityId, set);
        }

        private static IAnsUINTColl Ids(IEnumerable<uint> ids, out int count)
        {
            var coll = new AnsUINTColl(ids);
            count = (int)coll.Count;
            return coll;
        }

        public uint AddPersistenceMap()
        {
            _maps.Add(new PersistenceMap());
            return (uint)_maps.Count;
        }

        /// <summary>Records an old entity with the setSize characteristics that start at characteristicSet.</summary>
        public void InitializePersistenceMap(uint mapIndex, uint entityId, uint setSize, ref uint characteristicSet)
        {
            Map(mapIndex).Old.Add(Entity(entityId, setSize, ref characteristicSet));
        }

        public int IsPersistenceMapEmpty(uint mapIndex) => Map(mapIndex).Old.Count + Map(mapIndex).New.Count == 0 ? 1 : 0;

        public void ResetPersistenceMap(uint mapIndex)
        {
            _maps[(int)mapIndex - 1] = new PersistenceMap();
        }

        public void Resume()
        {
            _maps = _saved.Select(m => m.Copy()).ToList();
        }

        public void Save()
        {
            _saved = _maps.Select(m => m.Copy()).ToList();
        }

        /// <summary>The old entities that found a match.</summary>
        public IAnsUINTColl GetMappedEntityIds(uint mapIndex, out int count) => Ids(Map(mapIndex).Matches.Select(m => m.Key), out count);

        /// <summary>The new entities matched, in the order of <see cref="GetMappedEntityIds"/>.</summary>
        public IAnsUINTColl GetMappedEntities(uint mapIndex, out int count) => Ids(Map(mapIndex).Matches.Select(m => m.Value), out count);

        /// <summary>The new entities no old entity matched.</summary>
        public IAnsUINTColl GetUnMatchedEntities(uint mapIndex, out int count) =>
            Ids(Map(mapIndex).New.Select(n => n.Key).Except(Map(mapIndex).Matches.Select(m => m.Value)), out count);

        /// <summary>Matches each old entity to the first unmatched new one with the same characteristics.</summary>
        public void GenerateMapping(uint mapIndex, int option)
        {
            var map = Map(mapIndex);
            map.Matches.Clear();
            foreach (var old in map.Old)
            {
                var match = map.New.FirstOrDefault(n => n.Value.OrderBy(v => v).SequenceEqual(old.Value.OrderBy(v => v)) && map.Matches.All(m => m.Value != n.Key));
                if (match.Value != null)
                {
                    map.Matches.Add(new KeyValuePair<uint, uint>(old.Key, match.Key));
                }
            }
        }

        /// <summary>Records a new entity with the count characteristics that start at characteristicSet.</summary>
        public void AddCharacteristicSet(uint mapIndex, uint entityId, uint count, ref uint characteristicSet)
        {
            Map(mapIndex).New.Add(Entity(entityId, count, ref characteristicSet));
        }
    }
}
