/*
 * Defines protobuf-serializable enums for message payloads: timer kinds, triggered offer kinds and
 * VIP state changes. protobuf-net writes an enum as its integer value, so each number here is part
 * of the wire format that server and client share, and no number may be changed or reused.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum TimerKind
    {
        HiddenTimer = 0,
        BuildTimer = 0x1,
        TrainTimer = 0x2,
        /// <summary>
        /// This member is declared out of numeric order: 0xF comes after 0xE, and the joint-attack
        /// timers continue from 0x10.
        /// </summary>
        BeastsTrainTimer = 0xF,
        ResearchTimer = 0x3,
        MarchTimer = 0x4,
        DailyQuestTimer = 0x5,
        DailyQuestRefresh = 0x6,
        CraftTimer = 0x7,
        HealTimer = 0x8,
        SustainedAttackTimer = 0x9,
        DailyChestReset = 0xA,
        DailyChestOpen = 0xB,
        Vip = 0xC,
        FuseTimer = 0xD,
        CardBoosterTimer = 0xE,
        WaitingForJointAttackStartTimer = 0x10,
        MarchingInJointAttackTimer = 0x11,
        ArmyTrain = 18,
        Build = 19,
        BuildUp = 20,
        BuildUpFortification = 21,
        BuildUpShrineOfFortune = 22,
        Builder = 23,
        Building = 24,
        COMBAT_UNIT_TRAINING = 25,
        City = 26,
        Construction = 27,
        Craft = 28,
        CraftRing = 29,
        CraftWeapon = 30,
        CreateBuildingTimer = 31,
        DailyQuestActiveEvent = 32,
        DailyQuestInProgress = 33,
        DaughterCityCreation = 34,
        EmbassyUnitsHeal = 35,
        Envoy = 36,
        Flourishing = 37,
        FreeShield = 38,
        Fuse = 39,
        HatchEggCommon = 40,
        HatchEggEpic = 41,
        HatchEggLegendary = 42,
        HatchEggRare = 43,
        Heal = 44,
        Healing = 45,
        HeroQuest = 46,
        HeroTraining = 47,
        Hospital = 48,
        HospitalOpened = 49,
        INDIVIDUAL_UNIT_SQUAD_TRAINING = 50,
        ImproveBuilding = 51,
        JointAttack = 52,
        Laboratory = 53,
        Library = 54,
        LimboGameTurn = 55,
        MakeRug = 56,
        March = 57,
        NewCitizensNotification = 58,
        NpcUnitHire = 59,
        OnslaughtWindow = 60,
        PathakaGame = 61,
        PlayerShop = 62,
        ProduceMilitary = 63,
        ProduceMilitary2 = 64,
        RaidForming = 65,
        RebuildTower = 66,
        Reseach = 67,
        Research = 68,
        ResearchElement = 69,
        ResourceHire = 70,
        ShipRepair = 71,
        SpecResourceProduction = 72,
        TimerKindConstructing = 73,
        TrainBeast = 74,
        TrainBeasts = 75,
        TrainUnit = 76,
        TreasureProduction = 77,
        TroopsRaising = 78,
        TroopsTraining = 79,
        Unknown = 80,
        Upgrade = 81,
        UserCoinsCollectionNotification = 82,
        UserSafeOpeningNotification = 83,
        VasselageRequest = 84,
        VipTimer = 85,
        Wounds = 86,
    }

    [ProtoContract]
    public enum TriggeredOfferType {
        UndefinedType = 0x00,
        Newbie = 0x01,
        CaptainEnergy = 0x02,
        CityDefence = 0x03,
        ResourcesLack = 0x04,
        FeathersLack = 0x05,
        ReagentsLack = 0x06,
        Ressurection = 0x07,
        BoostersLack = 0x08,
        CrystalsLack = 0x09,
        FortUpgrade = 0x0A,
        SilverLack = 0x0B,
        AllBoostersLack = 12,
        ArmyResurrection = 13,
        BoostLack = 14,
        BoosterLack = 15,
        ChestLack = 16,
        GfxEffectsLack = 17,
        Gold = 18,
        NoMaterialsEnoughForgeWorkshop = 19,
        None = 20,
    }

    [ProtoContract]
    public enum VipAction
    {
        [ProtoEnum(Name = "get_points")]
        GetPoints = 0x1,
        [ProtoEnum(Name = "new_level")]
        NewLevel = 0x2,
        [ProtoEnum(Name = "activated")]
        Activated = 0x3,
        [ProtoEnum(Name = "deactivated")]
        Deactivated = 0x4
    }
}
