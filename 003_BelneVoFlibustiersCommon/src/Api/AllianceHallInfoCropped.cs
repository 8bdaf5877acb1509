/*
 * Summarizes an alliance hall: its id, bonus kind, current tax, the alliance that captured it, a
 * cropped alliance record and its kingdom location.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHallInfoCropped : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceHallId HallId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int AllianceHallBonusKind { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int CurrentTax { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public AllianceId CapturedBy { get; set; }

        /// <summary>
        /// Declared fifth but tagged 3. Only tag numbers matter on the wire, so keep them stable
        /// when reordering members.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public AllianceInfoCropped AllianceInfoCropped { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public KingdomLocation Location { get; set; }
    }
}
