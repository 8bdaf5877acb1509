/*
 * A user's chat status changed.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatStatusChangedInfo : IExtensible
    {
        /// <summary>
        /// Both members are optional, so either may be null on arrival.
        /// </summary>
        [ProtoMember(1)]
        public UserWithName User { get; set; }

        /// <summary>
        /// The nested ChatStatus can carry its own User besides the one above.
        /// </summary>
        [ProtoMember(2)]
        public ChatStatus Status { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
