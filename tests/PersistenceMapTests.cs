/*
 * Fills a persistence map with old and new entities described by characteristic sets, matches
 * them, and checks that Save and Resume bring a map back after it is reset.
 */
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Persistence maps.</summary>
    public class PersistenceMapTests
    {
        [Fact]
        public void MappingMatchesEntitiesWithTheSameCharacteristicsAndSaveResumeRestoresIt()
        {
            using var manager = TestModel.NewManager();
            var persistence = manager.PersistenceManager;
            var map = persistence.AddPersistenceMap();
            // IsPersistenceMapEmpty answers 1 for an empty map and 0 otherwise.
            Assert.Equal(1, persistence.IsPersistenceMapEmpty(map));
            // Each array is passed by ref to its first element together with its length, for
            // example 3 for oldFace.
            uint[] oldFace = { 1, 2, 3 }, oldEdge = { 4, 5 }, newFace = { 3, 2, 1 }, newVertex = { 9 };
            persistence.InitializePersistenceMap(map, 10, 3, ref oldFace[0]);
            persistence.InitializePersistenceMap(map, 11, 2, ref oldEdge[0]);
            persistence.AddCharacteristicSet(map, 20, 3, ref newFace[0]);
            persistence.AddCharacteristicSet(map, 21, 1, ref newVertex[0]);

            persistence.GenerateMapping(map, 0);

            // Face 10 with {1, 2, 3} matches face 20 with {3, 2, 1}, so element order within a set
            // does not prevent a match; edge 11 has no partner.
            Assert.Equal(new uint[] { 10 }, persistence.GetMappedEntityIds(map, out var matched));
            Assert.Equal(1, matched);
            Assert.Equal(new uint[] { 20 }, persistence.GetMappedEntities(map, out _));
            // Vertex 21 has no old entity with its characteristics, so it is the only unmatched
            // new entity.
            Assert.Equal(new uint[] { 21 }, persistence.GetUnMatchedEntities(map, out var unmatched));
            Assert.Equal(1, unmatched);
            Assert.Equal(0, persistence.IsPersistenceMapEmpty(map));

            persistence.Save();
            persistence.ResetPersistenceMap(map);
            Assert.Equal(1, persistence.IsPersistenceMapEmpty(map));
            persistence.Resume();
            Assert.Equal(new uint[] { 10 }, persistence.GetMappedEntityIds(map, out _));
        }
    }
}
