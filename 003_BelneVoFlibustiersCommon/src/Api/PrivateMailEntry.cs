/*
 * One private message.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PrivateMailEntry : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId SenderUserId { get; set; }

        /// <summary>
        /// Required, so an empty text is still written as a field rather than left out.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public string Text { get; set; }

        /// <summary>
        /// A raw long, not a DateTime; it is required, so 0 is still written.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public long TimeUtcTicks { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
