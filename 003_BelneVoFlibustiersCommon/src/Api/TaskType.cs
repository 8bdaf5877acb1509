/*
 * Numbers every task kind and sends it as its integer value in protobuf messages. Values come in
 * blocks per action (yield, influence, mission, kill, train and creep damage), followed by Home
 * and Guest variants from 61 to 102. Inside a tiered block, tier n has the value of the block's
 * base plus n minus 1.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// MUST BE UNIQUE
    /// </summary>
    [ProtoContract]
    public enum TaskType
    {
        TaskYieldFood = 1,
        TaskYieldWood = 2,
        TaskYieldStone = 3,
        TaskYieldIron = 4,
        TaskYieldSilver = 5,
        TaskInfluenceByBuild = 10,
        TaskInfluenceByLearn = 11,
        /// <summary>
        /// Missions use 20 to 25 for tiers 1 to 6, so TaskOpenLokiChest takes 26, the last free
        /// number before the kill block starts at 30.
        /// </summary>
        TaskCompleteMissionT1 = 20,
        TaskCompleteMissionT2 = 21,
        TaskCompleteMissionT3 = 22,
        TaskCompleteMissionT4 = 23,
        TaskCompleteMissionT5 = 24,
        TaskCompleteMissionT6 = 25,
        TaskOpenLokiChest = 26,
        TaskKillUnitT1 = 30,
        TaskKillUnitT2 = 31,
        TaskKillUnitT3 = 32,
        TaskKillUnitT4 = 33,
        TaskKillUnitT5 = 34,
        TaskTrainUnitsT1 = 40,
        TaskTrainUnitsT2 = 41,
        TaskTrainUnitsT3 = 42,
        TaskTrainUnitsT4 = 43,
        TaskTrainUnitsT5 = 44,
        TaskDamageCreepT1 = 50,
        TaskDamageCreepT2 = 51,
        TaskDamageCreepT3 = 52,
        TaskDamageCreepT4 = 53,
        TaskDamageCreepT5 = 54,
        TaskDamageCreepT6 = 55,
        TaskKillUnitInHallT1 = 56,
        TaskKillUnitInHallT2 = 57,
        TaskKillUnitInHallT3 = 58,
        TaskKillUnitInHallT4 = 59,
        TaskKillUnitInHallT5 = 60,
        TaskYieldFoodHome = 61,
        TaskYieldWoodHome = 62,
        TaskYieldStoneHome = 63,
        TaskYieldIronHome = 64,
        TaskYieldSilverHome = 65,
        TaskYieldFoodGuest = 66,
        TaskYieldWoodGuest = 67,
        TaskYieldStoneGuest = 68,
        TaskYieldIronGuest = 69,
        TaskYieldSilverGuest = 70,
        /// <summary>
        /// The Home and Guest blocks follow each other with no gaps; for example, the tier 3 creep
        /// task is 71 + 2 = 73 at home and 77 + 2 = 79 as guest.
        /// </summary>
        TaskDamageCreepT1Home = 71,
        TaskDamageCreepT2Home = 72,
        TaskDamageCreepT3Home = 73,
        TaskDamageCreepT4Home = 74,
        TaskDamageCreepT5Home = 75,
        TaskDamageCreepT6Home = 76,
        TaskDamageCreepT1Guest = 77,
        TaskDamageCreepT2Guest = 78,
        TaskDamageCreepT3Guest = 79,
        TaskDamageCreepT4Guest = 80,
        TaskDamageCreepT5Guest = 81,
        TaskDamageCreepT6Guest = 82,
        TaskKillCvCUnitT1Home = 83,
        TaskKillCvCUnitT2Home = 84,
        TaskKillCvCUnitT3Home = 85,
        TaskKillCvCUnitT4Home = 86,
        TaskKillCvCUnitT5Home = 87,
        TaskKillCvCUnitT1Guest = 88,
        TaskKillCvCUnitT2Guest = 89,
        TaskKillCvCUnitT3Guest = 90,
        TaskKillCvCUnitT4Guest = 91,
        TaskKillCvCUnitT5Guest = 92,
        /// <summary>
        /// Loot tasks keep the same resource order as yield tasks (food, wood, stone, iron,
        /// silver), so TaskLootIronGuest is 98 + 3 = 101.
        /// </summary>
        TaskLootFoodHome = 93,
        TaskLootWoodHome = 94,
        TaskLootStoneHome = 95,
        TaskLootIronHome = 96,
        TaskLootSilverHome = 97,
        TaskLootFoodGuest = 98,
        TaskLootWoodGuest = 99,
        TaskLootStoneGuest = 100,
        TaskLootIronGuest = 101,
        TaskLootSilverGuest = 102,
        MoveStage = 103,
        MoveUnits = 104,
    }
}
