/*
 * The kinds of campaign acts; the act descriptor carries it as an int.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CampaignActKindEnum
    {
        /// <summary>
        /// Values run from 0 to 23 with no gaps. CampaignActKind continues the numbering with 24 to
        /// 26, so a new value here must not take those numbers.
        /// </summary>
        ArmyExtension = 0,
        ArmyRecruitment = 1,
        AttackNpcCity = 2,
        AttackNpcPort = 3,
        AttackPlayerCity = 4,
        AttackTraders = 5,
        BuildObject = 6,
        BuyArmyPower = 7,
        CollectGoods = 8,
        CollectResourcesFromNpc = 9,
        CompleteQuests = 10,
        DefeatMonsters = 11,
        DeliverGoods = 12,
        DeliverGoodsTrader = 13,
        DeliverResearch = 14,
        DonateArmy = 15,
        DonateResources = 16,
        DonateResourcesNpc = 17,
        /// <summary>
        /// ActKind.KILL_MONSTER is this value cast to int, 18.
        /// </summary>
        KillMonstersOnMap = 18,
        ParticipateInProgram = 19,
        SeizeNpcVillages = 20,
        ShowBuildingUpgrade = 21,
        ShowMarketplace = 22,
        StudyArmy = 23,
    }
}
