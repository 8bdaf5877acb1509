/*
 * Describes a spy mission against a non-player target. It holds the result, the loot taken, both
 * sides' spies after the fight and their losses, the attacker's boosts, and the target's type,
 * location and level. Only the attacker has an identity, so GetDefenderInfo always returns null
 * and IBattleReport callers must handle a missing defender. DefenderResources and DefenderArmy are
 * optional (tags 25 and 26) and may be null after a read.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NPCEspionageBattleReport : IBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // AttackerInfo is optional on the wire, but this getter dereferences it, so it must be
            // set before the call.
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

        public NPCEspionageBattleReport()
        {
            // This default survives a read when tag 19 is absent, because protobuf-net constructs
            // the object before it fills in the fields.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }

        /// <summary>
        /// NPCType is a plain int on the wire, so any value that fits an int is accepted when read.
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
        public ArmyState SurvivedAttackerSpies { get; set; }
        
        [ProtoMember(11, IsRequired = true)]
        public ArmyDelta AttackerLosses { get; set; }
        
        [ProtoMember(12, IsRequired = true)]
        public ArmyState SurvivedDefenderSpies { get; set; }
        
        [ProtoMember(13, IsRequired = true)]
        public ArmyDelta DefenderLosses { get; set; }
        
        [ProtoMember(22, IsRequired = true)]
        public ExtendedBoostList AttackerBoosts { get; set; }
        
        [ProtoMember(25, IsRequired = false)]
        public LootBag DefenderResources { get; set; }

        [ProtoMember(26, IsRequired = false)]
        public ArmyState DefenderArmy { get; set; }

        [ProtoMember(23, IsRequired = true)]
        public KingdomLocation NPCLocation { get; set; } 

        [ProtoMember(24, IsRequired = true)]
        public int NPCLevel { get; set; }
    }
}
