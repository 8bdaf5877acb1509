/*
 * One report of a chat message.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class Blame : IExtensible
    {
        /// <summary>
        /// Only the reported user is required; the message text and time are optional and read as
        /// null and 0 when absent.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2)]
        public string MessageText { get; set; }

        [ProtoMember(3)]
        public long MessageTime { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
