/*
 * Posts a chat message in a language channel.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatMessageRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string Text { get; set; }

        /// <summary>
        /// Optional: a null language is not written and reads back null, while the required Text is
        /// sent even when empty.
        /// </summary>
        [ProtoMember(2)]
        public string Language { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
