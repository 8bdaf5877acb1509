/*
 * All private conversations of the player.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PrivateMailbox : IExtensible
    {
        /// <summary>
        /// One PrivateMailList per conversation, each with its own messages and unread count; it
        /// starts empty, and decoding appends to it.
        /// </summary>
        [ProtoMember(1)]
        public List<PrivateMailList> MailLists { get; set; } = new List<PrivateMailList>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
