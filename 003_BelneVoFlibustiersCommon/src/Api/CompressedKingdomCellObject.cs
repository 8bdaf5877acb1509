/*
 * A compact form of a kingdom map cell object for protobuf-net. It carries the same kinds of data
 * as KingdomCellObjectRpc, but with the city alliance, march alliance and hall conqueror as plain
 * ints, and without the cropped alliance info or the IsNpc flag. Its tags are numbered
 * independently of that class (CityOwnerId is 22 here and 24 there), so bytes written for one must
 * not be read as the other. Optional scalars use the nullable-backing pattern: getters return 0,
 * false or an empty string when unset, ShouldSerialize reports whether a value was assigned, and
 * Reset clears it.
 */
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CompressedKingdomCellObject : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Required, so it is always written, and 0 is sent as a real value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int ObjectType { get; set; }

        [ProtoMember(2)]
        public int ObjectLevel
        {
            // An unset level reads as 0; use ShouldSerializeObjectLevel to tell an explicit 0 from
            // a missing level.
            get { return __pbn__ObjectLevel.GetValueOrDefault(); }
            set { __pbn__ObjectLevel = value; }
        }
        public bool ShouldSerializeObjectLevel() { return __pbn__ObjectLevel != null; }
        /// <summary>
        /// Going back to null rather than 0 removes the field from the next serialized message.
        /// </summary>
        public void ResetObjectLevel() { __pbn__ObjectLevel = null; }
        private int? __pbn__ObjectLevel;

        [ProtoMember(3)]
        public int MonsterKindId
        {
            get { return __pbn__MonsterKindId.GetValueOrDefault(); }
            set { __pbn__MonsterKindId = value; }
        }
        public bool ShouldSerializeMonsterKindId() { return __pbn__MonsterKindId != null; }
        public void ResetMonsterKindId() { __pbn__MonsterKindId = null; }
        private int? __pbn__MonsterKindId;

        /// <summary>
        /// Tag 6 is declared before tag 4. Declaration order does not affect the wire format, but
        /// changing a tag number breaks peers that still use the old one.
        /// </summary>
        [ProtoMember(6)]
        public ulong MonsterHealth
        {
            get { return __pbn__MonsterHealth.GetValueOrDefault(); }
            set { __pbn__MonsterHealth = value; }
        }
        public bool ShouldSerializeMonsterHealth() { return __pbn__MonsterHealth != null; }
        public void ResetMonsterHealth() { __pbn__MonsterHealth = null; }
        private ulong? __pbn__MonsterHealth;

        [ProtoMember(4)]
        public int GeneratorKind
        {
            get { return __pbn__GeneratorKind.GetValueOrDefault(); }
            set { __pbn__GeneratorKind = value; }
        }
        public bool ShouldSerializeGeneratorKind() { return __pbn__GeneratorKind != null; }
        public void ResetGeneratorKind() { __pbn__GeneratorKind = null; }
        private int? __pbn__GeneratorKind;

        [ProtoMember(7)]
        [DefaultValue("")]
        public string CityName
        {
            // Never returns null; an unset name reads as an empty string.
            get { return __pbn__CityName ?? ""; }
            set { __pbn__CityName = value; }
        }
        /// <summary>
        /// A name set to an empty string still counts as set and is written.
        /// </summary>
        public bool ShouldSerializeCityName() { return __pbn__CityName != null; }
        public void ResetCityName() { __pbn__CityName = null; }
        private string __pbn__CityName;

        /// <summary>
        /// An unset value reads as 0, the same as an alliance id of 0, so only
        /// ShouldSerializeCityAllianceId shows whether one was given.
        /// </summary>
        [ProtoMember(8)]
        public int CityAllianceId
        {
            get { return __pbn__CityAllianceId.GetValueOrDefault(); }
            set { __pbn__CityAllianceId = value; }
        }
        public bool ShouldSerializeCityAllianceId() { return __pbn__CityAllianceId != null; }
        public void ResetCityAllianceId() { __pbn__CityAllianceId = null; }
        private int? __pbn__CityAllianceId;

        /// <summary>
        /// Reference members like this one are left null when absent and have no ShouldSerialize or
        /// Reset pair.
        /// </summary>
        [ProtoMember(22)]
        public UserId CityOwnerId { get; set; }

        [ProtoMember(14)]
        public bool ShouldShowCityShield
        {
            get { return __pbn__ShouldShowCityShield.GetValueOrDefault(); }
            set { __pbn__ShouldShowCityShield = value; }
        }
        public bool ShouldSerializeShouldShowCityShield() { return __pbn__ShouldShowCityShield != null; }
        public void ResetShouldShowCityShield() { __pbn__ShouldShowCityShield = null; }
        private bool? __pbn__ShouldShowCityShield;

        [ProtoMember(9)]
        public MarchId MarchId { get; set; }

        /// <summary>
        /// Uses tag 13 here, while KingdomCellObjectRpc puts its march alliance under tag 12.
        /// </summary>
        [ProtoMember(13)]
        public int MarchAllianceId
        {
            get { return __pbn__MarchAllianceId.GetValueOrDefault(); }
            set { __pbn__MarchAllianceId = value; }
        }
        public bool ShouldSerializeMarchAllianceId() { return __pbn__MarchAllianceId != null; }
        public void ResetMarchAllianceId() { __pbn__MarchAllianceId = null; }
        private int? __pbn__MarchAllianceId;

        [ProtoMember(15)]
        public LastAttackData LastAttackData { get; set; }

        [ProtoMember(16)]
        public AllianceHallId AllianceHallId { get; set; }

        /// <summary>
        /// Holds the conqueror alliance as an int under tag 17, while tag 16 here holds
        /// AllianceHallId.
        /// </summary>
        [ProtoMember(17)]
        public int AllianceHallConqueror
        {
            get { return __pbn__AllianceHallConqueror.GetValueOrDefault(); }
            set { __pbn__AllianceHallConqueror = value; }
        }
        public bool ShouldSerializeAllianceHallConqueror() { return __pbn__AllianceHallConqueror != null; }
        public void ResetAllianceHallConqueror() { __pbn__AllianceHallConqueror = null; }
        private int? __pbn__AllianceHallConqueror;

        [ProtoMember(18)]
        public int AllianceHallBonusKind
        {
            get { return __pbn__AllianceHallBonusKind.GetValueOrDefault(); }
            set { __pbn__AllianceHallBonusKind = value; }
        }
        public bool ShouldSerializeAllianceHallBonusKind() { return __pbn__AllianceHallBonusKind != null; }
        public void ResetAllianceHallBonusKind() { __pbn__AllianceHallBonusKind = null; }
        private int? __pbn__AllianceHallBonusKind;

        [ProtoMember(19)]
        public bool IsMyNpc
        {
            get { return __pbn__IsMyNpc.GetValueOrDefault(); }
            set { __pbn__IsMyNpc = value; }
        }
        public bool ShouldSerializeIsMyNpc() { return __pbn__IsMyNpc != null; }
        public void ResetIsMyNpc() { __pbn__IsMyNpc = null; }
        private bool? __pbn__IsMyNpc;

        [ProtoMember(20)]
        public CompressedRuinsData RuinsData { get; set; }

        [ProtoMember(21)]
        public CompressedSatelliteData SatelliteData { get; set; }

        [ProtoMember(23)]
        public CvCCityData CvCCityData { get; set; }

        /// <summary>
        /// A single object with nothing set, shared by all callers; setting a property on it
        /// changes it for every user.
        /// </summary>
        public static readonly CompressedKingdomCellObject EmptyInstance = new CompressedKingdomCellObject();
    }
}
