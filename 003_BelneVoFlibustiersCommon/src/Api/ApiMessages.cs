/*
 * Declares protobuf-net wire contracts, where each class maps its properties to numbered protocol
 * buffer fields and serialization walks the nested types. So a NewsList carries NewsEntry items,
 * an NpcCitadelDescriptor carries NpcCitadelArmy entries, and a
 * SuggestedQuestCompletedNotification embeds a SuggestedQuestCountChangedNotification. Every class
 * implements IExtensible through a private extension field, which lets protobuf-net keep fields it
 * cannot map to a member when reading and write them out again. Optional scalars are backed by
 * nullable fields (or a string that may be null) paired with ShouldSerialize and Reset methods, so
 * "never assigned" stays distinct from false, zero or empty. Instances share no state; each
 * message is a plain data holder that protobuf-net builds and reads.
 */
using System.Collections.Generic;
using System.ComponentModel;

using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	/// <summary>
	/// A single news item. Its long and string fields are IsRequired, so protobuf-net writes the
	/// longs even when they are zero, while IsRead is optional.
	/// </summary>
	[ProtoContract]
	public class NewsEntry : IExtensible
    {
        /// <summary>
        /// Holds fields protobuf-net read but could not map to a member; it stays null until
        /// GetExtensionObject is called with createIfMissing true.
        /// </summary>
        private IExtension extensionData;
        /// <summary>
        /// Null means the flag was never assigned; the IsRead getter maps that to false, and
        /// ShouldSerializeIsRead uses the null check.
        /// </summary>
        private bool? isRead;

        /// <summary>
        /// Explicit interface implementation used by protobuf-net; passing the field by ref lets
        /// the helper create the extension object on first use and store it in this instance.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// The numbers in ProtoMember are the wire field numbers, not declaration order;
        /// renumbering any of them breaks exchange with peers that use the current numbers, and
        /// number 4 is not used in this contract.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public long NewsId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long TimeUtcTicks { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Title { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string FullDescription { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string ImageUri { get; set; }

        /// <summary>
        /// ShouldSerializeIsRead and ResetIsRead follow protobuf-net's naming convention for this
        /// member, so the library can ask whether the flag was assigned and clear it.
        /// </summary>
        [ProtoMember(7), DefaultValue(false)]
        public bool IsRead
        {
            get { return isRead ?? false; }
            set { isRead = value; }
        }

        /// <summary>
        /// True once any value, including false, has been assigned; protobuf-net checks it before
        /// writing field 7.
        /// </summary>
        public bool ShouldSerializeIsRead()
        {
            return isRead.HasValue;
        }

        /// <summary>
        /// Returns the flag to the unassigned state, after which the getter reports false and
        /// ShouldSerializeIsRead reports false.
        /// </summary>
        public void ResetIsRead()
        {
            isRead = null;
        }
    }

    /// <summary>
    /// Wraps a batch of NewsEntry items as repeated field 1.
    /// </summary>
    [ProtoContract]
	public class NewsList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Starting with an empty list means Messages is not null on a new instance. A repeated
        /// field with no entries puts nothing on the wire, and protobuf-net runs this constructor
        /// by default. So a received list with no news is read back as this empty list rather than
        /// null.
        /// </summary>
        public NewsList()
        {
            Messages = new List<NewsEntry>();
        }

        [ProtoMember(1)]
        public List<NewsEntry> Messages { get; set; }
    }
}
namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Identifies one citadel by Id and KingdomLocation and lists its NpcCitadelArmy entries;
    /// Armies starts empty for the same reason as NewsList.Messages.
    /// </summary>
    [ProtoContract]
    public class NpcCitadelDescriptor : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public NpcCitadelDescriptor()
        {
            Armies = new List<NpcCitadelArmy>();
        }

        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Location { get; set; }

        [ProtoMember(3)]
        public List<NpcCitadelArmy> Armies { get; set; }
    }

    /// <summary>
    /// Pairs an ArmyState with a UserId, both required as fields 1 and 2.
    /// </summary>
    [ProtoContract]
    public class NpcCitadelArmy : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ArmyState Army { get; set; }
    }
}
namespace BelneVo.Flibustiers.Common.Api
{
	/// <summary>
	/// Holds three kinds carried as raw ints rather than enums, so any integer passes through
	/// serialization unchecked and callers map the values themselves.
	/// </summary>
	[ProtoContract]
	public class PushNotificationCategoryData : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int PushNotificationKind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int PushNotificationPreferenceKind { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int NotificationCategoryKind { get; set; }
    }

