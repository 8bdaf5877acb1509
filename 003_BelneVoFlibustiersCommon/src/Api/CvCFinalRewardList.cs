/*
 * The clan-wars final rewards table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCFinalRewardList : IExtensible
    {
        /// <summary>
        /// Entries are CvCFinalReward messages, which define no members, so each entry's content
        /// survives only in its extension data; starts empty.
        /// </summary>
        [ProtoMember(1)]
        public List<CvCFinalReward> RewardList { get; set; } = new List<CvCFinalReward>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
