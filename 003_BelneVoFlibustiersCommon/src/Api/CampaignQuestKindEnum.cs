/*
 * The kinds of campaign quests; the quest descriptor carries it as an int.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// The quest descriptor holds the kind as an int, so casting that int here picks the member;
    /// changing any number below changes which kind a stored or received quest means.
    /// </summary>
    [ProtoContract]
    public enum CampaignQuestKindEnum
    {
        /// <summary>
        /// The members run without gaps from 0 to 34, so an unset int kind of 0 reads as
        /// AllianceCreate.
        /// </summary>
        AllianceCreate = 0,
        Awake = 1,
        BuildMarketplace = 2,
        BuildTavern = 3,
        BuyPackDaily = 4,
        BuyPackWeekly = 5,
        CollectResourcePosition = 6,
        DefeatCombatUnit = 7,
        DefeatCombatUnitAmount = 8,
        HallGetReward = 9,
        HaveInInventory = 10,
        HaveInInventoryAmount = 11,
        HellGetInformationQuest = 12,
        HelpUpgradeBuilding = 13,
        InspiredGuidon = 14,
        InspiredScout = 15,
        InspiredSorcerer = 16,
        InspiredWarrior = 17,
        LoadQuestionnaire = 18,
        NeedLocationForGetQuest = 19,
        NeedLocationForQuest = 20,
        NeedResearchFamilyLevel = 21,
        ResearchSpecificFamily = 22,
        ResearchSpecificGem = 23,
        ResourceByProductionBuilding = 24,
        ResourcesByCollectionCraft = 25,
        SendHero = 26,
        Skirmish = 27,
        TrainAnyHero = 28,
        UpdateFirstMovement = 29,
        UpdateSecondMovement = 30,
        UpgradeBarracks = 31,
        UpgradeBuilding = 32,
        UpgradeSpecificBuilding = 33,
        /// <summary>
        /// CampaignQuestKind.BuildOutpost continues this numbering at 35, a value this enum does
        /// not name.
        /// </summary>
        VisitAnyTown = 34,
    }
}
