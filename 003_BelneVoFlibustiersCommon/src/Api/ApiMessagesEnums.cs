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
        DailyQuestActiveEvent = 32,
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
        ArmyResurrection = Ressurection,
        BoostLack = 14,
        BoosterLack = BoostersLack,
        ChestLack = Ressurection,
        GfxEffectsLack = 17,
        Gold = CrystalsLack,
        NoMaterialsEnoughForgeWorkshop = ReagentsLack,
        None = UndefinedType,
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
