/*
 * The progress of one campaign chapter.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChapterState : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int ChapterId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CampaignItemStatus Status { get; set; }

        /// <summary>
        /// Acts of this chapter already claimed; starts empty, so a chapter with none reads back
        /// with an empty list.
        /// </summary>
        [ProtoMember(3)]
        public List<CampaignActState> ClaimedActs { get; set; } = new List<CampaignActState>();

        /// <summary>
        /// TotalActs and CurrentAct are optional: zero and null are not written, so a receiver sees
        /// 0 and null when the sender leaves them unset.
        /// </summary>
        [ProtoMember(4)]
        public int TotalActs { get; set; }

        [ProtoMember(5)]
        public CampaignActState CurrentAct { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
