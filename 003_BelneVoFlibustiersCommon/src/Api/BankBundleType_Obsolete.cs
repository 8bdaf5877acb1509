using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BankBundleType_Obsolete
    {
        None = 0,
    }
}