    /// <summary>
    /// List wrapper whose Categories starts empty, so a message with no categories reads back as an
    /// empty list.
    /// </summary>
    [ProtoContract]
    public class PushNotificationCategories : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public PushNotificationCategories()
        {
            Categories = new List<PushNotificationCategoryData>();
        }

        [ProtoMember(1)]
        public List<PushNotificationCategoryData> Categories { get; set; }
    }
}
namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Wraps a single required string Id as field 1.
    /// </summary>
    [ProtoContract]
    public class QuestId : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }
    }

    /// <summary>
    /// Holds two independent repeated lists of SuggestedQuestId plus one required Recommended id;
    /// nothing here keeps the lists disjoint or requires Recommended to appear in
    /// SuggestedQuestIds.
    /// </summary>
    [ProtoContract]
    public class AllSuggestedQuests : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Both lists are created up front, so callers can add to them without null checks and
        /// empty lists come back from a round trip as empty, not null.
        /// </summary>
        public AllSuggestedQuests()
        {
            CompletedQuestIds = new List<SuggestedQuestId>();
            SuggestedQuestIds = new List<SuggestedQuestId>();
        }

        [ProtoMember(1)]
        public List<SuggestedQuestId> CompletedQuestIds { get; set; }

        [ProtoMember(2)]
        public List<SuggestedQuestId> SuggestedQuestIds { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public SuggestedQuestId Recommended { get; set; }
    }

    /// <summary>
    /// Carries a list of SuggestedQuestId values together with an embedded
    /// SuggestedQuestCountChangedNotification as required field 2, so one message holds both the
    /// ids and the count and recommendation.
    /// </summary>
    [ProtoContract]
    public class SuggestedQuestCompletedNotification : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public SuggestedQuestCompletedNotification()
        {
            QuestIds = new List<SuggestedQuestId>();
        }

        [ProtoMember(1)]
        public List<SuggestedQuestId> QuestIds { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public SuggestedQuestCountChangedNotification InnerNotif { get; set; }
    }

    /// <summary>
    /// Pairs an int count with a recommended SuggestedQuestId; the same type is embedded as
    /// SuggestedQuestCompletedNotification.InnerNotif.
    /// </summary>
    [ProtoContract]
    public class SuggestedQuestCountChangedNotification : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int CompletedQuestsCount { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public SuggestedQuestId RecommendedQuest { get; set; }
    }
}
namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Wraps QuestDescriptor items as repeated field 1, with the list created empty in the
    /// constructor.
    /// </summary>
    [ProtoContract]
    public class QuestDescriptorsList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public QuestDescriptorsList()
        {
            Descriptors = new List<QuestDescriptor>();
        }

        [ProtoMember(1)]
        public List<QuestDescriptor> Descriptors { get; set; }
    }

    /// <summary>
    /// Defines one quest by Id, LootContainerId, a QuestTrigger with a TriggerCount, and a
    /// QuestWeight. TriggerBuilding, TriggerUnitId and TriggerTech are each optional and
    /// independent, and nothing here ties any of them to the chosen TriggerAction.
    /// </summary>
    [ProtoContract]
    public class QuestDescriptor : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means unassigned, which differs from an assigned empty string that
        /// ShouldSerializeTriggerUnitId still reports as set.
        /// </summary>
        private string triggerUnitId;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Presets TriggerAction to QuestTrigger.BuildTrigger, so a descriptor built in code
        /// without setting the trigger carries that value, and because field 6 is required the
        /// value is always written.
        /// </summary>
        public QuestDescriptor()
        {
            TriggerAction = QuestTrigger.BuildTrigger;
        }

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public string LootContainerId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public QuestTrigger TriggerAction { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public ulong TriggerCount { get; set; }

        [ProtoMember(8)]
        public BuildingWithLevel TriggerBuilding { get; set; }

        /// <summary>
        /// Callers never see null here: an unassigned id reads as an empty string, and assigning
        /// null clears it back to unassigned exactly as ResetTriggerUnitId does.
        /// </summary>
        [ProtoMember(9), DefaultValue("")]
        public string TriggerUnitId
        {
            get { return triggerUnitId ?? ""; }
            set { triggerUnitId = value; }
        }

        /// <summary>
        /// Tests the backing field rather than the getter, so an assigned empty id counts as
        /// present while an unassigned one does not.
        /// </summary>
        public bool ShouldSerializeTriggerUnitId()
        {
            return triggerUnitId != null;
        }

        public void ResetTriggerUnitId()
        {
            triggerUnitId = null;
        }

        [ProtoMember(10)]
        public ResearchWithLevel TriggerTech { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ulong QuestWeight { get; set; }
    }
}
namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Player details attached to a report. The experience after the event is not stored; for
    /// example, HeroExperienceBefore 1200 and GainedHeroExperience 300 give 1500 when a reader adds
    /// them.
    /// </summary>
    [ProtoContract]
    public class UserReportInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong HeroExperienceBefore { get; set; }

        [ProtoMember(3)]
        public HeroInfo HeroInfo { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong GainedHeroExperience { get; set; }
    }

    /// <summary>
    /// Outcome of one attack on a monster. Field numbers do not follow declaration order:
    /// TotalHeroEnergy is declared before MonsterHealthBeforeHit yet uses 17, so match on numbers,
    /// not position, when changing this contract.
    /// </summary>
    [ProtoContract]
    public class MonsterBattleReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int MonsterKindId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LootBag Rewards { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int NormalHits { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int CriticalHits { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public KingdomLocation MonsterLocation { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public KingdomLocation CityLocation { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public ulong Influence { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public long Energy { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public HeroEnergyDelta EnergyDelta { get; set; }

        [ProtoMember(17, IsRequired = true)]
        public long TotalHeroEnergy { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public long MonsterHealthBeforeHit { get; set; }

        [ProtoMember(13, IsRequired = true)]
        public long MonsterHealthDelta { get; set; }

        [ProtoMember(15, IsRequired = true)]
        public int MonsterLevel { get; set; }

        [ProtoMember(16, IsRequired = true)]
        public int SustainedAttackNumber { get; set; }

        [ProtoMember(21, IsRequired = true)]
        public ExtendedBoostList Boosts { get; set; }

        /// <summary>
        /// Fields 22 and 23 are both optional, so a report may carry either player-info form, both
        /// or neither, and readers must check each for null.
        /// </summary>
        [ProtoMember(22)]
        public UserReportInfo ObsoletePlayerInfo { get; set; }

        [ProtoMember(23)]
        public ReportInfoContainer PlayerInfo { get; set; }
    }

    /// <summary>
    /// Required yield, destination, surviving army, losses and spot details, plus optional tax and
    /// monster fields whose presence is tracked through nullable backing fields.
    /// </summary>
    [ProtoContract]
    public class ResourceYieldReport : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null in any of these means the field was not assigned. The getters collapse that to
        /// false or 0, so only the ShouldSerialize methods can tell an absent tax percent from a 0
        /// percent.
        /// </summary>
        private bool? taxAppliable;
        private int? taxPercent;
        private int? monsterKindId;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public LootBag ResourceYield { get; set; }

        /// <summary>
        /// Optional LootBag with no default, so it is null when the sender left it out.
        /// </summary>
        [ProtoMember(7)]
        public LootBag CollectedTax { get; set; }

        [ProtoMember(9)]
        public bool TaxAppliable
        {
            get { return taxAppliable.GetValueOrDefault(); }
            set { taxAppliable = value; }
        }

        public bool ShouldSerializeTaxAppliable()
        {
            return taxAppliable.HasValue;
        }

        public void ResetTaxAppliable()
        {
            taxAppliable = null;
        }

        /// <summary>
        /// Field 8 is declared after field 9; it is a plain int, and nothing here bounds it to a
        /// percentage range.
        /// </summary>
        [ProtoMember(8)]
        public int TaxPercent
        {
            get { return taxPercent.GetValueOrDefault(); }
            set { taxPercent = value; }
        }

        public bool ShouldSerializeTaxPercent()
        {
            return taxPercent.HasValue;
        }

        public void ResetTaxPercent()
        {
            taxPercent = null;
        }

        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation Destination { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ArmyState SurvivedArmy { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ArmyDelta Losses { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ResourceSpotKind SpotKind { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int SpotLevel { get; set; }

        /// <summary>
        /// Required, so a false value is still written to the wire.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        public bool DepositIsDepleted { get; set; }

        /// <summary>
        /// Optional here, unlike the required MonsterKindId in MonsterBattleReport; an unassigned
        /// value reads as 0.
        /// </summary>
        [ProtoMember(11)]
        public int MonsterKindId
        {
            get { return monsterKindId.GetValueOrDefault(); }
            set { monsterKindId = value; }
        }

        public bool ShouldSerializeMonsterKindId()
        {
            return monsterKindId.HasValue;
        }

        public void ResetMonsterKindId()
        {
            monsterKindId = null;
        }
    }

    /// <summary>
    /// Sender and receiver each appear in two optional forms: a UserReportInfo at fields 1 and 2
    /// and a ReportInfoContainer at fields 101 and 102. Arrived is field 4 though declared first.
    /// </summary>
    [ProtoContract]
    public class ReinforcementReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(4, IsRequired = true)]
        public bool Arrived { get; set; }

        [ProtoMember(1)]
        public UserReportInfo ObsoleteSenderInfo { get; set; }

        [ProtoMember(101)]
        public ReportInfoContainer SenderInfo { get; set; }

        [ProtoMember(2)]
        public UserReportInfo ObsoleteReceiverInfo { get; set; }

        [ProtoMember(102)]
        public ReportInfoContainer ReceiverInfo { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ArmyState Reinforcement { get; set; }
    }

    /// <summary>
    /// Cause is a plain int, so its meaning is set by whoever builds the report.
    /// </summary>
    [ProtoContract]
    public class MarchPurposeMismatchReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public KingdomLocation Destination { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Cause { get; set; }
    }

    /// <summary>
    /// EventGoalKind and ParticipantKind are raw ints like the kinds in
    /// PushNotificationCategoryData; PassedPoints is a signed long.
    /// </summary>
    [ProtoContract]
    public class LadderEventGoalReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int EventGoalKind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long PassedPoints { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int ParticipantKind { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public LootBag AcquiredReward { get; set; }
    }

    /// <summary>
    /// Same points-and-reward shape as LadderEventGoalReport, without goal or participant kinds.
    /// </summary>
    [ProtoContract]
    public class CvCEventGoalReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public long PassedPoints { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LootBag AcquiredReward { get; set; }
    }

    /// <summary>
    /// MyAllianceWon is sent as its own field rather than derived from the points, so nothing here
    /// keeps it consistent with MyAlliancePoints and EnemyAlliancePoints.
    /// </summary>
    [ProtoContract]
    public class CvCStageReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceInfo MyAlliance { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public AllianceInfo EnemyAlliance { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public bool MyAllianceWon { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long MyAlliancePoints { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public long EnemyAlliancePoints { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public CvCStageNumberId StageNumber { get; set; }
    }

    /// <summary>
    /// FinalScore is an int, unlike the long points in the stage and goal reports.
    /// </summary>
    [ProtoContract]
    public class CvCTournamentReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int FinalScore { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public LootBag AcquiredReward { get; set; }
    }

    /// <summary>
    /// Position is unsigned and TotalScore an unsigned long, so neither can carry a negative value;
    /// LadderReward uses field 5 though declared last.
    /// </summary>
    [ProtoContract]
    public class LadderEventWinReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(2, IsRequired = true)]
        public int EventGoalKind { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong TotalScore { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public uint Position { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int ParticipantKind { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public LootBag LadderReward { get; set; }
    }

    /// <summary>
    /// Carries only the inviting alliance as required field 1.
    /// </summary>
    [ProtoContract]
    public class AllianceInvitationReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceInfo InviterAlliance { get; set; }
    }

    /// <summary>
    /// Both alliance fields are optional, one holding the cropped form and the other the full
    /// AllianceInfo, so readers must handle either being null.
    /// </summary>
    [ProtoContract]
    public class AllianceJoinedReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        public AllianceInfoCropped ObsoleteAllianceInfo { get; set; }

        [ProtoMember(2)]
        public AllianceInfo AllianceInfo { get; set; }
    }

    /// <summary>
    /// Body is field 2 and Subject field 3, in that declared order, and both strings are required.
    /// </summary>
    [ProtoContract]
    public class AllianceMembersMessageReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped FromUser { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Body { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Subject { get; set; }
    }

    /// <summary>
    /// Carries only the sender; no text field exists in this contract.
    /// </summary>
    [ProtoContract]
    public class AllianceWallMessageReport : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped FromUser { get; set; }
    }
}
