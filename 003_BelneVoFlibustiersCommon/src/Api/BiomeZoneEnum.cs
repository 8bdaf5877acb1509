using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BiomeZoneEnum
    {
        None = 0,
    }
}
