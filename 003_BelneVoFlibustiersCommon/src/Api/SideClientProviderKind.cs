/*
 * The side clients a player may sign in through.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum SideClientProviderKind
    {
        MRGames = 1,
        MRGC = 2,
    }
}
