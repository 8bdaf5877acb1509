/*
 * Gathers a player's whole state into one protobuf message, from kingdom, city and hero through
 * army, inventories, timers, marches and alliance data to offers, chests and daily bonuses,
 * stamped with the server time. The members are of three kinds: required ones that are always
 * written, optional nested messages that are written only when non-null, and presence-tracked
 * scalars whose nullable backing field decides whether they are sent. The same file also defines
 * UserOnlineTime and ReportStats, two small counter messages.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserFullState : IExtensible
    {
        /// <summary>
        /// Tag numbers, not declaration order, identify each field, and they are scattered between
        /// 1 and 71. A new member must take an unused number, and an existing number must not
        /// change while client and server both depend on it.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public long ServerTime { get; set; }
		
        [ProtoMember(43, IsRequired = true)]
        public int MyKingdom { get; set; }
		
        /// <summary>
        /// MyKingdom (tag 43) and MyCurrentKingdom (tag 68) are distinct required ints; both are
        /// always sent, even as 0.
        /// </summary>
        [ProtoMember(68, IsRequired = true)]
        public int MyCurrentKingdom { get; set; }
		
        /// <summary>
        /// Optional and a nested message, so it is written only when not null; a receiver that got
        /// no value sees null here.
        /// </summary>
        [ProtoMember(65, IsRequired = false)]
        public KingdId LastKnownKingdomId { get; set; }

		
        [ProtoMember(1, IsRequired = true)] public KingdomLocation CityLocation { get; set; }
        
        [ProtoMember(44, IsRequired = true)] public string CityName { get; set; }

        [ProtoMember(3, IsRequired = true)] public CityBuildings Buildings { get; set; }

        /// <summary>
        /// Unlike most nested members, Hero is optional: it stays off the wire when null and reads
        /// back as null, so callers must check it before use.
        /// </summary>
        [ProtoMember(4, IsRequired = false)] public HeroInfo Hero { get; set; }

        [ProtoMember(18, IsRequired = true)] public HeroTalents Talents { get; set; }

        [ProtoMember(26, IsRequired = true)] public UserInfoCropped UserInfo { get; set; }

        [ProtoMember(6, IsRequired = true)] public UserArmyState UserArmy { get; set; }
        
        [ProtoMember(7, IsRequired = true)]  public UserResearches Researches { get; set; }

        /// <summary>
        /// Timers, like the other lists here, starts empty; to the receiver, having no timers and
        /// an absent field look the same.
        /// </summary>
        [ProtoMember(9, IsRequired = false)] public List<TimerInfo> Timers { get; set; } = new List<TimerInfo>();

        /// <summary>
        /// HeroInCity tracks presence: the getter gives false when it is unset, so use
        /// ShouldSerializeHeroInCity to tell an explicit false from a value that was never sent.
        /// </summary>
        private bool? __pbn__HeroInCity;
        [ProtoMember(10, IsRequired = false)]
        public bool HeroInCity
        {
            get { return __pbn__HeroInCity ?? default(bool); }
            set { __pbn__HeroInCity = value; }
        }
        public bool ShouldSerializeHeroInCity() { return __pbn__HeroInCity != null; }
        public void ResetHeroInCity() { __pbn__HeroInCity = null; }

        [ProtoMember(14, IsRequired = true)] public InventoryItems Inventory { get; set; }

        [ProtoMember(21, IsRequired = true)] public EquipmentItems EquipmentInventory { get; set; }

        [ProtoMember(16, IsRequired = true)] public ExtendedBoostList Boosts { get; set; }
        [ProtoMember(17, IsRequired = true)] public GemFuseQueue GemFuseQueue { get; set; }
        [ProtoMember(19, IsRequired = true)] public CraftQueue CraftQueue { get; set; }

        [ProtoMember(22, IsRequired = true)] public VipStatus VipStatus { get; set; }
        
        /// <summary>
        /// Required scalars such as this one are written even when 0, unlike the presence-tracked
        /// members further down.
        /// </summary>
        [ProtoMember(49, IsRequired = true)] public long LastFreeShieldActivation { get; set; }

        [ProtoMember(23, IsRequired = false)] public List<MarchInfo> Marches { get; set; } = new List<MarchInfo>();

        [ProtoMember(25, IsRequired = false)] public List<MarchId> IncomingMarches { get; set; } = new List<MarchId>();

        [ProtoMember(27, IsRequired = true)] public TutorialProgress TutorialProgress { get; set; }

        [ProtoMember(29, IsRequired = true)] public QuestId CurrentSuggestedQuest { get; set; }

        [ProtoMember(30, IsRequired = true)] public int NumberOfCompletedQuests { get; set; }

        [ProtoMember(31, IsRequired = false)]
         public List<AllianceId> SentSubmissionRequests { get; set; } = new List<AllianceId>();

        [ProtoMember(33, IsRequired = true)] public MyAllianceHelpList MyRegisteredHelps { get; set; }

        [ProtoMember(34, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.AllianceNumberTips AllianceNumberTips { get; set; }

		[ProtoMember(35, IsRequired = false)]
		public List<global::BelneVo.Flibustiers.Common.Api.ActiveBoosterCardData> ActiveBoosters { get; set; } = new List<global::BelneVo.Flibustiers.Common.Api.ActiveBoosterCardData>();

		[ProtoMember(48, IsRequired = true)]
		public long MaintenancePrizeUtcEnd { get; set; }

		[ProtoMember(40, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.LokiChestState LokiChestState { get; set; }

		[ProtoMember(41, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.DailyChestState DailyChestState { get; set; }

		[ProtoMember(42, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.ReportStats ReportStats { get; set; }

		/// <summary>
		/// Offers, DailyOffers, GoldOffers and TriggeredOffers share the BankOffers type and differ
		/// only by tag (45, 63, 64, 71); swapping their tags would swap which offer set the
		/// receiver sees.
		/// </summary>
		[ProtoMember(45, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.BankOffers Offers { get; set; }
		
		[ProtoMember(63, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.BankOffers DailyOffers { get; set; }
		
		[ProtoMember(64, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.BankOffers GoldOffers { get; set; }
		
		[ProtoMember(71, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.BankOffers TriggeredOffers { get; set; }
		
		/// <summary>
		/// A required bool, so false is written explicitly, whereas HaveSurvey below is omitted
		/// when unset.
		/// </summary>
		[ProtoMember(66, IsRequired = true)]
		public bool DisplaySpecialOfferIcon { get; set; }
		
        [ProtoMember(46, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.LadderInfoCropped ClosestEndingLadder { get; set; }
		
		[ProtoMember(24, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.KimgdomEventBoostList KimgdomEventBoosts { get; set; }
		
		[ProtoMember(47, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.UserSubmissionNumberTips SubmissionNumberTips { get; set; }
		
		/// <summary>
		/// Presence-tracked: an unset HaveSurvey reads false and is not sent, so set it explicitly
		/// to send either value.
		/// </summary>
		private bool? __pbn__HaveSurvey;
		[ProtoMember(50, IsRequired = false)]
		public bool HaveSurvey
		{
			get { return __pbn__HaveSurvey ?? default(bool); }
			set { __pbn__HaveSurvey = value; }
		}
		public bool ShouldSerializeHaveSurvey() { return __pbn__HaveSurvey != null; }
		public void ResetHaveSurvey() { __pbn__HaveSurvey = null; }

		[ProtoMember(51, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.GachaChestAvailableLootState CurrentUnclaimedGachaLoot { get; set; }

		/// <summary>
		/// An unset value reads 0 and is left off the wire; ShouldSerializeNextDailyBonusTicks
		/// tells a received 0 from no value at all.
		/// </summary>
		private long? __pbn__NextDailyBonusTicks;
		[ProtoMember(52, IsRequired = false)]
		public long NextDailyBonusTicks
		{
			get { return __pbn__NextDailyBonusTicks ?? default(long); }
			set { __pbn__NextDailyBonusTicks = value; }
		}
		public bool ShouldSerializeNextDailyBonusTicks() { return __pbn__NextDailyBonusTicks != null; }
		public void ResetNextDailyBonusTicks() { __pbn__NextDailyBonusTicks = null; }

		[ProtoMember(54, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.MaintenanceNotification MaintenanceNotification { get; set; }
		
		
		[ProtoMember(55, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.ChatStatus ChatStatus { get; set; }

		
		[ProtoMember(56, IsRequired = false)]
		public global::BelneVo.Flibustiers.Common.Api.UserCustomPrizesList CustomPrizes { get; set; }

		/// <summary>
		/// Unsigned 64-bit and presence-tracked the same way; ResetAlliancePrestigePoints returns
		/// it to unset so that it is omitted on the next write.
		/// </summary>
		private ulong? __pbn__AlliancePrestigePoints;
		[ProtoMember(57, IsRequired = false)]
		public ulong AlliancePrestigePoints
		{
			get { return __pbn__AlliancePrestigePoints ?? default(ulong); }
			set { __pbn__AlliancePrestigePoints = value; }
		}
		public bool ShouldSerializeAlliancePrestigePoints() { return __pbn__AlliancePrestigePoints != null; }
		public void ResetAlliancePrestigePoints() { __pbn__AlliancePrestigePoints = null; }

		[ProtoMember(58, IsRequired = true)]
		public long LastMovedToDifferentKingdomUTCTicks { get; set; }

		[ProtoMember(59, IsRequired = true)]
		public bool CanCheckIn { get; set; }

		[ProtoMember(60, IsRequired = true)]
		public int CurrentDailyBonusDay { get; set; }

		[ProtoMember(61, IsRequired = true)]
		public bool ShouldMigrateToKingdom { get; set; }
		[ProtoMember(62, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.CompensationsData CompensationDataList { get; set; }

		[ProtoMember(67, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.CvcUserInfo CvcInfo { get; set; }
		
		[ProtoMember(69, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.BankResetInfo BankLevelResetTime { get; set; }
		
		[ProtoMember(70, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.UserReferralProgramInfo ReferralProgramInfo { get; set; }
		
		/// <summary>
		/// Keeps fields with tags this class does not declare, so a snapshot that is read and sent
		/// again keeps them intact.
		/// </summary>
		private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Carries one required long, SecondsOnline, which is always written even at 0.
    /// </summary>
    [ProtoContract]
    public class UserOnlineTime : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public long SecondsOnline { get; set; }
        
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
    
    /// <summary>
    /// Two required unsigned counters of unread reports, split into regular and system reports;
    /// UserFullState carries this message at tag 42.
    /// </summary>
    [ProtoContract]
	public class ReportStats : IExtensible
	{
		[ProtoMember(1, IsRequired = true)]
		public uint UnreadReports { get; set; }
		
		
		[ProtoMember(2, IsRequired = true)]
		public uint UnreadSystemReports { get; set; }
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

}
