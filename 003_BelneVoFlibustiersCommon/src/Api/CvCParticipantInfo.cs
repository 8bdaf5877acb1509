/*
 * An alliance in a clan-wars pair and its points.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCParticipantInfo : IExtensible
    {
        /// <summary>
        /// Only Id is required; the cropped alliance details and the points may be absent.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public AllianceId Id { get; set; }

        [ProtoMember(2)]
        public AllianceInfoCropped Alliance { get; set; }

        /// <summary>
        /// Per-category points; may be null.
        /// </summary>
        [ProtoMember(3)]
        public CvCPointsList CategoriesPoints { get; set; }

        /// <summary>
        /// An unsigned total, with TournamentScore a signed int beside it; both are left off the
        /// wire while 0.
        /// </summary>
        [ProtoMember(4)]
        public ulong TotalPoints { get; set; }

        [ProtoMember(5)]
        public int TournamentScore { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
