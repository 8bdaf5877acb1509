/*
 * One chat message as the chat lists hold it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChatMessageEntry : IExtensible
    {
        /// <summary>
        /// UserId, UserName, Text and TimeUtcTicks are required and written even at their default
        /// values; the later members are optional and left out while default.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Text { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long TimeUtcTicks { get; set; }

        [ProtoMember(5)]
        public string Language { get; set; }

        [ProtoMember(6)]
        public uint VipLevel { get; set; }

        [ProtoMember(7)]
        public AllianceMemberRank MemberRank { get; set; }

        [ProtoMember(8)]
        public UserAvatarInfo AvatarInfo { get; set; }

        /// <summary>
        /// Starts as an empty list, so an entry without social ids reads back empty, not null.
        /// </summary>
        [ProtoMember(9)]
        public List<string> SocialIds { get; set; } = new List<string>();

        /// <summary>
        /// A value of 0 is not written, so a receiver cannot tell an unset kingdom from kingdom 0.
        /// </summary>
        [ProtoMember(10)]
        public int CurrentKingdomId { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
