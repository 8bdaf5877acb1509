/*
 * Two alliances matched in a clan-wars stage and the prizes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCOpponentsPair : IExtensible
    {
        /// <summary>
        /// A list rather than two fields, so nothing here holds it to exactly two participants;
        /// starts empty.
        /// </summary>
        [ProtoMember(1)]
        public List<CvCParticipantInfo> Pair { get; set; } = new List<CvCParticipantInfo>();

        /// <summary>
        /// Optional; CvCTournamentGrid also has a stage-wide Prizes beside each pair's own.
        /// </summary>
        [ProtoMember(2)]
        public CvCPrizes Prizes { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
