/*
 * Defines two views of a player for rankings and lists. The cropped view holds profile, alliance
 * and location data, and several of its fields are optional. Each optional field has a nullable
 * backing field, a ShouldSerialize method and a Reset method, so protobuf-net writes it only when
 * it was set. GetUserShortInfo projects a subset into the short view. Both views fill a ladder
 * participant's UserShortInfo through a ref parameter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserInfoCropped : ILadderParticipantInfo, IExtensible
    {
        private IExtension __pbn__extensionData;
        private string __pbn__SocialId;
        private long? __pbn__LastLoginTimeUtcTicks;
        private AllianceMemberRank? __pbn__Rank;
        private bool? __pbn__IsActive;
        private bool? __pbn__IsOnline;
        private long? __pbn__MemberSince;

        /// <summary>
        /// The repeated fields start as an empty array and an empty list, so they are never null
        /// after construction, even when nothing was sent for them.
        /// </summary>
        public UserInfoCropped()
        {
            AllianceMemberRoles = new int[0];
            SocialIds = new List<string>();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoMember(3)]
        public AllianceInfoCropped AllianceInfo { get; set; }

        [ProtoMember(4)]
        [DefaultValue(AllianceMemberRank.Chief)]
        public AllianceMemberRank Rank
        {
            // An unset rank reads as Chief. This agrees with the DefaultValue attribute, but
            // ShouldSerializeRank still lets Rank be told apart from an explicit Chief.
            get => __pbn__Rank ?? AllianceMemberRank.Chief;
            set => __pbn__Rank = value;
        }

        public bool ShouldSerializeRank() => __pbn__Rank.HasValue;

        public void ResetRank() => __pbn__Rank = null;

        [ProtoMember(5, IsRequired = true)]
        public long Influence { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int CitadelLevel { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public UserAvatarInfo UserAvatarInfo { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public KingdomLocation UserLocation { get; set; }

        [ProtoMember(9)]
        [DefaultValue("")]
        public string SocialId
        {
            // An unset SocialId reads as an empty string, while ShouldSerializeSocialId reports
            // whether a value was actually set.
            get => __pbn__SocialId ?? "";
            set => __pbn__SocialId = value;
        }

        public bool ShouldSerializeSocialId() => __pbn__SocialId != null;

        public void ResetSocialId() => __pbn__SocialId = null;

        [ProtoMember(10, IsRequired = true)]
        public bool IsShielded { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public string CityName { get; set; }

        [ProtoMember(12)]
        public long LastLoginTimeUtcTicks
        {
            get => __pbn__LastLoginTimeUtcTicks.GetValueOrDefault();
            set => __pbn__LastLoginTimeUtcTicks = value;
        }

        public bool ShouldSerializeLastLoginTimeUtcTicks() => __pbn__LastLoginTimeUtcTicks.HasValue;

        public void ResetLastLoginTimeUtcTicks() => __pbn__LastLoginTimeUtcTicks = null;

        [ProtoMember(13, IsRequired = true)]
        public int NativeKingdomId { get; set; }

        [ProtoMember(14)]
        public int[] AllianceMemberRoles { get; set; }

        [ProtoMember(15)]
        public List<string> SocialIds { get; set; }

        [ProtoMember(16)]
        public bool IsActive
        {
            get => __pbn__IsActive.GetValueOrDefault();
            set => __pbn__IsActive = value;
        }

        public bool ShouldSerializeIsActive() => __pbn__IsActive.HasValue;

        public void ResetIsActive() => __pbn__IsActive = null;

        [ProtoMember(17)]
        public bool IsOnline
        {
            get => __pbn__IsOnline.GetValueOrDefault();
            set => __pbn__IsOnline = value;
        }

        public bool ShouldSerializeIsOnline() => __pbn__IsOnline.HasValue;

        public void ResetIsOnline() => __pbn__IsOnline = null;

        [ProtoMember(18)]
        public long MemberSince
        {
            get => __pbn__MemberSince.GetValueOrDefault();
            set => __pbn__MemberSince = value;
        }

        public bool ShouldSerializeMemberSince() => __pbn__MemberSince.HasValue;

        public void ResetMemberSince() => __pbn__MemberSince = null;

        [ProtoMember(19, IsRequired = true)]
        public int CurrentKingdomId { get; set; }

        /// <summary>
        /// AllianceTag comes out null when the player has no alliance. The UserId and avatar
        /// references are shared with this object, not cloned.
        /// </summary>
        public UserShortInfo GetUserShortInfo() => new UserShortInfo
        {
            AllianceTag = AllianceInfo?.AllianceTag,
            SocialId = SocialId,
            UserAvatarInfo = UserAvatarInfo,
            UserId = UserId,
            UserName = UserName,
            NativeKingdomId = NativeKingdomId,
            CurrentKingdomId = CurrentKingdomId
        };

        /// <summary>
        /// Fills in a fresh short view built by GetUserShortInfo, so each call allocates a new one.
        /// </summary>
        public void FillParticipantInfo(ref LadderParticipantInfo participantInfo) => participantInfo.UserShortInfo = GetUserShortInfo();
    }

    [ProtoContract]
    public class UserShortInfo : ILadderParticipantInfo, IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserAvatarInfo UserAvatarInfo { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public string AllianceTag { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string SocialId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int NativeKingdomId { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public int CurrentKingdomId { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Assigns this same instance, so later changes to it show up through the participant info
        /// as well.
        /// </summary>
        public void FillParticipantInfo(ref LadderParticipantInfo participantInfo) => participantInfo.UserShortInfo = this;
    }
}
