/*
 * A private message arrived.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PrivateMailNotification : IExtensible
    {
        /// <summary>
        /// Carries both ends of the message, unlike PrivateMailRequest, which has no sender field.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserId FromUserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserId ToUserId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Text { get; set; }

        /// <summary>
        /// The same kind of raw long time as PrivateMailEntry.TimeUtcTicks, required so that 0 is
        /// still written.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public long TimeUtcTicks { get; set; }

        /// <summary>
        /// Optional, so a receiver may get only FromUserId and no name.
        /// </summary>
        [ProtoMember(5)]
        public string FromUserName { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
