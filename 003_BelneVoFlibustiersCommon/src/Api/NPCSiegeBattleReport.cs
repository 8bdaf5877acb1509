/*
 * Records a siege against a non-player target. It holds the result, the loot taken, both armies'
 * survivors and losses, the attacker's boosts, and the target's type, location and level. The
 * report has only an attacker side. GetDefenderInfo always returns null, while GetAttackerInfo
 * reads through the AttackerInfo container. Unknown fields are kept through the extension field.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NPCSiegeBattleReport : IBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // This throws if AttackerInfo (optional tag 103) was never set.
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

        public NPCSiegeBattleReport()
        {
            // A message read without tag 19 therefore reports AttackerWon.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }

        /// <summary>
        /// The type is kept as a raw int; the wire format does not check its range.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int NPCType { get; set;}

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
        public KingdomLocation NPCLocation { get; set; } 

        [ProtoMember(24, IsRequired = true)]
        public int NPCLevel { get; set; }
    }
}
