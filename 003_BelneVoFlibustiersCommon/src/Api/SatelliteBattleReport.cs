/*
 * Records a fight over a satellite site, identified by its location, level and numeric id. Unlike
 * the NPC and ruin reports, both sides are players. GetAttackerInfo and GetDefenderInfo read the
 * AttackerInfo and DefenderInfo containers directly, with no Obsolete* fallback. The report also
 * carries both armies' survivors and losses and both sides' boosts. The boosts use tags 23 and 24
 * rather than the 22 and 23 of the siege reports.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SatelliteBattleReport : IBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // This throws if AttackerInfo (optional tag 103) was not set.
            return AttackerInfo.UserReportInfo;
        }
        public UserReportInfo GetDefenderInfo()
        {
            // This throws if DefenderInfo (optional tag 104) was not set. Both containers are
            // needed for the two getters to work.
            return DefenderInfo.UserReportInfo;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public SatelliteBattleReport()
        {
            // A message read without tag 19 reports AttackerWon.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }
        
        [ProtoMember(1, IsRequired = true)]
        public KingdomLocation SatelliteLocation { get; set; }
        
        [ProtoMember(2, IsRequired = true)]
        public int SatelliteLevel { get; set; }
        
        /// <summary>
        /// SatelliteId is the plain int here, not the SatelliteId message type, so comparisons use
        /// int equality.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public int SatelliteId { get; set; }

        [ProtoMember(19, IsRequired = true)]
        public BattleResult BattleResult { get; set; }
        
        [ProtoMember(101, IsRequired = false)]
        public ReportIdContainer AttackerId { get; set; }
        
        [ProtoMember(102, IsRequired = false)]
        public ReportIdContainer DefenderId { get; set; }
        
        [ProtoMember(103, IsRequired = false)]
        public ReportInfoContainer AttackerInfo { get; set; }
        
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
        
        [ProtoMember(23, IsRequired = true)]
        public ExtendedBoostList AttackerBoosts { get; set; }
        
        [ProtoMember(24, IsRequired = true)]
        public ExtendedBoostList DefenderBoosts { get; set; }
    }
}
