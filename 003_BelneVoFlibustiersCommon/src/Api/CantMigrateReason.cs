using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CantMigrateReason
    {
        None = 0,
    }
}
