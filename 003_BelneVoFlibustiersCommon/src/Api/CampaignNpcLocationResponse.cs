using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CampaignNpcLocationResponse : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public BoolAck Result { get; set; }

        /// <summary>
        /// Where the quest's NPC stands; null when there is none to show.
        /// </summary>
        [ProtoMember(2)]
        public KingdomLocation Location { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
