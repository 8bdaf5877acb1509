/*
 * What the player may do with the gacha chest.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum GachaState
    {
        CanClaim = 0,
        CanBuyForFree = 1,
        CanBuyForGold = 2,
    }
}
