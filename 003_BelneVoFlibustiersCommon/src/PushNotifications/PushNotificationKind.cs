/*
 * Numbers each event that can raise a push notification; IGameDataStorage maps these kinds to
 * category and preference values.
 */
namespace BelneVo.Flibustiers.Common.PushNotifications
{
    public enum PushNotificationKind
    {
        Undefined = 0,
        /// <summary>
        /// Values are implicit and count up from Undefined at 0, so DailyQuestCompleted is 1 and
        /// DailyChestReady is 30; new kinds must go at the end so existing numbers stay the same.
        /// </summary>
        DailyQuestCompleted,
        BuildingCompleted,
        GemFused,
        ItemCrafted,
        ResearchFinished,
        TrainingFinished,
        HealingFinished,
        MarchReturned,
        BoosterSoonExpires,
        ShieldDropsInHour,
        ScoutChestReady,
        VipExpired,
        HeroEnergyRecovered,
        AllianceHallShieldOff,
        AllianceHallShieldOn,
        DailyQuestsRefreshed,
        ComeBackBait,
        TradeConvoyReceived,
        AttackingMarchRegistered,
        ShieldDropsIn5Minutes,
        BuildingUpgraded,
        BeastsTrainingFinished,
        NewsPosted,
        SpecialOfferReady,
        NewMessageReceived,
        RemoteAttackRegistered,
        SatelliteNewEvent,
        SecondBuilderExpiringSoon,
        SecondResearcherExpiringSoon,
        DailyChestReady
    }
}
