/*
 * The old bank bundle kind field, kept for the wire format.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BankBundleType_Obsolete
    {
        None = 0,
    }
}
