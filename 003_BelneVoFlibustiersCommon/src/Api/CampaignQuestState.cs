/*
 * The progress of one campaign quest.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CampaignQuestState : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public CampaignQuestId QuestId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CampaignItemStatus Status { get; set; }

        [ProtoMember(3)]
        public CampaignQuestDescriptor Descriptor { get; set; }

        /// <summary>
        /// Progress and goal are unsigned, so negative values cannot be carried, and both are left
        /// off the wire while zero.
        /// </summary>
        [ProtoMember(4)]
        public ulong CurrentPoints { get; set; }

        [ProtoMember(5)]
        public ulong Goal { get; set; }

        /// <summary>
        /// Keeps fields read from the wire that match no member here, so they are written back out
        /// when the object is serialized again.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
