/*
 * Whether a boost is an ordinary one or a hero addon, decided by its provider.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BoostTypeByProvider
    {
        UsualBoost = 0,
        HeroAddon = 1,
    }
}
