/*
 * Declares how ASIM reference numbers are kept per family: containers to set up, clear and reset,
 * generation and update of numbers for a reference in a configuration, and persistence through a
 * caller's binary writer and reader.
 */
using System.IO;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// Keeps the ASIM numbering of references, per reference family.
    /// </summary>
    public interface IAsimReferenceDataManager
    {
        ulong MaxRefId { get; }
        void InitializeFamilyContainers();
        /// <summary>
        /// Takes a writer, not a path, so the caller owns the stream and decides where in it the
        /// data lands.
        /// </summary>
        void SaveToFile(BinaryWriter writer);
        string CreateJournalString(string journalString, ulong refId, EntityType entityType, IConfiguration configuration);
        void WriteAsimReferenceDataToFile(BinaryWriter writer);
        void LoadFromFile(BinaryReader reader);
        /// <summary>
        /// The reference id comes back through the out parameter, not a return value.
        /// </summary>
        void GetReference(AimReferenceLabel asimReferenceLabel, IConfiguration configuration, out ulong referenceId);
        void RemoveConfigurationDataPerModel(string persistenceKey);
        void ClearFamilyContainers();
        void ResetFamilyCounters();
        ulong GenerateASimReferenceData(ReferenceFamilyLabel familyLabel, ulong referenceId, IConfiguration configuration, EntityType entityType);
        string GetAsimReferenceIdForLowLevelId(ulong refId);
        ulong GetMaxId(string persistenceKey, EntityType entityType);
        void UpdateASimReferenceData(ReferenceFamilyLabel familyLabel, ulong referenceId, EntityType entityType, IConfiguration configuration, IWrapReferenceManager referenceManager);
    }
}
