#pragma warning disable CS1591, CS0612
namespace BelneVo.Flibustiers.Common.Api
{

    /// <summary>
    /// Report payload holding a player's alliance rank, role numbers and alliance details. NewRank
    /// is the only required member, so it is always written; the other three are optional.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceRankChangedReport : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds any fields read from the wire whose numbers this class does not declare, so they
        /// are written back out unchanged on the next serialization. It stays null until the
        /// serializer first needs it, and every class below repeats this slot with the same role.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;

        /// <summary>
        /// Explicit IExtensible member that the serializer calls to reach the slot above. With
        /// createIfMissing false it returns whatever store exists, possibly null. With true it
        /// allocates one into the field through the ref argument, so later calls share that same
        /// store.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceRankChangedReport()
        {
            // Seeds NewRank so a freshly built report already holds a concrete rank. Because the
            // member is required it is always written, so this value is what gets sent unless a
            // caller assigns another.
            NewRank = global::BelneVo.Flibustiers.Common.Api.AllianceMemberRank.Chief;
            // Starting from an empty array means a message carrying no role entries deserializes
            // to a zero-length array rather than null, so callers can iterate without a null
            // check.
            AllianceMemberRoles = new int[0];
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public AllianceMemberRank NewRank { get; set; }

        /// <summary>
        /// Repeated field of plain ints; nothing in this class limits their range or meaning.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public int[] AllianceMemberRoles { get; set; }

        /// <summary>
        /// Fields 3 and 4 carry the alliance in cropped and full form under separate numbers.
        /// Neither is required, so after a read either, both or neither may be null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public AllianceInfoCropped ObsoleteAllianceInfo { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public AllianceInfo AllianceInfo { get; set; }

    }

