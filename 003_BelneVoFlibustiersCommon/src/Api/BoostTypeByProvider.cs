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
