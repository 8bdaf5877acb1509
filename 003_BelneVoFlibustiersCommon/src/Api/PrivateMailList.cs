/*
 * The private messages between the player and one other user.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PrivateMailList : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId SecondUserId { get; set; }

        /// <summary>
        /// May be empty, as in PrivateMailboxWithHeaders, which sends these lists without their
        /// messages.
        /// </summary>
        [ProtoMember(2)]
        public List<PrivateMailEntry> Messages { get; set; } = new List<PrivateMailEntry>();

        /// <summary>
        /// An unsigned count, so it cannot be negative; it is sent on its own and not derived from
        /// Messages here.
        /// </summary>
        [ProtoMember(3)]
        public uint UnreadMessages { get; set; }

        /// <summary>
        /// Starts empty so that callers never see null.
        /// </summary>
        [ProtoMember(4)]
        public List<UserWithName> Users { get; set; } = new List<UserWithName>();

        /// <summary>
        /// Optional, and null when the sender leaves it out.
        /// </summary>
        [ProtoMember(5)]
        public string SecondUserName { get; set; }

        [ProtoMember(6)]
        public UserAvatarInfo UserAvatarInfo { get; set; }

        [ProtoMember(7)]
        public string SocialId { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
