using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Concrete implementation of IAsimReferenceDataManager, this will prepare CM
    /// reference data in expected format. That is IDs from namespace are reset and
    /// recorded in 0.
    /// Base on reference information produced by MM and CM, namespace ID's will be
    /// set before processing request with CM.
    /// </summary>
    public class ConfigMgrAsimRefDataMgr : IAsimReferenceDataManager
    {
        /// <summary>
        /// Stores reference Family Wise, Count of References for each family
        /// This will be used recreating namespace IDs for each family in case of
        /// undo/redo.
        /// </summary>
        private Dictionary<ReferenceFamilyLabel, ulong> _familyCounts;

        /// <summary>
        /// Stores Currently available NameSpace ID for each reference family,
        /// MgrType + FamilyNameSpace is unique identification for each reference.
        /// This is required while revaluating CM configuration.
        /// </summary>
        private Dictionary<ReferenceFamilyLabel, ulong> _familyNextId;

        /// <summary>
        /// Reference Family + Namespace + ReferenceID
        /// This is required while revaluating CM configuration.
        /// </summary>
        private Dictionary<AimReferenceLabel, ulong> _asimReferences;

        /// <summary>
        /// ReferenceID + Namespace + Reference Family
        /// This is required mostly to handle MM and CM reference sharing cases,
        /// Where some other mgr override/change reference family.
        /// </summary>
        private Dictionary<ulong, AimReferenceLabel> _mirrorAsimReferences;

        /// <inheritdoc />
        public ulong MaxRefId
        {
            get
            {
                // An empty map yields zero, because Max throws on an empty sequence; otherwise
                // this is the largest low-level reference id stored, not the largest per-family
                // id.
                return _asimReferences.Count == 0 ? 0 : _asimReferences.Values.Max();
            }
        }

        /// <inheritdoc />
        public void InitializeFamilyContainers()
        {
            // Must run before any other member, since every other method dereferences these
            // dictionaries without a null check.
            _asimReferences = new Dictionary<AimReferenceLabel, ulong>();
            _mirrorAsimReferences = new Dictionary<ulong, AimReferenceLabel>();
            _familyCounts = new Dictionary<ReferenceFamilyLabel, ulong>();
            _familyNextId = new Dictionary<ReferenceFamilyLabel, ulong>();
            // Every enum value gets an entry, so later indexer increments on a family never throw
            // KeyNotFoundException; counts start at 0 and ids at 1.
            foreach (var referenceFamilyType in Enum.GetValues(typeof(ReferenceFamilyLabel)))
            {
                _familyCounts.Add((ReferenceFamilyLabel)referenceFamilyType, 0);
                _familyNextId.Add((ReferenceFamilyLabel)referenceFamilyType, 1);
            }
        }

        /// <inheritdoc />
        public void SaveToFile(BinaryWriter writer)
        {
            // Format: count, then (int family, ulong value) pairs for counts, then the same for
            // next ids. LoadFromFile reads these two blocks in this order, and the reference map
            // written by WriteAsimReferenceDataToFile must follow them in the same stream.
            writer.Write(_familyCounts.Count);
            foreach (KeyValuePair<ReferenceFamilyLabel, ulong> kvp in _familyCounts)
            {
                writer.Write((int)kvp.Key);
                writer.Write(kvp.Value);
            }
            writer.Write(_familyNextId.Count);
            foreach (KeyValuePair<ReferenceFamilyLabel, ulong> kvp in _familyNextId)
            {
                writer.Write((int)kvp.Key);
                writer.Write(kvp.Value);
            }
        }

        /// <inheritdoc />
        public string CreateJournalString(string journalString, ulong refId, EntityType entityType, IConfiguration configuration)
        {
            // The family name is joined to its per-family id with no separator, so family X with
            // id 12 gives "X12"; an unknown refId returns the caller's string unchanged.
            if (_mirrorAsimReferences.TryGetValue(refId, out var asimReferenceLabel))
            {
                journalString = asimReferenceLabel.FamilyLabel.ToString() +
                                asimReferenceLabel.AsimId.ToString(CultureInfo.InvariantCulture);
            }

            return journalString;
        }

        /// <inheritdoc />
        public void WriteAsimReferenceDataToFile(BinaryWriter writer)
        {
            writer.Write(_asimReferences.Count);
            foreach (KeyValuePair<AimReferenceLabel, ulong> kvp in _asimReferences)
            {
                kvp.Key.Save(writer);
                writer.Write(kvp.Value);
            }
        }

        /// <inheritdoc />
        public void LoadFromFile(BinaryReader reader)
        {
            // The indexer overwrites the defaults set at initialization, so families missing from
            // the stream keep their counts and next ids, and unknown enum values are still
            // accepted.
            var familyCountsCount = reader.ReadInt32();
            for (var i = 0; i < familyCountsCount; i++)
            {
                ReferenceFamilyLabel familyLabel = (ReferenceFamilyLabel)reader.ReadInt32();
                ulong counts = reader.ReadUInt64();
                _familyCounts[familyLabel] = counts;
            }
            familyCountsCount = reader.ReadInt32();
            for (var i = 0; i < familyCountsCount; i++)
            {
                ReferenceFamilyLabel familyLabel = (ReferenceFamilyLabel)reader.ReadInt32();
                ulong nextIds = reader.ReadUInt64();
                _familyNextId[familyLabel] = nextIds;
            }

            // Add throws on a duplicate label or reference id, so the containers must be empty
            // first (for example after ClearFamilyContainers), or loading fails partway.
            var asimReferenceCount = reader.ReadInt32();
            for (var i = 0; i < asimReferenceCount; i++)
            {
                AimReferenceLabel asimReferenceLabel = AimReferenceLabel.Load(reader);
                ulong referenceId = reader.ReadUInt64();
                _asimReferences.Add(asimReferenceLabel, referenceId);
                _mirrorAsimReferences.Add(referenceId, asimReferenceLabel);
            }
        }

        /// <inheritdoc />
        public void GetReference(AimReferenceLabel asimReferenceLabel, IConfiguration configuration, out ulong referenceId)
        {
            // An unknown label leaves referenceId as 0, which cannot be told apart from a stored
            // 0.
            _asimReferences.TryGetValue(asimReferenceLabel, out referenceId);
        }

        /// <inheritdoc />
        public void RemoveConfigurationDataPerModel(string persistenceKey)
        {
            //nothing to do
        }

        /// <inheritdoc />
        public void ClearFamilyContainers()
        {
            _asimReferences.Clear();
            _mirrorAsimReferences.Clear();
            // do not free up _familyCounts and _familyNextId
        }

        /// <inheritdoc />
        public void ResetFamilyCounters()
        {
            // Unlike ClearFamilyContainers this restarts numbering at 1 for every family while
            // existing references stay stored, so a later Generate can produce a label that
            // already exists and make Add throw.
            _familyCounts.Clear();
            _familyNextId.Clear();
            foreach (var referenceFamilyType in Enum.GetValues(typeof(ReferenceFamilyLabel)))
            {
                _familyCounts.Add((ReferenceFamilyLabel)referenceFamilyType, 0);
                _familyNextId.Add((ReferenceFamilyLabel)referenceFamilyType, 1);
            }
        }

        /// <inheritdoc />
        public ulong GenerateASimReferenceData(ReferenceFamilyLabel familyLabel, ulong referenceId, IConfiguration configuration, EntityType entityType)
        {
            // Post-increment returns the current id and advances the counter, so with a next id of
            // 3 this reference gets 3 and the next gets 4.
            _familyCounts[familyLabel]++;
            var nextId = _familyNextId[familyLabel]++;
            var asimReferenceLabel = new AimReferenceLabel(familyLabel, nextId);
            // Both maps are kept in step so lookup works in either direction; Add throws if the
            // referenceId or label is already present, leaving the counters already advanced.
            _asimReferences.Add(asimReferenceLabel, referenceId);
            _mirrorAsimReferences.Add(referenceId, asimReferenceLabel);
            return nextId;
        }

        /// <inheritdoc />
        public string GetAsimReferenceIdForLowLevelId(ulong refId)
        {
            if (_mirrorAsimReferences.TryGetValue(refId, out var referenceLabel))
            {
                // Only the per-family number is returned, without the family name, so ids of
                // different families can produce the same string.
                return referenceLabel.AsimId.ToString(CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <inheritdoc />
        public ulong GetMaxId(string persistenceKey, EntityType entityType)
        {
            return MaxRefId;
        }

        /// <inheritdoc />
        public void UpdateASimReferenceData(ReferenceFamilyLabel familyLabel, ulong referenceId, EntityType entityType, IConfiguration configuration, IWrapReferenceManager referenceManager)
        {
            // A known reference is renumbered only when its family changed: the old pair is
            // dropped from both maps and a fresh id is taken from the new family.
            if (_mirrorAsimReferences.TryGetValue(referenceId, out var referenceLabel))
            {
                if (referenceLabel.FamilyLabel != familyLabel)
                {
                    _familyCounts[referenceLabel.FamilyLabel]--;
                    _asimReferences.Remove(referenceLabel);
                    _mirrorAsimReferences.Remove(referenceId);
                    GenerateASimReferenceData(familyLabel, referenceId, configuration, entityType);
                }
            }
            else if (referenceManager.IsExternalManager)
            {
                // for MM owned refs this should never happen
                GenerateASimReferenceData(familyLabel, referenceId, configuration, entityType);
            }
        }
    }
}
