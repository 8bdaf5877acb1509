/*
 * The phases of an alliance hall; the hall messages carry it as an int.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceHallState
    {
        Off = 0,
        BattleForHonor = 1,
        BattleForTax = 2,
        Harbour = 3,
        On = 4,
        ShieldsUp = 5,
        Rulling = 6,
    }
}
