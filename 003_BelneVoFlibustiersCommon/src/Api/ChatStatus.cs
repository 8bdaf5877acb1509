/*
 * The player's chat role and, while banned, when the ban ends.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatStatus : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public ChatRoleKind Role { get; set; }

        /// <summary>
        /// Read alongside Role; a value of 0 is not written and reads back as 0.
        /// </summary>
        [ProtoMember(2)]
        public long UnbanTime { get; set; }

        /// <summary>
        /// ChatStatusChangedInfo carries a User beside its nested ChatStatus, so one notification
        /// can hold the user twice.
        /// </summary>
        [ProtoMember(3)]
        public UserWithName User { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
