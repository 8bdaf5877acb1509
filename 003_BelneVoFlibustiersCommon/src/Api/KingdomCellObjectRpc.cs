/*
 * Describes what occupies one kingdom map cell as a protobuf-net message: a required ObjectType
 * plus optional members for monsters, generators, cities, marches, alliance halls, NPCs, ruins,
 * satellites and CvC cities. Each optional scalar keeps a nullable backing field. Its getter
 * returns 0, false or an empty string when unset, its ShouldSerialize method lets protobuf-net
 * write it only once something was assigned, and its Reset method returns it to unset.
 * Reference-typed members are simply null when absent. Fields read from the wire that have no
 * member here are kept in the extension data, so they survive a round trip.
 */
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomCellObjectRpc : IEssentialKingdomCellObject, IExtensible
    {
        /// <summary>
        /// Holds wire fields this class has no member for; protobuf-net creates it on demand
        /// through GetExtensionObject.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Required, so protobuf-net writes it even when it is 0, unlike the optional scalars
        /// below.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int ObjectType { get; set; }

        [ProtoMember(2)]
        public int ObjectLevel
        {
            // GetValueOrDefault turns an unset level into 0, so a reader cannot tell an explicit 0
            // from an absent level without ShouldSerializeObjectLevel.
            get { return __pbn__ObjectLevel.GetValueOrDefault(); }
            set { __pbn__ObjectLevel = value; }
        }
        public bool ShouldSerializeObjectLevel() { return __pbn__ObjectLevel != null; }
        /// <summary>
        /// Clearing to null rather than to 0 stops the field from being written at all.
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

        [ProtoMember(4)]
        public int GeneratorKind
        {
            get { return __pbn__GeneratorKind.GetValueOrDefault(); }
            set { __pbn__GeneratorKind = value; }
        }
        public bool ShouldSerializeGeneratorKind() { return __pbn__GeneratorKind != null; }
        public void ResetGeneratorKind() { __pbn__GeneratorKind = null; }
        private int? __pbn__GeneratorKind;

        [ProtoMember(6)]
        public ulong MonsterHealth
        {
            get { return __pbn__MonsterHealth.GetValueOrDefault(); }
            set { __pbn__MonsterHealth = value; }
        }
        public bool ShouldSerializeMonsterHealth() { return __pbn__MonsterHealth != null; }
        public void ResetMonsterHealth() { __pbn__MonsterHealth = null; }
        private ulong? __pbn__MonsterHealth;

        [ProtoMember(7)]
        [DefaultValue("")]
        public string CityName
        {
            // An unset name reads as an empty string, never null, in line with the DefaultValue
            // attribute.
            get { return __pbn__CityName ?? ""; }
            set { __pbn__CityName = value; }
        }
        /// <summary>
        /// Checks the backing field, so a name explicitly set to an empty string is still written
        /// while an unset one is not.
        /// </summary>
        public bool ShouldSerializeCityName() { return __pbn__CityName != null; }
        public void ResetCityName() { __pbn__CityName = null; }
        private string __pbn__CityName;

        [ProtoMember(14)]
        public bool ShouldShowCityShield
        {
            get { return __pbn__ShouldShowCityShield.GetValueOrDefault(); }
            set { __pbn__ShouldShowCityShield = value; }
        }
        public bool ShouldSerializeShouldShowCityShield() { return __pbn__ShouldShowCityShield != null; }
        public void ResetShouldShowCityShield() { __pbn__ShouldShowCityShield = null; }
        private bool? __pbn__ShouldShowCityShield;


        /// <summary>
        /// Declaration order does not matter to the wire format, but each tag number is part of the
        /// contract; changing one makes peers on the old numbering misread the field.
        /// </summary>
        [ProtoMember(24)]
        public UserId CityOwnerId { get; set; }

        [ProtoMember(15)]
        public LastAttackData LastAttackData { get; set; }

        /// <summary>
        /// Typed as an AllianceId object here. CompressedKingdomCellObject carries the city
        /// alliance, the march alliance and the hall conqueror as plain ints under other tags, so
        /// the two classes are not interchangeable on the wire.
        /// </summary>
        [ProtoMember(8)]
        public AllianceId CityAllianceId { get; set; }

        [ProtoMember(9)]
        public MarchId MarchId { get; set; }

        [ProtoMember(12)]
        public AllianceId MarchAllianceId { get; set; }

        [ProtoMember(16)]
        public AllianceId AllianceHallConqueror { get; set; }

        [ProtoMember(17)]
        public AllianceInfoCropped ContextAllianceInfoCropped { get; set; }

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
        public AllianceHallId AllianceHallId { get; set; }

        [ProtoMember(21)]
        public bool IsMyNpc
        {
            get { return __pbn__IsMyNpc.GetValueOrDefault(); }
            set { __pbn__IsMyNpc = value; }
        }
        public bool ShouldSerializeIsMyNpc() { return __pbn__IsMyNpc != null; }
        public void ResetIsMyNpc() { __pbn__IsMyNpc = null; }
        private bool? __pbn__IsMyNpc;

        [ProtoMember(22)]
        public CompressedSatelliteData SatelliteData { get; set; }

        [ProtoMember(23)]
        public CompressedRuinsData RuinsData { get; set; }

        [ProtoMember(26)]
        public CvCCityData CvCCityData { get; set; }

        /// <summary>
        /// Kept separate from IsMyNpc under its own tag; like it, it reads false when unset.
        /// </summary>
        [ProtoMember(25)]
        public bool IsNpc
        {
            get { return __pbn__IsNpc.GetValueOrDefault(); }
            set { __pbn__IsNpc = value; }
        }
        public bool ShouldSerializeIsNpc() { return __pbn__IsNpc != null; }
        public void ResetIsNpc() { __pbn__IsNpc = null; }
        private bool? __pbn__IsNpc;
    }
}
