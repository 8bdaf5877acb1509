/*
 * The current state of the player's alliance clan-wars pair.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCPairState : IExtensible
    {
        /// <summary>
        /// Same element type and field number as CvCOpponentsPair.Pair, without the prizes; starts
        /// empty, so a missing pair reads back as an empty list.
        /// </summary>
        [ProtoMember(1)]
        public List<CvCParticipantInfo> Pair { get; set; } = new List<CvCParticipantInfo>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
