/*
 * The progress of one act of a campaign chapter.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// protobuf-net maps each member by its ProtoMember number, so a number must stay the same once
    /// messages are exchanged, and no two members may share one.
    /// </summary>
    [ProtoContract]
    public class CampaignActState : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string ChapterId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CampaignActId ActId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public CampaignItemStatus Status { get; set; }

        /// <summary>
        /// Optional numbers are left off the wire while zero, so an unset count and an actual 0
        /// read back alike.
        /// </summary>
        [ProtoMember(4)]
        public long CurrentPoints { get; set; }

        [ProtoMember(5)]
        public long Goal { get; set; }

        /// <summary>
        /// Starts as an empty list, so an act with no active quests reads back empty rather than
        /// null.
        /// </summary>
        [ProtoMember(6)]
        public List<CampaignQuestState> ActiveQuests { get; set; } = new List<CampaignQuestState>();

        [ProtoMember(7)]
        public LootBag LootBag { get; set; }

        [ProtoMember(8)]
        public CampaignActDescriptor Descriptor { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
