/*
 * Holds the result of an armed attack on a ruin: the loot taken, both armies' survivors and
 * losses, the attacker's boosts, and the ruin's location, level and name. The ruin has no player
 * info, so GetDefenderInfo always returns null. GetAttackerInfo goes through the AttackerInfo
 * container, which must be set. The extension field preserves unknown tags across a read and
 * write.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class RuinSiegeBattleReport : IBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // AttackerInfo is optional on the wire, so a report read without tag 103 throws here.
            return AttackerInfo.UserReportInfo;
        }

        public UserReportInfo GetDefenderInfo()
        {
            return null;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public RuinSiegeBattleReport()
        {
            // A message read without tag 19 keeps this value.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }
        
        [ProtoMember(1, IsRequired = true)]
        public LootBag StolenLoot { get; set; }
        
        [ProtoMember(101, IsRequired = false)]
        public ReportIdContainer AttackerId { get; set; }
        
        [ProtoMember(103, IsRequired = false)]
        public ReportInfoContainer AttackerInfo { get; set; }
        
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
        public KingdomLocation RuinLocation { get; set; }

        [ProtoMember(24, IsRequired = true)]
        public int RuinLevel { get; set; }

        /// <summary>
        /// RuinName uses tag 25 here, while the espionage report uses 27; tags are scoped to each
        /// message type.
        /// </summary>
        [ProtoMember(25, IsRequired = true)]
        public string RuinName { get; set; }
    }
}
