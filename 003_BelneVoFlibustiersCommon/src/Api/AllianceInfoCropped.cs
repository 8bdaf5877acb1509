/*
 * A short form of an alliance's identity, used in ladders and lists. Equality and the hash use
 * only AllianceId, so two records with different names or banners but the same id count as equal.
 * As an ILadderParticipantInfo, it puts itself into a ladder participant record.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceInfoCropped : ILadderParticipantInfo, IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Tag 4, although it is declared first. Name, tag and banner take tags 1 to 3, and
        /// ActualKingdom reuses tag 11 as in AllianceInfo.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(1, IsRequired = true)]
        public string AllianceName { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string AllianceTag { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public AllianceBanner AllianceBanner { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public LanguageKind Language { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public int ActualKingdom { get; set; }

        protected bool Equals(AllianceInfoCropped other)
        {
            // Uses the static object.Equals, so two null ids are equal, and otherwise
            // AllianceId.Equals decides.
            return Equals(AllianceId, other.AllianceId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AllianceInfoCropped)obj);
        }

        public override int GetHashCode()
        {
            // Gives 0 for a null id, which keeps the hash consistent with Equals.
            return AllianceId == null ? 0 : AllianceId.GetHashCode();
        }

        public void FillParticipantInfo(ref LadderParticipantInfo participantInfo)
        {
            // Stores this same instance, not a copy. Later changes to this object can be seen
            // through participantInfo.
            participantInfo.AllianceShortInfo = this;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
