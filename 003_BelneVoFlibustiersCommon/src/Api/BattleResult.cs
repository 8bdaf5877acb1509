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
        /// <summary>
        /// Attacker, AttackersWon and InitiatorWon are other names for 0, so each reads as an
        /// attacker win.
        /// </summary>
        Attacker = AttackerWon,
        AttackersWon = AttackerWon,
        DefenderWon = 3,
        DefendersWon = DefenderWon,
        InitiatorWon = AttackerWon,
        Loose = 6,
    }
}
