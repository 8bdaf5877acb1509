/*
 * A page of chat messages.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatMessageList : IExtensible
    {
        /// <summary>
        /// protobuf-net keeps the list order on the wire; starts empty, so a page with no messages
        /// reads back as an empty list.
        /// </summary>
        [ProtoMember(1)]
        public List<ChatMessageEntry> Messages { get; set; } = new List<ChatMessageEntry>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
