/*
 * The old bank item kind field, kept for the wire format.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BankItemType_Obsolete
    {
        Bundle = 0,
    }
}
