using System.IO;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// An ASIM reference label: a reference family and the number within it. Two labels are
    /// equal when both are.
    /// </summary>
    public class AimReferenceLabel
    {
        public AimReferenceLabel(ReferenceFamilyLabel familyLabel, ulong asimId)
        {
            FamilyLabel = familyLabel;
            AsimId = asimId;
        }

        public ReferenceFamilyLabel FamilyLabel { get; private set; }

        public ulong AsimId { get; private set; }

        /// <summary>
        /// Writes the family and the number.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            writer.Write((int)FamilyLabel);
            writer.Write(AsimId);
        }

        /// <summary>
        /// Reads a label that <see cref="Save"/> wrote.
        /// </summary>
        public static AimReferenceLabel Load(BinaryReader reader)
        {
            var familyLabel = (ReferenceFamilyLabel)reader.ReadInt32();
            return new AimReferenceLabel(familyLabel, reader.ReadUInt64());
        }

        public override bool Equals(object obj)
        {
            return obj is AimReferenceLabel other && other.FamilyLabel == FamilyLabel && other.AsimId == AsimId;
        }

        public override int GetHashCode()
        {
            return ((int)FamilyLabel * 397) ^ AsimId.GetHashCode();
        }
    }
}
