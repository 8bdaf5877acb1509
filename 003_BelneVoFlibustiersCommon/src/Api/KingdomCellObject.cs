/*
 * What occupies one kingdom map cell as the world keeps it. ToRpcCell and KingdomObjectCompressor
 * turn it into the shapes sent to clients.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Plain class with no protobuf attributes, so it is not itself serialized; every property is a
    /// settable auto-property with no checks or defaults beyond the language's.
    /// </summary>
    public class KingdomCellObject : IEssentialKingdomCellObject
    {
        /// <summary>
        /// An int rather than an enum; KingdomObjectTypes gives the kind values as ints to compare
        /// against.
        /// </summary>
        public int ObjectType { get; set; }
        public int ObjectLevel { get; set; }
        public int MonsterKindId { get; set; }
        /// <summary>
        /// Also carries GenericStructureKind values for multi-cell structures, with 0 on the
        /// surrounding cells.
        /// </summary>
        public int GeneratorKind { get; set; }
        public ulong MonsterHealth { get; set; }
        public string CityName { get; set; }
        public bool ShouldShowCityShield { get; set; }
        public LastAttackData LastAttackData { get; set; }
        public AllianceId CityAllianceId { get; set; }
        public MarchId MarchId { get; set; }
        public AllianceId MarchAllianceId { get; set; }
        public AllianceHallId AllianceHallId { get; set; }
        public AllianceId AllianceHallConqueror { get; set; }
        public int AllianceHallBonusKind { get; set; }
        public AllianceInfoCropped ContextAllianceInfoCropped { get; set; }
        public UserId NpcOwnerUser { get; set; }
        public PassiveRuinsData RuinsData { get; set; }
        public SatelliteData SatelliteData { get; set; }
    }
}
