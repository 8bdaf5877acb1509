/*
 * Who won a battle.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BattleResult
    {
        AttackerWon = 0,
        Attacker = 1,
        AttackersWon = 2,
        DefenderWon = 3,
        DefendersWon = 4,
        InitiatorWon = 5,
        Loose = 6,
    }
}
