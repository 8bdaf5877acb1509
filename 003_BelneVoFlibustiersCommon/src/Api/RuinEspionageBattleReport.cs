/*
 * Reports a spy mission against a ruin at a given location, with its level and name. Beside the
 * spy survivors and losses and the attacker's boosts, it can carry optional snapshots of the
 * defender's resources and army (tags 25 and 26). There is no defender identity: GetDefenderInfo
 * always returns null, and GetAttackerInfo requires the AttackerInfo container.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class RuinEspionageBattleReport : IBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // This throws NullReferenceException when AttackerInfo is absent.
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

        public RuinEspionageBattleReport()
        {
            // The constructor runs before deserialization, so a missing tag 19 is read as
            // AttackerWon.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }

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
        
        /// <summary>
        /// This member is optional and stays null when the message lacks tag 25.
        /// </summary>
        [ProtoMember(25, IsRequired = false)]
        public LootBag DefenderResources { get; set; }

        [ProtoMember(26, IsRequired = false)]
        public ArmyState DefenderArmy { get; set; }

        [ProtoMember(23, IsRequired = true)]
        public KingdomLocation RuinLocation { get; set; }

        [ProtoMember(24, IsRequired = true)]
        public int RuinLevel { get; set; }

        /// <summary>
        /// RuinName is required, so protobuf-net expects tag 27 to be present when writing.
        /// </summary>
        [ProtoMember(27, IsRequired = true)]
        public string RuinName { get; set; }
    }
}
