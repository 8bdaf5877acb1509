/*
 * Which chat a moderator looks at.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ModeratorChat : IExtensible
    {
        /// <summary>
        /// Required, so the chat kind is written even when it is the enum's zero value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ChatKind Chat { get; set; }

        /// <summary>
        /// Optional, and it stays null after decoding when the sender leaves it out.
        /// </summary>
        [ProtoMember(2)]
        public Culture Culture { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
