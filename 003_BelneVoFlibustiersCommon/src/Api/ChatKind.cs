/*
 * The chat channels.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Global and Alliance are aliases with the same numbers, and no member has the value 0.
    /// </summary>
    [ProtoContract]
    public enum ChatKind
    {
        KingdomChat = 1,
        AllianceChat = 2,
        Global = KingdomChat,
        Alliance = AllianceChat,
    }
}