    /// <summary>
    /// Carries only the alliance name. The empty constructor leaves it null until it is assigned or
    /// read from the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceDisbandReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceDisbandReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string AllianceName { get; set; }

    }

    /// <summary>
    /// Same cropped/full pairing as the rank report, here on fields 1 and 2. Both are optional, so
    /// readers must null-check each.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceLeftReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceLeftReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1)]
        public AllianceInfoCropped ObsoleteFormerAlliance { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public AllianceInfo FormerAlliance { get; set; }

    }

    /// <summary>
    /// Field numbers run 1, 3, 2 in declaration order, because the wire identity is the number and
    /// not the position. Members can be reordered freely as long as Alliance keeps 3 and Message
    /// keeps 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceExpelledFromReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceExpelledFromReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1)]
        public AllianceInfoCropped ObsoleteAlliance { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public AllianceInfo Alliance { get; set; }

        /// <summary>
        /// Message is required while both alliance forms are optional, so a reader will find the
        /// text present but must null-check the alliance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string Message { get; set; }

    }

    /// <summary>
    /// Single required member naming the new chief in cropped user form.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceChiefChangedReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceChiefChangedReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public UserInfoCropped NewChiefInfo { get; set; }

    }

    /// <summary>
    /// Pairs a target user with the kind of membership change; both members are required.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceMembershipChangeReportForChief : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceMembershipChangeReportForChief()
        {
            // Seeds ActionKind to UserJoined. Since the field is required, this default is what
            // gets sent if nobody assigns a kind, so a forgotten assignment silently reports a
            // join.
            ActionKind = global::BelneVo.Flibustiers.Common.Api.AllianceMembershipChangeKind.UserJoined;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public UserInfoCropped TargetUser { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public AllianceMembershipChangeKind ActionKind { get; set; }

    }

    /// <summary>
    /// The three satellite reports share a required SatelliteId, SatelliteLocation and
    /// SatelliteLevel, and differ only in which user they name, if any.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SatelliteCapturedReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SatelliteCapturedReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int SatelliteId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public KingdomLocation SatelliteLocation { get; set; }

        /// <summary>
        /// PreviousOwner is optional, so it can be null after a read. By contrast, ConquerorInfo in
        /// SatelliteCapturedByEnemyReport is required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public UserInfoCropped PreviousOwner { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public int SatelliteLevel { get; set; }

    }

    /// <summary>
    /// Names no user at all, only the satellite's id, location and level.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SatelliteBrokeFreeReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SatelliteBrokeFreeReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int SatelliteId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public KingdomLocation SatelliteLocation { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int SatelliteLevel { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public class SatelliteCapturedByEnemyReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SatelliteCapturedByEnemyReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int SatelliteId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public KingdomLocation SatelliteLocation { get; set; }

        /// <summary>
        /// Required here, unlike PreviousOwner in SatelliteCapturedReport.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public UserInfoCropped ConquerorInfo { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public int SatelliteLevel { get; set; }

    }

    /// <summary>
    /// Both the cropped hall info and the full alliance info are required, so they travel together
    /// in every message.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceHallOwnerChangedReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceHallOwnerChangedReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public AllianceHallInfoCropped CurrentAHInfo { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public AllianceInfo FullInfo { get; set; }

    }

    /// <summary>
    /// Announces a report by kind, id and stats, all required. The ulong id here has the same type
    /// as ReportId.Id, ReportIds.Ids and ReportWrapperWithId.ReportId, so the same number can be
    /// matched across these messages.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportAcquiredNotification : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportAcquiredNotification()
        {
        }

        /// <summary>
        /// ReportKind is a plain int, not an enum, so the serializer passes any value through
        /// without checking it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int ReportKind { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong ReportId { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ReportStats ReportStats { get; set; }

    }

    /// <summary>
    /// Paging request for reports. StartOffset and Limit sit in nullable backing fields, so an
    /// unset value is left off the wire entirely.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportRangeRequest : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Null means unset; the getters below then report 0.
        /// </summary>
        private int? __pbn__StartOffset;
        private int? __pbn__Limit;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportRangeRequest()
        {
        }

        [global::ProtoBuf.ProtoMember(1)]
        public int StartOffset
        {
            // Example: on a new request, StartOffset reads 0 and ShouldSerializeStartOffset
            // returns false, so nothing is sent. After StartOffset = 0 the getter still reads 0,
            // but the field is now sent. Only ShouldSerializeStartOffset tells these two cases
            // apart.
            get => __pbn__StartOffset ?? default(int);
            set => __pbn__StartOffset = value;
        }
        /// <summary>
        /// protobuf-net finds this method by its naming convention and calls it before writing
        /// member 1; returning false omits the field.
        /// </summary>
        public bool ShouldSerializeStartOffset() => __pbn__StartOffset != null;
        /// <summary>
        /// Returns the property to the unset state, so the field is omitted again on the next
        /// write.
        /// </summary>
        public void ResetStartOffset() => __pbn__StartOffset = null;

        [global::ProtoBuf.ProtoMember(2)]
        public int Limit
        {
            get => __pbn__Limit ?? default(int);
            set => __pbn__Limit = value;
        }
        /// <summary>
        /// Same convention for Limit. An explicit Limit = 0 is written as 0 and makes a different
        /// message from an unset Limit, even though both read back as 0.
        /// </summary>
        public bool ShouldSerializeLimit() => __pbn__Limit != null;
        public void ResetLimit() => __pbn__Limit = null;

    }

    /// <summary>
    /// Wraps one report id. The member is required, so an id of 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportId : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportId()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ulong Id { get; set; }

    }

    /// <summary>
    /// Carries a batch of report ids as one repeated field.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportIds : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportIds()
        {
            // An empty array means an id list with no entries reads back as zero-length rather
            // than null.
            Ids = new ulong[0];
        }

        [global::ProtoBuf.ProtoMember(1)]
        public ulong[] Ids { get; set; }

    }

    /// <summary>
    /// Envelope for one report: a required ReportKind and UtcTicks, plus one optional property per
    /// payload type. Nothing in this class ties ReportKind to a particular property or stops
    /// several payloads being set at once, so readers must null-check the property they expect.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportWrapper : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportWrapper()
        {
        }

        /// <summary>
        /// Declared first but numbered 7. It is a required long, so it is written even when 0.
        /// Changing any number in this class breaks reading of data serialized with the old
        /// numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true)]
        public long UtcTicks { get; set; }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int ReportKind { get; set; }

        /// <summary>
        /// Each payload property below is optional and stays null unless its field number appears
        /// on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public FieldBattleReport FieldBattleReport { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public SiegeBattleReport SiegeBattleReport { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public MonsterBattleReport MonsterBattleReport { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public ReinforcementReport ReinforcementReport { get; set; }

        [global::ProtoBuf.ProtoMember(10)]
        public ResourceYieldReport ResourceYieldReport { get; set; }

        [global::ProtoBuf.ProtoMember(11)]
        public TradeConvoyReport TradeConvoyReport { get; set; }

        [global::ProtoBuf.ProtoMember(12)]
        public MarchPurposeMismatchReport PurposeMismatchReport { get; set; }

        [global::ProtoBuf.ProtoMember(13)]
        public EspionageReport EspionageReport { get; set; }

        [global::ProtoBuf.ProtoMember(14)]
        public JointAttackReport JointAttackReport { get; set; }

        /// <summary>
        /// Payload type and property name differ here, as with several members below. Only the
        /// field number decides where the payload is read into.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15)]
        public LadderEventGoalReport LadderEventReport { get; set; }

        [global::ProtoBuf.ProtoMember(16)]
        public LadderEventWinReport LadderWinReport { get; set; }

        [global::ProtoBuf.ProtoMember(17)]
        public AllianceInvitationReport AllianceInvitationReport { get; set; }

        [global::ProtoBuf.ProtoMember(18)]
        public AllianceJoinedReport AllianceJoinedReport { get; set; }

        [global::ProtoBuf.ProtoMember(19)]
        public AllianceMembersMessageReport AllianceMembersMessageReport { get; set; }

        [global::ProtoBuf.ProtoMember(20)]
        public AllianceWallMessageReport AllianceWallMessageReport { get; set; }

        [global::ProtoBuf.ProtoMember(21)]
        public AllianceRankChangedReport AllianceRankChangedReport { get; set; }

        [global::ProtoBuf.ProtoMember(22)]
        public AllianceDisbandReport AllianceDisbandReport { get; set; }

        [global::ProtoBuf.ProtoMember(23)]
        public AllianceLeftReport AllianceLeftReport { get; set; }

        [global::ProtoBuf.ProtoMember(24)]
        public AllianceChiefChangedReport AllianceChiefChangedReport { get; set; }

        [global::ProtoBuf.ProtoMember(25)]
        public AllianceExpelledFromReport AllianceExpelledFromReport { get; set; }

        [global::ProtoBuf.ProtoMember(26)]
        public AllianceMembershipChangeReportForChief AllianceMembershipChangeReportForChief { get; set; }

        [global::ProtoBuf.ProtoMember(27)]
        public AllianceHallOwnerChangedReport AllianceHallOwnerChangedReport { get; set; }

        [global::ProtoBuf.ProtoMember(28)]
        public NPCSiegeBattleReport NPCSiegeReport { get; set; }

        [global::ProtoBuf.ProtoMember(29)]
        public NPCEspionageBattleReport NPCEspionageReport { get; set; }

        [global::ProtoBuf.ProtoMember(30)]
        public SatelliteBrokeFreeReport SatelliteBrokeFreeReport { get; set; }

        [global::ProtoBuf.ProtoMember(31)]
        public SatelliteCapturedByEnemyReport SatelliteCapturedByEnemyReport { get; set; }

        [global::ProtoBuf.ProtoMember(32)]
        public SatelliteCapturedReport SatelliteCapturedReport { get; set; }

        [global::ProtoBuf.ProtoMember(33)]
        public SatelliteBattleReport BattleForSatelliteSiegeCampReport { get; set; }

        [global::ProtoBuf.ProtoMember(34)]
        public RuinSiegeBattleReport RuinSiegeBattleReport { get; set; }

        [global::ProtoBuf.ProtoMember(35)]
        public RuinEspionageBattleReport RuinEspionageReport { get; set; }

        [global::ProtoBuf.ProtoMember(36)]
        public WelcomeBackReport WelcomeBackReport { get; set; }

        [global::ProtoBuf.ProtoMember(37)]
        public ChatRoleBanReport ChatRoleBanReport { get; set; }

        /// <summary>
        /// Reuses the JointAttackReport type of field 14 under number 38. The two are told apart
        /// only by which property is filled, so moving a payload between them changes what readers
        /// see.
        /// </summary>
        [global::ProtoBuf.ProtoMember(38)]
        public JointAttackReport NpcCitadelJointAttackReport { get; set; }

        /// <summary>
        /// Same type as field 34, kept separate by its number 39, just as the joint attack pair
        /// above.
        /// </summary>
        [global::ProtoBuf.ProtoMember(39)]
        public RuinSiegeBattleReport NpcRuinSiegeReport { get; set; }

        [global::ProtoBuf.ProtoMember(40)]
        public CvCEventGoalReport CvCGoalReport { get; set; }

        [global::ProtoBuf.ProtoMember(41)]
        public CvCStageReport StageReport { get; set; }

        [global::ProtoBuf.ProtoMember(42)]
        public CvCTournamentReport TournamentReport { get; set; }

        /// <summary>
        /// The three referral payloads, fields 43 to 45, are distinct types, each optional like the
        /// rest.
        /// </summary>
        [global::ProtoBuf.ProtoMember(43)]
        public ReferralProgramCompletedReport RefProgramCompletedReport { get; set; }

        [global::ProtoBuf.ProtoMember(44)]
        public ReferralProgramMilestoneAchievedReport RefProgramMilestoneAchievedReport { get; set; }

        [global::ProtoBuf.ProtoMember(45)]
        public ReferralProgramCompletedByMyCodeReport RefProgramCompletedByMyCodeReport { get; set; }

    }

    /// <summary>
    /// Pairs a report envelope with its id and read flag. All three are required, so IsRead = false
    /// is written explicitly rather than omitted.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ReportWrapperWithId : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ReportWrapperWithId()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ReportWrapper Report { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong ReportId { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public bool IsRead { get; set; }

    }

    /// <summary>
    /// Groups several id-tagged reports in one message.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AllianceMatesReports : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AllianceMatesReports()
        {
            // The list starts empty, so deserialized entries are added to it and a message with no
            // reports reads back as an empty list rather than null.
            Reports = new global::System.Collections.Generic.List<ReportWrapperWithId>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<ReportWrapperWithId> Reports { get; set; }

    }

    /// <summary>
    /// ReceivedLoot is the only member and is optional, so it can be null after a read.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WelcomeBackReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public WelcomeBackReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1)]
        public LootBag ReceivedLoot { get; set; }

    }

    /// <summary>
    /// Holds a single required long, which is written even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ChatRoleBanReport : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ChatRoleBanReport()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public long RevertTime { get; set; }

    }

    /// <summary>
    /// One requirement. RequirementType is required; the inventory id, inventory count and the
    /// building, research and talent members are all optional. Nothing here enforces which of them
    /// must be filled for a given type.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Requirement : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Null marks InventoryId unset, and the ShouldSerialize method relies on that to leave the
        /// field off the wire.
        /// </summary>
        private string __pbn__InventoryId;
        private ulong? __pbn__InventoryCount;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public Requirement()
        {
            this.RequirementType = global::BelneVo.Flibustiers.Common.Api.RequirementType.InventoryRequirement;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public global::BelneVo.Flibustiers.Common.Api.RequirementType RequirementType { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InventoryId
        {
            // Reading never yields null: an unset id reads back as the DefaultValue string, while
            // ShouldSerializeInventoryId still reports it as unset.
            get => __pbn__InventoryId ?? "";
            set => __pbn__InventoryId = value;
        }
        public bool ShouldSerializeInventoryId() => __pbn__InventoryId != null;
        public void ResetInventoryId() => __pbn__InventoryId = null;

        [global::ProtoBuf.ProtoMember(3)]
        public ulong InventoryCount
        {
            // Same nullable pattern as ReportRangeRequest: an unset count reads as 0 and is not
            // sent, while an explicit 0 is.
            get => __pbn__InventoryCount ?? default(ulong);
            set => __pbn__InventoryCount = value;
        }
        public bool ShouldSerializeInventoryCount() => __pbn__InventoryCount != null;
        public void ResetInventoryCount() => __pbn__InventoryCount = null;

        /// <summary>
        /// Building, research and talent requirements are optional messages and stay null unless
        /// present on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public BuildingWithLevel Building { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public ResearchWithLevel ResearchRequirement { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public HeroTalentWithLevel TalentRequirements { get; set; }

    }

    /// <summary>
    /// Research and State are required; TimerId is optional and may be null after a read.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ResearchInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ResearchInfo()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ResearchWithLevel Research { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ResearchState State { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public TimerId TimerId { get; set; }

    }

    /// <summary>
    /// Carries every research entry of one user as a list.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class UserResearches : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserResearches()
        {
            // The list starts empty, so a message with no entries reads back as an empty list
            // rather than null.
            Researches = new global::System.Collections.Generic.List<ResearchInfo>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<ResearchInfo> Researches { get; set; }

    }

    /// <summary>
    /// Couples a research entry with the action applied to it; both are required.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ResearchChangedNotification : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ResearchChangedNotification()
        {
            // Seeds ResearchAction to ResearchStarted. Since the field is required, this default
            // is sent whenever no action is assigned.
            this.ResearchAction = global::BelneVo.Flibustiers.Common.Api.ResearchAction.ResearchStarted;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ResearchInfo ResearchInfo { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ResearchAction ResearchAction { get; set; }

    }

    /// <summary>
    /// Static description of one research: id, icon, MaxLevel and per-level descriptors, plus
    /// layout numbers. Nothing here checks that Levels holds MaxLevel entries, so the two counts
    /// must not be assumed to match.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ResearchDescriptor : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ResearchDescriptor()
        {
            // An empty Levels list means a descriptor without level entries reads back as empty
            // rather than null.
            Levels = new global::System.Collections.Generic.List<ResearchLevelDescriptor>();
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string ResearchId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string Icon { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int MaxLevel { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<ResearchLevelDescriptor> Levels { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
        public ResearchVisualGroup VisualGroup { get; set; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
        public int VisualTier { get; set; }

        /// <summary>
        /// VisualTier, IndexInTier and InConnectionType are required ints. Their permitted ranges
        /// are not constrained by this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true)]
        public int IndexInTier { get; set; }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true)]
        public int InConnectionType { get; set; }

    }

    /// <summary>
    /// Collects research descriptors in one message.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ResearchesDescriptorsList : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ResearchesDescriptorsList()
        {
            // Starts empty, so deserialized descriptors are appended and an empty message yields
            // an empty list.
            this.Descriptors = new global::System.Collections.Generic.List<ResearchDescriptor>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<ResearchDescriptor> Descriptors { get; set; }

    }

    /// <summary>
    /// Amount is a required unsigned count. Delta is a required double, so unlike Amount it can
    /// hold fractional or negative values.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ResourceInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ResourceInfo()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ResourceType ResourceType { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong Amount { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double Delta { get; set; }

    }

    /// <summary>
    /// Pairs a city cell with a building type; both are required, so each is always written.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class BuildRequest : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public BuildRequest()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public CityCellId Cell { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public BuildingType BuildingType { get; set; }

    }

    /// <summary>
    /// Requests a map by a required kingdom number, which is written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class KingdomMapRequest : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public KingdomMapRequest()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int Kingdom { get; set; }

    }

    /// <summary>
    /// Result is required. ArmyState is optional and may be null after a read, so callers must
    /// check it before use.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class MarchArmyResponse : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public MarchArmyResponse()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public BoolAck Result { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public ArmyState ArmyState { get; set; }

    }

}

#pragma warning restore CS1591, CS0612
