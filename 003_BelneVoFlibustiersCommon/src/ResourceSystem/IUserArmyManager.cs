/*
 * Exposes the user's army and the total consuming army, and reports whether the train,
 * beasts-train and heal queues are empty.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface IUserArmyManager
    {
        UserArmyState UserArmy { get; }
        ArmyState GetTotalConsumingArmy { get; }
        bool IsTrainQueueEmpty();
        bool IsBeastsTrainQueueEmpty();
        bool IsHealQueueEmpty();
    }
}
