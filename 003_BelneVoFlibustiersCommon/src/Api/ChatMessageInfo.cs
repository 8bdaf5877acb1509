/*
 * Names a chat message to report to a moderator or to support.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatMessageInfo : IExtensible
    {
        /// <summary>
        /// The reported message travels whole, with its author, text and time, not as a bare id.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ChatMessageEntry Message { get; set; }

        [ProtoMember(2)]
        public ModeratorChat Info { get; set; }

        /// <summary>
        /// A long, whereas ChatMessageEntry names its author with a UserId; left off the wire while
        /// 0, as the optional Comment is while null.
        /// </summary>
        [ProtoMember(3)]
        public long FromUser { get; set; }

        [ProtoMember(4)]
        public string Comment { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
