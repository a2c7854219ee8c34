/*
 * Checks how ConfigMgrAsimRefDataMgr numbers low-level reference ids within each reference family,
 * looks them up in both directions, renumbers them on update and saves and restores them. Each
 * test starts from Numbered, which initialises the family containers before any number is
 * generated. Results are read back through the journal string, the family-and-number lookup or the
 * bytes SaveToFile writes. Numbers start at 1 in each family, so the Geometry and Mesh counters
 * advance independently.
 */
using System.IO;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Logic;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>ASIM reference data.</summary>
    public class AsimReferenceDataTests
    {
        private const ReferenceFamilyLabel Geometry = ReferenceFamilyLabel.Geometry;
        private const ReferenceFamilyLabel Mesh = ReferenceFamilyLabel.Mesh;

        /// <summary>
        /// Generates numbers for the given (family, id) pairs in order. For example, Geometry 101,
        /// Mesh 301 and Geometry 102 become Geometry1, Mesh1 and Geometry2.
        /// </summary>
        private static ConfigMgrAsimRefDataMgr Numbered(params (ReferenceFamilyLabel Family, ulong RefId)[] references)
        {
            var data = new ConfigMgrAsimRefDataMgr();
            data.InitializeFamilyContainers();
            foreach (var reference in references)
            {
                data.GenerateASimReferenceData(reference.Family, reference.RefId, null, EntityType.GeometryReference);
            }
            return data;
        }

        /// <summary>
        /// Maps a family and per-family number back to the low-level id. The tests expect 0 when no
        /// reference holds that number.
        /// </summary>
        private static ulong Find(ConfigMgrAsimRefDataMgr data, ReferenceFamilyLabel family, ulong number)
        {
            data.GetReference(new AimReferenceLabel(family, number), null, out var referenceId);
            return referenceId;
        }

        /// <summary>The count of a family's references, as SaveToFile writes it.</summary>
        private static ulong SavedCount(ConfigMgrAsimRefDataMgr data, ReferenceFamilyLabel family)
        {
            var stream = new MemoryStream();
            data.SaveToFile(new BinaryWriter(stream));
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            // The output starts with an int32 family count, followed by an int32 label and a
            // uint64 reference count for each family. The loop returns at the requested family and
            // throws InvalidDataException naming it if no label matches.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var label = (ReferenceFamilyLabel)reader.ReadInt32();
                var familyCount = reader.ReadUInt64();
                if (label == family)
                {
                    return familyCount;
                }
            }
            throw new InvalidDataException(family.ToString());
        }

        /// <summary>
        /// The tests expect "none" back for an id the manager does not know.
        /// </summary>
        private static string Journal(ConfigMgrAsimRefDataMgr data, ulong refId) => data.CreateJournalString("none", refId, EntityType.GeometryReference, null);

        [Fact]
        public void NumbersCountPerFamilyAndAreFoundBothWays()
        {
            var data = Numbered((Geometry, 101), (Mesh, 301), (Geometry, 102));

            // Geometry already holds 1 and 2, so 103 gets 3. The Mesh entry between them does not
            // advance the Geometry counter.
            Assert.Equal(3ul, data.GenerateASimReferenceData(Geometry, 103, null, EntityType.GeometryReference));
            Assert.Equal("Geometry2", Journal(data, 102));
            Assert.Equal("none", Journal(data, 999));
            Assert.Equal("1", data.GetAsimReferenceIdForLowLevelId(301));
            Assert.Null(data.GetAsimReferenceIdForLowLevelId(999));
            Assert.Equal(103ul, Find(data, Geometry, 3));
            Assert.Equal(0ul, Find(data, Mesh, 3));
            // MaxRefId is the largest id seen, 301, not the one generated last.
            Assert.Equal(301ul, data.MaxRefId);
        }

        [Fact]
        public void UpdateRenumbersAChangedFamilyAndAddsUnknownReferencesOnlyForAnExternalManager()
        {
            var data = Numbered((Geometry, 101), (Mesh, 301));
            var referenceManager = new WrapReferenceManager(null);

            // Moving 101 to Mesh gives it the next Mesh number, 2, and frees Geometry1. The
            // unknown 102 is not added, because the manager is not external.
            data.UpdateASimReferenceData(Geometry, 101, EntityType.GeometryReference, null, referenceManager);
            data.UpdateASimReferenceData(Mesh, 101, EntityType.GeometryReference, null, referenceManager);
            data.UpdateASimReferenceData(Geometry, 102, EntityType.GeometryReference, null, referenceManager);
            Assert.Equal("Mesh2", Journal(data, 101));
            Assert.Equal(0ul, Find(data, Geometry, 1));
            Assert.Null(data.GetAsimReferenceIdForLowLevelId(102));

            // With an external manager, the same update adds 102 as Geometry2. The saved counts
            // show that Geometry holds one reference and Mesh holds two.
            referenceManager.IsExternalManager = true;
            data.UpdateASimReferenceData(Geometry, 102, EntityType.GeometryReference, null, referenceManager);
            Assert.Equal("Geometry2", Journal(data, 102));
            Assert.Equal(1ul, SavedCount(data, Geometry));
            Assert.Equal(2ul, SavedCount(data, Mesh));
        }

        [Fact]
        public void SavedDataIsRestoredAfterClearingAndCountersRestart()
        {
            var data = Numbered((Geometry, 101), (Mesh, 301));
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // The stream holds the SaveToFile output followed by the WriteAsimReferenceDataToFile
            // output. Geometry 102 is generated afterwards, so it is not in the stream.
            data.SaveToFile(writer);
            data.WriteAsimReferenceDataToFile(writer);
            data.GenerateASimReferenceData(Geometry, 102, null, EntityType.GeometryReference);

            data.ClearFamilyContainers();
            stream.Position = 0;
            data.LoadFromFile(new BinaryReader(stream));

            Assert.Equal("Mesh1", Journal(data, 301));
            Assert.Null(data.GetAsimReferenceIdForLowLevelId(102));
            // The next Geometry number is 2, so loading restores the counter from the saved state
            // rather than keeping the one advanced by 102.
            Assert.Equal(2ul, data.GenerateASimReferenceData(Geometry, 103, null, EntityType.GeometryReference));

            data.ClearFamilyContainers();
            // After the containers are cleared, ResetFamilyCounters restarts numbering, so the
            // next Geometry number is 1.
            data.ResetFamilyCounters();
            Assert.Equal(1ul, data.GenerateASimReferenceData(Geometry, 104, null, EntityType.GeometryReference));
        }
    }
}
