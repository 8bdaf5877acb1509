/*
 * Another user's profile: info, hero level, time online and statistics.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserStats : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public uint HeroLevel { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong SecondsOnline { get; set; }

        [ProtoMember(4)]
        public UserProfileStatistics Statistic { get; set; }

        [ProtoMember(5)]
        public ulong TotalXp { get; set; }

        [ProtoMember(6)]
        public HeroNameInfo NameInfo { get; set; }

        [ProtoMember(7)]
        public HeroSkinInfo SkinInfo { get; set; }

        /// <summary>
        /// The items the user's hero wears, shown on the hero doll of another user.
        /// </summary>
        [ProtoMember(8)]
        public EquipmentItems EquippedGear { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
