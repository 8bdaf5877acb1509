using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BankItemType_Obsolete
    {
        Bundle = 0,
    }
}
