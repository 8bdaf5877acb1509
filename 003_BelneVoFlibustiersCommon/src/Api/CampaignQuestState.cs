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

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
