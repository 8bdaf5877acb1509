/*
 * Names a chat message to report to a moderator or to support.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatMessageInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long TimeUtcTicks { get; set; }

        [ProtoMember(3)]
        public string Text { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
