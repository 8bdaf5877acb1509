/*
 * The full public profile of an alliance as it is sent over the network. GetCroppedInfo reduces it
 * to the identity fields that AllianceInfoCropped carries for lists and ladders.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceInfo : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string AllianceName { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string AllianceTag { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public AllianceBanner AllianceBanner { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public LanguageKind Language { get; set; }

        /// <summary>
        /// Unsigned, so influence can never be negative.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public ulong TotalAllianceInfluence { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public AllianceAdmissionType AdmissionType { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public string AllianceDescription { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public UserId AllianceChiefId { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public int MembersCount { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public int ActualKingdom { get; set; }

        /// <summary>
        /// Copies AllianceId, name, tag, banner, language and ActualKingdom.
        /// </summary>
        public AllianceInfoCropped GetCroppedInfo()
        {
            // The reference fields go through OurSerializer.DeepClone. Language is assigned
            // directly.
            var result = new AllianceInfoCropped
            {
                AllianceId = OurSerializer.DeepClone(AllianceId),
                AllianceName = OurSerializer.DeepClone(AllianceName),
                AllianceTag = OurSerializer.DeepClone(AllianceTag),
                AllianceBanner = OurSerializer.DeepClone(AllianceBanner),
                Language = Language,
                ActualKingdom = ActualKingdom
            };

            return result;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
