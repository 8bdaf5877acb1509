/*
 * Records a siege on a player city: the result, the loot taken, both armies' survivors and losses,
 * and both sides' boosts. Identity and info exist both as Obsolete* members (tags 2, 6, 7 and 8)
 * and as containers (tags 101 to 104). The getters and AttackerWon make up the ICityBattleReport
 * view. The getters return the Obsolete* value when it is non-null and otherwise read the
 * container. Unknown tags are kept in the extension field.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SiegeBattleReport : IBattleReport, ICityBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // If ObsoleteAttackerInfo is null, AttackerInfo must be set, or the call throws.
            return ObsoleteAttackerInfo ?? AttackerInfo.UserReportInfo;
        }

        public UserReportInfo GetDefenderInfo()
        {
            // The same rule holds here: a null ObsoleteDefenderInfo requires DefenderInfo to be
            // set.
            return ObsoleteDefenderInfo ?? DefenderInfo.UserReportInfo;
        }

        /// <summary>
        /// This is computed from BattleResult on each call and is never written to the wire.
        /// </summary>
        public bool AttackerWon { get { return BattleResult == BattleResult.AttackerWon; } }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public SiegeBattleReport()
        {
            // protobuf-net calls this constructor before reading, so a message without tag 19
            // reads as AttackerWon.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }

        [ProtoMember(1, IsRequired = true)]
        public LootBag StolenLoot { get; set; }

        [ProtoMember(2, IsRequired = false)]
        public UserId ObsoleteAttackerId { get; set; }

        [ProtoMember(101, IsRequired = false)]
        public ReportIdContainer AttackerId { get; set; }
        
        [ProtoMember(6, IsRequired = false)]
        public UserId ObsoleteDefenderId { get; set; }
        
        [ProtoMember(102, IsRequired = false)]
        public ReportIdContainer DefenderId { get; set; }
        
        [ProtoMember(7, IsRequired = false)]
        public UserReportInfo ObsoleteAttackerInfo { get; set; }
        
        [ProtoMember(103, IsRequired = false)]
        public ReportInfoContainer AttackerInfo { get; set; }

        [ProtoMember(8, IsRequired = false)]
        public UserReportInfo ObsoleteDefenderInfo { get; set; }
        [ProtoMember(104, IsRequired = false)]
        public ReportInfoContainer DefenderInfo { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public ArmyState SurvivedAttackerArmy { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ArmyDelta AttackerLosses { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public ArmyState SurvivedDefenderArmy { get; set; }

        [ProtoMember(13, IsRequired = true)]
        public ArmyDelta DefenderLosses { get; set; }
        
        [ProtoMember(22, IsRequired = true)]
        public ExtendedBoostList AttackerBoosts { get; set; }

        [ProtoMember(23, IsRequired = true)]
        public ExtendedBoostList DefenderBoosts { get; set; }
    }
}
