/*
 * Carries the outcome of a joint attack on a city as a protobuf-net message: the battle result,
 * the surviving armies and losses of both sides, the number of attackers and each side's boosts.
 * Each side's identity and info appear twice, once in Obsolete* members with low tags and once in
 * container members tagged 101 to 104. The two getters prefer the Obsolete* value and fall back to
 * the container. Unknown fields read from the wire are kept in the extension field, so serializing
 * the object again keeps them.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class JointAttackReport : IBattleReport, ICityBattleReport, IExtensible
    {
        private IExtension __pbn__extensionData;

        public UserReportInfo GetAttackerInfo()
        {
            // When ObsoleteAttackerInfo is null, AttackerInfo must be set, or this call throws
            // NullReferenceException.
            return ObsoleteAttackerInfo ?? AttackerInfo.UserReportInfo;
        }
        public UserReportInfo GetDefenderInfo()
        {
            return ObsoleteDefenderInfo ?? DefenderInfo.UserReportInfo;
        }

        /// <summary>
        /// This member has no ProtoMember attribute, so it is never serialized and is recomputed
        /// from BattleResult after every read.
        /// </summary>
        public bool AttackerWon { get { return BattleResult == BattleResult.AttackerWon; } }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public JointAttackReport()
        {
            // protobuf-net runs this constructor before it reads, so a message without tag 1 is
            // read as AttackerWon.
            BattleResult = BelneVo.Flibustiers.Common.Api.BattleResult.AttackerWon;
        }

        /// <summary>
        /// With IsRequired = true, protobuf-net writes the member even when it holds its default
        /// value. The tag numbers, not the order of declaration, define the wire format.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public BattleResult BattleResult { get; set; }
        
        [ProtoMember(13, IsRequired = false)]
        public UserId ObsoleteAttackerId { get; set; }
        
        [ProtoMember(101, IsRequired = false)]
        public ReportIdContainer AttackerId { get; set; }

        [ProtoMember(14, IsRequired = false)]
        public UserId ObsoleteDefenderId { get; set; }
        
        [ProtoMember(102, IsRequired = false)]
        public ReportIdContainer DefenderId { get; set; }

        [ProtoMember(2, IsRequired = false)]
        public UserReportInfo ObsoleteAttackerInfo { get; set; }
        [ProtoMember(103, IsRequired = false)]
        public ReportInfoContainer AttackerInfo { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public UserReportInfo ObsoleteDefenderInfo { get; set; }
        [ProtoMember(104, IsRequired = false)]
        public ReportInfoContainer DefenderInfo { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ArmyState TotalSurvivedAttackerArmy { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ArmyDelta TotalAttackerLosses { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public ArmyState SurvivedDefenderArmy { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public ArmyDelta DefenderLosses { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public int AttackersAmount { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ExtendedBoostList AttackerBoosts { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public ExtendedBoostList DefenderBoosts { get; set; }
    }
}
