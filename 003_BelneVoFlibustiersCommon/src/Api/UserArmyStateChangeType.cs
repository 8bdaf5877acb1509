/*
 * Lists the kinds of change to a user's army state sent in protobuf messages; the explicit numbers
 * are what gets stored, not the declaration order, and together they cover 0x0 to 0x10 with no
 * gaps.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum UserArmyStateChangeType
    {
        TrainStarted = 0x0,
        BeastsTrainStarted = 0xC,
        Trained = 0x1,
        Dismissed = 0x2,
        MarchReturnedToCity = 0x3,
        MarchStarted = 0x4,
        CombatFinished = 0x5,
        HealStarted = 0x6,
        HealFinished = 0x7,
        HealCancelled = 0x10,
        Killed = 0x8,
        Resurrected = 0x9,
        Wounded = 0xA,
        TrainCancelled = 0xB,
        JointAttackInitiated = 0xD,
        JointAttackWasCancelled = 0x0F,
        ArmyLoot = 0x0E,
        COMBAT_UNIT_TRAINING_COMPLETED = Trained,
        COMBAT_UNIT_TRAINING_COMPLETED_BY_PROXY = Trained,
        COMBAT_UNIT_TRAINING_STARTED = TrainStarted,
        COMBAT_UNIT_TRAINING_STARTED_BY_PROXY = BeastsTrainStarted,
        CityArmyHealed = HealFinished,
        CityArmyResurrected = Resurrected,
        TrainingFinished = Trained,
    }
}
