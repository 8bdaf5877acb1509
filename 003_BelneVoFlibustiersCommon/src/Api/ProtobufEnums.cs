/*
 * Defines the shared numeric vocabulary that client and server messages use, plus a few interfaces
 * that let different message types be handled through one shape. Enums marked ProtoContract are
 * sent by protobuf-net as their integer values, so the numbers, not the names or their order in
 * the list, are what both ends must agree on. ItemKind, NatureOfUnit and Pf carry no protobuf
 * attribute. The interfaces carry none either, and hold no state. Nothing here has to be called in
 * any order; the only coupling is that an enum's numbers must match on both ends.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Like every enum here that starts at 1, it has no zero member, so a default or unset value is
    /// 0 and matches none of the names below.
    /// </summary>
    [ProtoContract]
    public enum EquipmentAction
    {
        Equipped = 1,
        Unequipped = 2,
        Added = 3,
        Discarded = 4,
        GemsStateChanged = 5,
        Add = Added,
        Quality = GemsStateChanged,
        Remove = Discarded,
        Update = Equipped,
        UpdateAll = Unequipped,
    }

    /// <summary>
    /// From LegsSlot on the values are powers of two, and WeaponBothArmsSlot's 3 equals
    /// WeaponRightArmSlot | WeaponLeftArmSlot (1 | 2); the enum has no Flags attribute, so other
    /// combinations have no name.
    /// </summary>
    [ProtoContract]
    public enum EquipmentSlot
    {
        WeaponRightArmSlot = 1,
        WeaponLeftArmSlot = 2,
        WeaponBothArmsSlot = 3,
        LegsSlot = 4,
        NeckSlot = 8,
        HeadSlot = 16,
        ChestSlot = 32,
        Amulet = NeckSlot,
        Arm = ChestSlot,
        Armor = ChestSlot,
        Boots = LegsSlot,
        Foot = LegsSlot,
        Helmet = HeadSlot,
        LeftHand = WeaponLeftArmSlot,
        Melee = WeaponRightArmSlot,
        Neck = NeckSlot,
        RightHand = WeaponRightArmSlot,
        Shield = WeaponLeftArmSlot,
        TwoHanded = WeaponBothArmsSlot,
        UniversalHand = WeaponBothArmsSlot,
    }

    /// <summary>
    /// Members are grouped by topic, not by number, so the numbers jump around: the gem group holds
    /// 35, 36, 44, 46 and 47, and 37 to 43 come after it. The numbers 16, 18, 48 and 126 are
    /// unassigned. A new code must take a number that no member already uses, because C# accepts
    /// duplicate values and the two names would then compare equal.
    /// </summary>
    [ProtoContract]
    public enum ErrorMessageId
    {
        /// <summary>
        /// Zero is the enum's default value, so an error field that was never set reads as Empty.
        /// </summary>
        Empty = 0,
        InvalidCellId = 1,
        CannotBuildHere = 2,
        RequirementsAreNotSatisfied = 3,
        DestroyForbidden = 4,
        CannotFinishBuilding = 5,
        InvalidArmySize = 6,
        IncorrectUserId = 7,
        InvalidKingdomCell = 8,
        InvalidKingdomId = 9,
        InvalidMarchId = 10,
        InvalidMarchState = 11,
        MaxLevelReached = 12,
        InvalidQuestId = 13,
        InvalidQuestState = 14,
        NotEnoughGold = 15,
        InvalidMarchRequest = 17,
        CannotTeleportCity = 19,
        CannotExceedHeroEnergyCap = 20,
        NotEnoughHeroEnergy = 21,
        MarchArmyCapacityReached = 22,

        MarchPrerequisitesNotSatisfied = 23, 
        InvalidItemId = 24,
        NotEnoughMaterials = 25,
        ItemOnTopLevel = 26,

        FuseQueueIsNotEmpty = 27,
        ChestIsNotReady = 28,
        UnfinishedDailyQuestsArePresent = 29,

        CraftRecipeNotFullfilled = 30,
        CraftQueueIsNotEmpty = 31,
        HeroLevelTooLow = 32,

        NotEnoughSilver = 33,
        InvalidItemStatus = 34,

        NoFreeGemSlots = 35,
        NotEnoughGems = 36,
        GemFuseRarityTooHigh = 44,
        GemSlotNotEmpty = 46,
        InvalidGemSlot = 47,

        InvalidReportId = 37,
        ReportAlreadyRead = 38,    

        CannotApplyItem = 39,
        ItemNotFound = 40,
        CantCraftEquippedItem = 41,

        NotSupportedMethod = 42,
        InvalidTimer = 43,
        InvalidLoginToken = 45,

        InternalServerError = 50,

        TrainQueueSizeExceeded = 51,
        NotEnoughItems = 52,

        AllianceWithSameNameAlreadyExists = 53,
        CannotCreateAlliance = 54,
        AlreadyInAlliance = 55,
        IncorrectAllianceSubmissionType = 56,
        SubmissionRequestAlreadySent = 57,

        InvalidAllianceId = 58,
        AlreadyAMemberOfAlliance = 59,

        IsNotMemberOfAlliance = 60,
        UnknownUser = 61,
        UserAlreadyRegistered = 62,
        UserIsOffline = 63,

        CantQuitAlliance = 64,

        RequestedAndActualAdmissionTypesAreEqual = 65,
        AllianceFull = 66,
        OperationNotAllowed = 67,

        CannotJoinAlliance = 68,
        InvalidRequestId = 69,

        CannotAcceptUserRequest = 70,

        InvalidAllianceWallMessageId = 71,
        DuplicateRpcCall = 72,

        CannotInviteUser = 73,
        InvalidInvitationId = 74,
        DuplicateMessage = 75,
        InvalidRequest = 76,
        InvitationNotFound = 77,
        OperationTimedOut = 78,
        InvalidInviteId = 79,
        AllianceWithSameTagAlreadyExists = 80,

        ProductAlreadyConsumed = 81,
        InvalidProductId = 82,

        CannotDismantleEquippedItem = 83,

        ReinforcementIsTooHuge = 84,
        InvalidReinforcementId = 85,

        HelpAlreadyRequested = 86,
        AlreadyHelped = 87,
        CantHelpSelf = 88,
        MaxHelpReached = 89,
        CantRequestHelp = 90,
        InvalidHelpRequestId = 91,

        UnsupportedApiVersion = 93,
        UnsupportedClientVersion = 94,

        /// <summary>
        /// InvalidToken is 92 even though it comes after 93 and 94; only the number goes on the
        /// wire, so its place in the list has no effect.
        /// </summary>
        InvalidToken = 92,

        ChiefCantQuitAlliance = 95,
        LastMemberCantQuitAlliance = 96,

        CantBoostMarch = 97,
        CannotCancel = 98, // Когда марш где-нибудь зафиксирован и его нельзя отменить секунд 15

        JointAttackAlreadyExists = 99,
        InvalidJointAttackId = 100,
        JointAttackHasAlreadyStarted = 101,
        JointAttackFull = 102,
        JointAttackParticipantAlreadySent = 103,

        UserIsBlocked = 104,
        CheifIsTheOnlyMemberLeft = 105,


        CantAttackAllianceMate = 106,


        NoCardDeleteBuilding = 107, //Нет карточки удаления построек
        BuildQueueIsNotEmpty = 108, 
        InvalidSkinId = 109,
        InvalidAvatarId = 110,

        JointAttackImmediateStartPrerequisitesNotSatisfied = 111,

        BeastsMarchArmyCapacityReached = 112,
        CantBoostTimer = 113,

        NameShouldBeUnique  = 114,

        NoSocialLink = 115,
        CantAttackShieldedCity = 116,
        LandmarksLimitReached  = 117,
        LandmarkAlreadyExists = 118,
        CannotParticipateInOwnJointAttack = 119, //Атаковать себя нельзя
        UserIsBanned = 120,
        ServerMaintenance = 121,

        CannotSendBeastInJointAttack = 122,
        CannotSendBeastInReinforcement = 123,

        ServerIsUnreachable = 124,
        NoInternetConnection = 125,

        InvalidShopItemId = 49,   // It seems should be renumbered to 126 but is still there in messages.bytes so I'm not renumbering it for some compatibility

        CantAttackOtherPlayerNpc = 127,

        OfferIsNotAvailable = 128,
        UnsupportedLanguage = 129,

        FreeShieldDurationIsLongerThanConstValue = 130, // Free shield can't be activated for so long.

        GachaChestNotYetClaimed = 131, // Gacha chest is open, so it can't be requested.
        GachaChestNothingToClaim = 132, // Gacha chest is empty, so you can't claim it.

        BannedFromChat = 133,
        NoBlamedUsers = 134, // I.E. Nobody should be blamed and no blamed message should be sent

        CantBanModerator = 135,
        CantBlameModerator = 136,

        CantRecallAllyReinforcement = 137,

        NotEnoughPrestigePoints = 138,
        NotEnoughLoyaltyPoints = 139,
        NotEnoughItemsInAlliancecShop = 140,
        CannotAddItemsToAllianceShop = 141,
        UserHasNoRightsToAddItemsToAllianceShop = 142,
        CannotBuyItemsFromAllianceShop = 143,
        CantDisbandAllianceWhenHoldingHall = 144,
        OperationNotSupportedForThisArguments = 145,

        CantDisbandAllianceWhenCvCParticipant = 146,

        ReferralProgramCitadelLevelExceeded = 147,
        ReferralProgramInvalidCode = 148,

        TriggeredOfferTypeValidationError = 149,
        TriggeredOfferTypeExceedsLimit = 150,
        TriggeredOfferTypeAlreadyFired = 151,
        TriggeredOfferTypeMissedParams = 152,
        AccountExpired = 154,
        AccountRemovedAndUnableToRestore = 155,
        ConnectionLost = 160,
        FacebookLoginError = 161,
        MovingFailed = 163,
        NotEnoughEquipmentInInventory = 166,
        NotEnoughResource = 168,
        ProductPurchaseValidationProductWasNeverPaid = 170,
    }

    [ProtoContract]
    public enum EventPriceType
    {
        SendResources = 1,
        SendArmy = 2,
    }

    [ProtoContract]
    public enum FailedMarchPrerequisitesId
    {
        MonsterLevelTooHigh = 1,
        HeroAway = 2,
        MarchCapacityReached = 3,
        UserCityBelowLevelOrNotInAlliance = 4,
        NotMemberOfAlliance = 5,
        ShrineOfWarNotBuilt = 6,
    }

    [ProtoContract]
    public enum FuseAction
    {
        FuseStarted = 1,
        FuseCompleted = 2,
    }

    [ProtoContract]
    public enum HealingQueueChangeKind
    {
        HealingQueueAdded = 1,
        HealingQueueRemoved = 2,
        Finished = HealingQueueRemoved,
    }

    [ProtoContract]
    public enum HeroAttackType
    {
        UsualAttack = 1,
        SerialAttack = 2,
    }

    [ProtoContract]
    public enum HeroTalentVisualGroup
    {
        Main = 1, //Базовые умения
        AgainstInvaders = 2, //Работа с пришельцами
        Hero = Main,
    };

    /// <summary>
    /// Gives requests that target a campaign quest or act one common shape, so shared code can read
    /// or set both ids without knowing the concrete message type.
    /// </summary>
    public interface ICampaignActOrQuestRequest
    {
        CampaignQuestId QuestId { get; set; }
        CampaignActId ActId { get; set; }
    }
    
    /// <summary>
    /// Lets report code get both sides' UserReportInfo through methods, whatever concrete report
    /// type holds them.
    /// </summary>
    public interface IBattleReport
    {
        UserReportInfo GetAttackerInfo();
        UserReportInfo GetDefenderInfo();
    }

    /// <summary>
    /// эссенциальная для клиента инфа про объект клетки
    /// </summary>
    public interface IEssentialKingdomCellObject
    {
        /// <summary>
        /// ObjectType, GeneratorKind and AllianceHallBonusKind are plain ints, so nothing at this
        /// level checks that they hold a defined value; every property has a setter, so an
        /// implementer can be filled in place.
        /// </summary>
        int ObjectType { get; set; } //as enum
        int ObjectLevel { get; set; }
        int MonsterKindId { get; set; }
        int GeneratorKind { get; set; } //as enum
        ulong MonsterHealth { get; set; }
        string CityName { get; set; }
        bool ShouldShowCityShield { get; set; }
        LastAttackData LastAttackData { get; set; }
        AllianceId CityAllianceId { get; set; }
        MarchId MarchId { get; set; }
        AllianceId MarchAllianceId { get; set; }
        AllianceHallId AllianceHallId { get; set; }
        AllianceId AllianceHallConqueror { get; set; }
        int AllianceHallBonusKind { get; set; }
    }

    /// <summary>
    /// для составных ответных сообщений
    /// </summary>
    public interface ICityBattleReport
    {
        bool AttackerWon { get; }
    }

    public interface IHeroInfo
    {
        HeroNameInfo NameInfo { get; }
        uint Level { get; }
        HeroSkinInfo SkinInfo { get; }
        MarchId InMarch { get; }
    }

    public interface ILadderParticipantInfo
    {
        /// <summary>
        /// The target is passed by ref, so an implementer writes into the caller's own variable,
        /// and may even replace it, instead of returning a new value; callers must pass an
        /// assignable variable.
        /// </summary>
        void FillParticipantInfo(ref LadderParticipantInfo participantInfo);
    }

    public interface IRequirementsProvider
    {
        /// <summary>
        /// Gold and TimeInSecs are unsigned, so a provider cannot report a negative amount or
        /// duration.
        /// </summary>
        List< Requirement > Requirements  { get; }
        ulong Gold { get; }
        ulong TimeInSecs { get; }
    }

    public interface ISupportsPaging
    {
        /// <summary>
        /// HasMore is the only paging member, so a paged response says whether another page follows
        /// but not how many.
        /// </summary>
        bool HasMore { get; }
    }

    public interface ITimerInfo
    {
        /// <summary>
        /// BoostSeconds is unsigned and so never negative; this interface does not fix the unit of
        /// StartTime and FinishTime.
        /// </summary>
        long StartTime { get; }
        long FinishTime { get; }
        ulong BoostSeconds { get; }
    }

    [ProtoContract]
    public enum IncomingAttackChangeAction
    {
        IncomingAttackAppeared = 1,
        IncomingAttackUpdated = 2,
        IncomingAttackDisappeared = 3,
        Completed = IncomingAttackDisappeared,
        Started = IncomingAttackAppeared,
        Updated = IncomingAttackUpdated,
    }

    [ProtoContract]
    public enum InventoryDeltaKind
    {
        /// <summary>
        /// The numbers 14 to 19 are unassigned: BoughtForGold jumps to 20, and every member after
        /// it is numbered explicitly.
        /// </summary>
        OtherDelta = 1,
        QuestOpenedDelta = 2,
        DailyChestOpenedDelta = 3,
        LokiChestOpenedDelta = 4,
        LootChestOpenedDelta = 5,
        CraftFinishedDelta = 6,
        FuseFinishedDelta = 7,
        CardAppliedDelta = 8,
        MarchArrivedDelta = 9,
        PurchasedDelta = 10,
        LadderDelta = 11,
        ConvoyArrivedDelta = 12,
        CombineFinishedDelta = 13,
        BoughtForGold = 20,
        CampaignQuestClaimed = 21,
        SatelliteCheckReward = 22,
        InventoryDeltaKindReserved4 = 23, // не использую, а то с клиентом будут проблемы
        SurveyFilledDelta = 24,
        GachaChestApplied = 25,
        CardApplied = CardAppliedDelta,
        ConvoyCollection = ConvoyArrivedDelta,
        CraftSuccessful = CraftFinishedDelta,
        DailyQuestCollected = LokiChestOpenedDelta,
        DailyQuestCollection = QuestOpenedDelta,
        DailyQuestEscalated = DailyChestOpenedDelta,
        GemFused = FuseFinishedDelta,
        GemFusingCollection = CombineFinishedDelta,
        GoldShopPurchase = BoughtForGold,
        IngameChestUnlocking = GachaChestApplied,
        LootChestOpened = LootChestOpenedDelta,
        MarchRewardCollection = MarchArrivedDelta,
        MoneyCollectionForReal = PurchasedDelta,
        SkirmishReward = LadderDelta,
        TimerChestPayment = 40,
    }

    /// <summary>
    /// categories of items available
    /// </summary>        
    public enum ItemKind : byte
    {
        /// <summary>
        /// Backed by byte and not marked ProtoContract, so values must stay in 0 to 255. Each group
        /// starts at an explicit number that equals what implicit counting would already give, and
        /// the members in between take the next integer: CardStone is 9, CardGold 13. Inserting a
        /// member inside a group shifts the rest of that group onto the next group's start; for
        /// example, a new card after CardFood pushes CardGold to 14, the same value as
        /// CardVipPoints.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Food through Gold use 1 to 6 in the same order as ResourceType, so those members share
        /// numbers; the card group below repeats that order with 7 added, from CardFood 8 to
        /// CardGold 13.
        /// </summary>
        Food = 1, Stone = 2, Iron = 3, Wood = 4, Silver = 5, Gold = 6, Drafts = 7,

        CardFood = 8, CardStone, CardIron, CardWood, CardSilver, CardGold,

        CardVipPoints = 14, CardVipTime, CardHeroEnergy, CardXP,

        CardTeleport = 18, CardRandomTeleport, CardRevertTeleport, CardMoveToDifferentKingdom,

        CardChangeHeroName = 22, CardChangePlayerName, CardChangePlayerAvatar, CardChangeCityName, CardChangeAllianceName, CardChangeAllianceBanner,

        CardMarchSpeed = 28,
        CardChangeHero = 29, CardDeleteBuilding, CardHeroPointsReset, CardRefreshDailyQuest, CardRefreshClanQuest, CardRefreshVipQuest,

        CardAddInventorySlot = 35,
        CardGroupAttackSlot,
        CardTimeBoost,
        CardMarchBoost,
        CardRecallMarch,
        CardIncreaseLandmarksLimit,

        Equipment = 41,
        Material,
        Gem,
        Booster,

        VipPoints = 45,
        Knife, Loot,
        Tech,
        Talent,

        Beasts = 50,
        Infantry,
        Cavalry,
        Archers,
        Siege,
        Spies,

        XP = 56,
        Energy,
        Influence,

        HeroSkillPoints = 59,
        HeroSkillPointsInvaders = 60,

        /// <summary>
        /// LoyaltyPoints and PrestigePoints have no explicit value and become 61 and 62, which
        /// leaves 63 free for CvCKingdomTeleportCard.
        /// </summary>
        LoyaltyPoints,
        PrestigePoints,

        CvCKingdomTeleportCard = 63,
        CvCKingdomReturnCard = 64,
        AddSexMenu = 65,
        AddSexWomen = 66,
        ArmyRefreshTime = 67,
        ArtilleryNoiseCard = 68,
        BasicBoosterAlliance = 69,
        BasicBoosterSeaBattle = 70,
        BasicBoosterVip = 71,
        Bombs = 72,
        BoosterAgriculture = 73,
        BoosterConstruction = 74,
        BoosterExcavation = 75,
        BoosterGiftBags = 76,
        BoosterManufactury = 77,
        BoosterRunicCarving = 78,
        BoosterTraining = 79,
        Brick = 80,
        BuildingRefreshTime = 81,
        CMax = 82,
        CMid = 83,
        CMin = 84,
        CaptainMask = 85,
        Card_Artisan_Tier1 = 86,
        Card_Artisan_Tier2 = 87,
        Card_Artisan_Tier3 = 88,
        Card_Artisan_Tier4 = 89,
        Card_Artisan_Tier5 = 90,
        Card_Artisan_Tier6 = 91,
        Card_Fortifier = 92,
        Card_Gunpowder_Tier1 = 93,
        Card_Gunpowder_Tier2 = 94,
        Card_Gunpowder_Tier3 = 95,
        Card_Gunpowder_Tier4 = 96,
        Card_Gunpowder_Tier5 = 97,
        Card_Gunpowder_Tier6 = 98,
        Card_Penpal_Club = 99,
        Card_Quarrelsome_Irritator = 100,
        Card_Secret_Society_Follower = 101,
        Card_VIP = 102,
        Card_VIP_Trial = 103,
        Card_Warlord = 104,
        Cards = 105,
        CashBags = 106,
        ChampionExperienced = 107,
        ChampionLegionary = 108,
        ChampionMilitia = 109,
        ChampionNoble = 110,
        ChampionVeteran = 111,
        ChangeSkinCards = 112,
        ChangeUserNameCard = 113,
        Chute = 114,
        ClnFlagColor = 115,
        Container = 116,
        Crop = 117,
        CustomItem = 118,
        Diamond = 119,
        DoctoriesRefreshTime = 120,
        EquipmentBakelite = 121,
        EquipmentBarAlginate = 122,
        EquipmentCelluloid = 123,
        EquipmentChest = 124,
        EquipmentCottonJersey = 125,
        EquipmentEbonite = 126,
        EquipmentElementize = 127,
        EquipmentFibreglass = 128,
        EquipmentLevelIncreaser = 129,
        EquipmentLevelIncreaserTooExpensive = 130,
        EquipmentPicric = 131,
        EquipmentSmokelessPowder = 132,
        ExtraEnergy = 133,
        Fish = 134,
        GoldGong = 135,
        HMax = 136,
        HMid = 137,
        HMin = 138,
        Heal = 139,
        HeroEquipment = 140,
        HeroEquipmentChest = 141,
        HeroItem = 142,
        LootContainer = 143,
        Misc = 144,
        Pawn = 145,
        PushPackage = 146,
        PvPKey = 147,
        RenameMeCard = 148,
        ResetSkill = 149,
        Resource = 150,
        ResourceContainer = 151,
        Ruby = 152,
        Sentry = 153,
        SkillNode = 154,
        Skin1 = 155,
        Skin2 = 156,
        Skin3 = 157,
        Skin4 = 158,
        Skin5 = 159,
        StockpileLimitIncreasingBooster = 160,
        Torpedoes = 161,
        Translator = 162,
        TravelPermission = 163,
        VipItem = 164,
        VipTicket = 165,
        VipTime = 166,
        WoodenStuff = 167,
    }

    [ProtoContract]
    public enum ItemRarityKind
    {
        /// <summary>
        /// None is 0, the default, and the rarities rise by one from Simple (1) to Legendary (6).
        /// </summary>
        None = 0,
        Simple = 1,
        Usual = 2,
        Unusual = 3,
        Rare = 4,
        Epic = 5,
        Legendary = 6,
        Common = None,
        Demigod = Legendary,
        Generic = None,
        M = Legendary,
        Mythic = Legendary,
        Perfect = Unusual,
        Uncommon = Usual,
        Unique = Usual,
        Unknown = None,
    }

    [ProtoContract]
    public enum JointAttackStartSpan
    {
        /// <summary>
        /// The values are positions, not minutes or hours: In1Hour is 4 and In8Hour is 5, so
        /// turning one into a time span takes an explicit mapping.
        /// </summary>
        In10Minutes = 1,
        In20Minutes = 2,
        in30Minutes = 3,
        In1Hour = 4,
        In8Hour = 5,
        Immediatly = 6,
        Long = 7,
    }

    [ProtoContract]
    public enum JointAttackState
    {
        PreparingForAttack = 1,  //копим силы на атаку
        MovingToTarget = 2, //выступили в поход
        Forming = PreparingForAttack,
        OnTour = MovingToTarget,
    }

    [ProtoContract]
    public enum KingdomCellGeneratorType
    {
        /// <summary>
        /// The resource order differs from ResourceType: here Wood is 2 and Stone 4, there Stone is
        /// 2 and Wood 4. Casting the number from one enum to the other would swap those two, while
        /// Food, Iron, Silver and Gold line up, so convert by name.
        /// </summary>
        EmptyGenerator = 0,
        FoodGenerator = 1,
        WoodGenerator = 2,
        IronGenerator = 3,
        StoneGenerator = 4,
        SilverGenerator = 5,
        GoldGenerator = 6,
        Binnacle = 7,
        Bonus = 8,
        Critter = 10,
        Fleet = 13,
        MetalCabin = 23,
        MetalLaboratory = 24,
        MetalRancho = 25,
        Monster = 26,
        Navy = 27,
        Siniestro = 30,
        Tavern = 32,
    }

    [ProtoContract]
    public enum KingdomCellObjectType
    {
        EmptyKingdomCell = 0,
        ResourceGenerator = 1,
        UserCity = 2,
        Monster = 3,
        AllianceHall = 4,
        NPCVillage = 5,
        NPCOrcs = 6,
        PassiveRuins = 7,
        SatelliteCity = 8, // сателитный город. Он виден только владельцу.
        NpcCitadel = 9,
        GhostCity = 10, // город пользователя в Ghost состоянии
        QuestHero = 11,
        AllianceTemple = 14,
        Castle = 16,
        Fortpost = 22,
        Fortress = 23,
        Home = 27,
        KingdomHall = 30,
        Npc = 36,
        Object = 39,
        StatueUnion = 49,
        UnloadedRuins = 52,
        Village = 53,
    }

    [ProtoContract]
    public enum KingdomMarkerType
    {
        Red = 0,
        Green = 1,
        Purple = 2,
        /// <summary>
        /// The number 3 is unassigned: Purple is 2 and Orange 4.
        /// </summary>
        Orange = 4,
        Blue = 5,
        None = 6,
        Shine = 7,
    }

    [ProtoContract]
    public enum LadderGoalKind
    {
        /// <summary>
        /// The members count on from 0, so TrainArmy is 6 and FightForAllianceHall 7, and the
        /// explicit 8 on CvCLadderEvent matches that count.
        /// </summary>
        ResourcesGoal = 0, InvadersGoal, OpponentsGoal, InfluenceGoal, PowerGoal, QuestsGoal, TrainArmy, FightForAllianceHall,
        CvCLadderEvent = 8,
        DestroyVillages = 9,
    }

    [ProtoContract]
    public enum LadderParticipantKind
    {
        AllianceParticipantKind = 1,
        UserParticipantKind = 2,
        // The shorter names the ladder screens give the same two kinds.
        Alliance = AllianceParticipantKind,
        Individual = UserParticipantKind,
        Logistics = 5,
    }

    [ProtoContract]
    public enum LadderTimeKind
    {
        EndedLadder = 1,
        ActiveLadder = 2,
        UpcomingLadder = 3,
        // The other names callers give the same three times: the calendar's archived, active and upcoming
        // lists, the events list's sections, and the timer that counts to a ladder's end or start.
        Archived = EndedLadder,
        Forever = EndedLadder,
        Active = ActiveLadder,
        InProgress = ActiveLadder,
        ActionEvent = ActiveLadder,
        Permanent = ActiveLadder,
        EventEnd = ActiveLadder,
        Upcoming = UpcomingLadder,
        EventStart = UpcomingLadder,
    }

    [ProtoContract]
    public enum LanguageKind
    {
        /// <summary>
        /// Each member shares its number with the LanguageKindShort member in the same place, from
        /// English and En at 0 to Belarusian and Be at 17, so the two convert by casting.
        /// </summary>
        English = 0,
        Russian = 1,
        Spanish = 2,
        German = 3,
        French = 4,
        Italian = 5,
        Japanese = 6,
        Korean = 7,
        Turkish = 8,
        Swedish = 9,
        Norwegian = 10,
        Ukrainian = 11,
        Portuguese = 12,
        Filipino = 13,
        Persian = 14,
        Hindi = 15,
        Hebrew = 16,
        Belarusian = 17,
    }

    [ProtoContract]
    public enum LanguageKindShort
    {
        /// <summary>
        /// The Name set by ProtoEnum is the name protobuf-net gives the member in generated
        /// schemas; the wire still carries the number.
        /// </summary>
        [ProtoEnum(Name = "en")]
        En = 0,
        [ProtoEnum(Name = "ru")]
        Ru = 1,
        [ProtoEnum(Name = "es")]
        Es = 2,
        [ProtoEnum(Name = "de")]
        De = 3,
        [ProtoEnum(Name = "fr")]
        Fr = 4,
        [ProtoEnum(Name = "it")]
        It = 5,
        [ProtoEnum(Name = "ja")]
        Ja = 6,
        [ProtoEnum(Name = "ko")]
        Ko = 7,
        [ProtoEnum(Name = "tr")]
        Tr = 8,
        [ProtoEnum(Name = "sv")]
        Sv = 9,
        [ProtoEnum(Name = "no")]
        No = 10,
        [ProtoEnum(Name = "uk")]
        Uk = 11,
        [ProtoEnum(Name = "pt")]
        Pt = 12,
        [ProtoEnum(Name = "tl")]
        Tl = 13,
        [ProtoEnum(Name = "fa")]
        Fa = 14,
        [ProtoEnum(Name = "hi")]
        Hi = 15,
        [ProtoEnum(Name = "iw")]
        Iw = 16,
        [ProtoEnum(Name = "be")]
        Be = 17,
    }

    [ProtoContract]
    public enum LeagueType
    {
        /// <summary>
        /// League1 is fixed at 1 and the rest count up, so League6 is 6 and UndefinedLeague 7; no
        /// member is 0, the default.
        /// </summary>
        League1 = 1,
        League2,
        League3,
        League4,
        League5,
        League6,
        UndefinedLeague,
        ClanWars = 8,
        Granite = 9,
        NoAlliance = 10,
        Primary = 11,
    }

    [ProtoContract]
    public enum MaintenanceNotificationType
    {
        MaintenanceWorks = 0,
    }

    [ProtoContract]
    public enum MarchCollectedLootFrom
    {
        City = 1, ResourcePoint = 2, UndefinedSource = 3, MonsterBattle = 4
    }

    [ProtoContract]
    public enum MarchKind
    {
        ArmyMarch = 1,
        TradeConvoyMarch = 2,
        HeroMarch = 3,
        ReinforcingMarch = 4, // "подкрепляющий", "вспомогательный"
        SpyMarch = 5,
        JoinAttackMarch = 6,
        JointAttackParticipantMarch = 7,
        BATTLE = 12,
        Deposit = 16,
        Gather = 17,
        IncomingAttack = 18,
        KILLBOUNTY_BATTLE = 20,
        MarchToRentObject = 22,
        Pillage = 25,
        RESOURCES = 26,
        ReturnHome = 28,
    }

    [ProtoContract]
    public enum MarchState
    {
        MovingForward = 1,         // движение к цели
        MovingBackward = 2,        // движение домой
        Gathering = 3,             // сбор ресурсов
        Camping = 4,               // возвращение из похода
        /// <summary>
        /// The number 5 is unassigned: Camping is 4 and Returned 6.
        /// </summary>
        Returned = 6,
        Undefined = 7,
        Engaged = 8,
        WaitingForCellInfo = 9,
        WaitingForCollectedLoot = 10,
        FightingMonster = 11,
        Reinforcing = 12,

        MovingInJointAttack = 13,
        WaitingForJointAttackResults = 14,

        SiegingSatelliteCity = 15,
        Approaching = MovingBackward,
        Arrived = 17,
        Attack = MovingForward,
        AttackReturned = Returned,
        Backing = MovingBackward,
        BuildingOutpost = 21,
        Createwaiting = Camping,
        Destroyed = Returned,
        Finished = Returned,
        Garrisoned = Reinforcing,
        Harvesting = Gathering,
        Marching = MovingForward,
        MarchingBack = MovingBackward,
        MoveToBase = MovingBackward,
        MoveToTarget = MovingForward,
        OnTarget = Gathering,
        OnTargetLocation = Engaged,
        OnTheWay = MovingForward,
        OnWayBack = MovingBackward,
        OnWayForward = MovingForward,
        OutpostOnTheWay = 36,
        Preparing = MovingForward,
        ReadyToBack = 38,
        ReinforcementReturning = Returned,
        Reinforcment = Reinforcing,
        Relocate = 41,
        Removed = Returned,
        ReturnHome = MovingBackward,
        ReturnedHomeAndGarrisoned = Camping,
        Returning = MovingBackward,
        Scouting = 46,
        Shelf = MovingBackward,
        ToTarget = MovingForward,
        Waiting = Gathering,
    }

    [ProtoContract]
    public enum MarchTargetKind
    {
        /// <summary>
        /// Counting from 0 gives UserTargetKind 1, AllianceHallTargetKind 2, Npc 3 and
        /// NpcCitadelTargetKind 4.
        /// </summary>
        UndefinedTargetKind = 0, UserTargetKind, AllianceHallTargetKind, Npc, NpcCitadelTargetKind,
        AllianceHall = AllianceHallTargetKind,
        User = UserTargetKind,
    }

    public enum NatureOfUnit
    {
        /// <summary>
        /// Unlike most enums here it is not marked ProtoContract.
        /// </summary>
        Warrior = 1,
        Beast = 2,
        Spy = 3
    };

    [ProtoContract]
    public enum NpcCitadelState
    {
        Neutral = 1,
        Ally = 2,
        Hostile = 3,
    }

    [ProtoContract]
    public enum NpcKind
    {
        NpcOrc = 0, NpcVillage = 1, NpcRuins = 2, NpcPassiveRuins = 3, NpcCitadelKind = 4
    }

    [ProtoContract]
    public enum PassiveRuinState
    {
        GeneratingReinforcements = 1, InDecline = 2,
    }

    //Prefix
    public enum Pf
    {
        /// <summary>
        /// Members count from 0 in order, so _ is 0 and p is 7; names are case-sensitive, so M (2)
        /// and m (4) are different members.
        /// </summary>
        _, K, M, B, m, h, d, p,
        None = _,
    }

    [ProtoContract]
    public enum PlayerRoleInBattle
    {
        /// <summary>
        /// Offence is 1 and the rest count up: Defence 2, OffenceAid 3, DefenceAid 4.
        /// </summary>
        Offence = 1, Defence, OffenceAid, DefenceAid
    }

    [ProtoContract]
    public enum PriceTier
    {
        /// <summary>
        /// A tier's number is its position, not its price: Price5 is 4 and Price10 is 5. Price15 is
        /// fixed at 7, so 6 is unassigned, and counting goes on from there to Free at 13.
        /// </summary>
        Price1 = 1, //1centDollar
        Price2, //2centsDollar
        Price3, //3centsDollar
        Price5, //5centsDollar
        Price10, //10centsDollar
        Price15 = 7, //15centsDollar
        Price20, //20centsDollar
        Price30, //30centsDollar
        Price45, //45centsDollar
        Price59, //59centsDollar
        Price99, //99centsDollar
        Free,
        Tier1 = 14,
        Tier1_AndroidOnly = 15,
        Tier2 = 16,
        Tier2_AndroidOnly = 17,
        Tier3 = 18,
        Tier3_IOSOnly = 19,
        Tier4 = 20,
        Tier4_IOSOnly = 21,
        Tier5 = 22,
        Tier6 = 23,
        Tier6_IOSOnly = 24,
    };

    [ProtoContract]
    public enum ProviderKind
    {
        /// <summary>
        /// UndefinedProvider takes 1, so no member is 0; counting runs to SatelliteProvider at 14.
        /// </summary>
        UndefinedProvider = 1,
        ResearchProvider,
        HeroTalentProvider,
        BuildingProvider,
        KingdomEventProvider,
        HeroEquipmentProvider,
        BoostCardProvider,
        VipProvider,
        OverallCityProvider,
        ArmyProvider,
        DefaultProvider,
        SetProvider,
        AllianceHallProvider,
        SatelliteProvider,
    }

    [ProtoContract]
    public enum PurposeMismatchCause
    {
        /// <summary>
        /// Members count from 0 up to CantAttackAlliedAllianceHall at 18.
        /// CantAttackAllianceHallWithShield is fixed at 20, so 19 is unassigned, and
        /// CantAttackOthersNPC follows as 21. Inserting a member among the counted ones renumbers
        /// every counted member after it, changing what goes on the wire; a second insertion would
        /// push CantAttackAlliedAllianceHall onto 20.
        /// </summary>
        UndefinedCause = 0,
        ServerError,
        SameAlliance,
        JointAttackEnded,
        RemovedFromJointAttack,
        JointAttackCancelled,
        TroopsRecalledByParticipant,
        CantAttackCityWithShield,
        CantFightWithActiveShield,
        ReinforcementReceiverIsInDifferentAlliance,
        NoMoreFreeReinforcementSlots,
        CantParticipateInJointAttackWithActiveShield,
        CantSendReinforcementToAllianceHallWithActiveShield,
        TargetCellIsEmpty,
        ResourceDepositIsAlreadyOccupiedByAlly,
        TargetUserWasntAbleToReceiveResources,
        CantAttackAlliedCity,
        CantInteractWithAllianceHallWhileNotInAlliance,
        CantAttackAlliedAllianceHall,
        CantAttackAllianceHallWithShield = 20,
        CantAttackOthersNPC
    };

    [ProtoContract]
    public enum QuestTrigger
    {
        BuildTrigger = 1,
        TrainTrigger = 2,
        ResearchTrigger = 3,
        Build = BuildTrigger,
        BuildUpgrade = BuildTrigger,
        BuildingConstructionFinished = BuildTrigger,
        BuildingEvent = BuildTrigger,
        BuyCombatUnit = TrainTrigger,
        FinishBuilding = BuildTrigger,
        Research = ResearchTrigger,
        ResearchUpgrade = ResearchTrigger,
        Tech = ResearchTrigger,
        Train = TrainTrigger,
        TroopsTrain = TrainTrigger,
        Upgrade = BuildTrigger,
    }

    [ProtoContract]
    public enum ReinforcementUpdateActionKind
    {
        ReinforcementArrived = 1,
        ReinforcementUpdated = 2,
        ReinforcemntDeparted = 3,
        ADDED = ReinforcementArrived,
        REMOVED = ReinforcemntDeparted,
        UPDATED = ReinforcementUpdated,
    }

    [ProtoContract]
    public enum ReportInfoKind
    {
        UserReportInfoKind = 1,
        AllianceHallReportInfoKind
    }

    [ProtoContract]
    public enum ReportKind
    {
        /// <summary>
        /// The numbers fall into bands: battle, march and espionage reports below 100, personal and
        /// event notices from 1001, alliance notices from 1101, alliance hall from 1200, satellites
        /// from 1300, and later kinds from 2001. JointAttackReportKind (9) is listed after
        /// EspionageReportKind (10); 5 and 1109 are unassigned.
        /// </summary>
        Unspecified = 0,
        FieldReportKind = 1,
        SiegeReportKind = 2,
        MonsterReportKind = 3,
        ResourceGatheringReportKind = 4,
        ReinforcementReportKind = 6,
        TradeReportKind = 7,
        MarchPurposeMismatchKind = 8,
        EspionageReportKind = 10,
        JointAttackReportKind = 9,
        AllianceHallTradeReportKind = 11,
        AllianceHallSiegeReportKind = 12,
        AllianceHallJointAttackReportKind = 13,
        AllianceHallEspionageReportKind = 14,
        NPCSiegeReportKind = 15,
        NPCEspionageReportKind = 16,
        RuinEspionageReportKind = 17,
        RuinSiegeReportKind = 18,
        SatelliteBattleReportKind = 19,
        NpcCitadelJointAttackBattleReport = 20,

        NpcRuinSiegeReportKind = 21,


        PersonalEventGoalReportKind = 1001,
        AllianceEventGoalReportKind = 1002,
        PersonalLadderWinReportKind = 1003,
        AllianceLadderWinReportKind = 1004,
        WelcomeBackReportKind = 1005,
        ChatBanReportKind = 1006,

        AllianceInvitationReportKind = 1101,
        AllianceJoinedReportKind = 1102,
        AllianceMembersMessageReportKind = 1103,
        AllianceWallMessageReportKind = 1104,
        AllianceRankChangedReportKind = 1105,
        AllianceDisbandReportKind = 1106,
        AllianceLeftReportKind = 1107,
        AllianceExpelledFromReportKind = 1108,
        AllianceChiefChangedReportKind = 1110,

        AllianceHallLostReportKind = 1200,
        AllianceHallConqueredReportKind = 1201,

        SatelliteCapturedByEnemyReportKind = 1300,
        SatelliteBrokeFreeReportKind = 1301,
        SatelliteCapturedReportKind = 1302,

        ChiefReportMembershipChanged = 2001,

        CvCEventGoalReportKind = 2002,
        CvCStageReportKind = 2003,
        CvCTournamentReportKind = 2004,

        ReferralProgramCompletedReportKind = 2005,
        ReferralProgramMilestoneAchievedReportKind = 2006,
        ReferralProgramCompletedByMyCodeReportKind = 2007,
        BankTransferIncome = 2013,
        BankTransferOutcome = 2014,
        BattleAttack = 2015,
        PirateBattle = 2051,
        SakAttack = 2064,
        SakRaid = 2065,
    }

    [ProtoContract]
    public enum RequirementType
    {
        InventoryRequirement = 1,
        BuildingRequirement = 2,
        ResearchRequirement = 3,
        HeroTalentRequirements = 4,
    }

    [ProtoContract]
    public enum ResearchAction
    {
        ResearchStarted = 1,
        ResearchFinished = 2,
        ResearchCancelled = 3,
        Skip = 4,
    }

    [ProtoContract]
    public enum ResearchState
    {
        ResearchNormal = 0, ResearchUpgrading = 1,
        Completed = ResearchNormal,
        Constraint = ResearchNormal,
        Finished = ResearchNormal,
        Idle = ResearchNormal,
        InProcess = ResearchUpgrading,
        InProgress = ResearchUpgrading,
        NotStarted = ResearchNormal,
        Upgrades = ResearchUpgrading,
        Upgrading = ResearchUpgrading,
    }

    [ProtoContract]
    public enum ResearchVisualGroup
    {
        Economy = 0, Espionage, Military, Research, Invaders, Beast,
    }

    [ProtoContract]
    public enum ResourceChangeType
    {
        ProducedInTown = 1,
        ProducedInResourceLocations = 2,
        ReceivedForCompletingTasks = 3, // Is not used but reserved for compatibility reasons.
        ReceivedForCompletingQuests = 4,
        ReceivedFromClansmen = 5,
        StolenFromOtherPlayers = 6,
        SpentOnBuildings = 7,
        SpentOnTraining = 8,
        /// <summary>
        /// The number 9 is unassigned: SpentOnTraining is 8 and SpentOnResearches 10.
        /// </summary>
        SpentOnResearches = 10,
        SentToAllianceMates = 11,
        StolenByOtherPlayers = 12,
    }

    [ProtoContract]
    public enum ResourceSpotKind
    {
        /// <summary>
        /// Food through Gold share KingdomCellGeneratorType's numbers (Wood 2, Stone 4), not
        /// ResourceType's order; InvaderSpot at 7 has no generator counterpart.
        /// </summary>
        InvalidSpot = 0,
        FoodSpot = 1,
        WoodSpot = 2,
        IronSpot = 3,
        StoneSpot = 4,
        SilverSpot = 5,
        GoldSpot = 6,
        InvaderSpot = 7,
    }

    [ProtoContract]
    public enum ResourceType
    {
        /// <summary>
        /// Uses the same numbers as ItemKind's Food to Gold members (1 to 6); UnknownResource is 0,
        /// the default.
        /// </summary>
        UnknownResource = 0, Food = 1, Stone = 2, Iron = 3, Wood = 4, Silver = 5, Gold = 6,
        AnyCrystal = UnknownResource,
        Coin = UnknownResource,
        Deuteronium = UnknownResource,
        Equipment = UnknownResource,
        Gem = UnknownResource,
        GoldGong = UnknownResource,
        Resources = UnknownResource,
    }

    [ProtoContract]
    public enum RpcMessageType
    {
        Call = 1,        // Клиент вызывает сервер.
        Response = 2,    // Сервер отвечает.
        Notification = 3, // Сервер самостоятельно уведомляет клиента о чем-то (например, о новых событиях).
        Request = Call,
    }

    [ProtoContract]
    public enum SatelliteCheckResponseCode
    {
        /// <summary>
        /// NegativeResponse is 0, the default, so an unset code reads as negative.
        /// </summary>
        NegativeResponse = 0,
        PositiveResponse = 1,
    }

    [ProtoContract]
    public enum SatelliteEventType
    {
        UndefinedAction = 0,
        Tribute = 1,
        Trade = 2,
        Dilemma = 3,
        Uprising  = 4
    }

    [ProtoContract]
    public enum SatelliteLostCause
    {
        UprisedCause = 1,
        CapturedCause = 2,
        AbandonedCause = 3
    }

    [ProtoContract]
    public enum SubmissionType
    {
        Incoming = 1,
        Sent = 2,
        BySubmitter = Sent,
        In = Incoming,
        Out = Sent,
        ReceivedInvitation = Incoming,
    }

    [ProtoContract]
    public enum SurveyQuestionType
    {
        /// <summary>
        /// Starts at 1, so 0 names no question type.
        /// </summary>
        Radio = 1,
        CheckBox = 2,
        Rate = 3,
        CommentOnly = 4,
        SurveyQuestionTypeFreeQuestion = 6,
    }
}
