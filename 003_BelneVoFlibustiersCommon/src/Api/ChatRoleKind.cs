/*
 * A user's standing in chat.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum ChatRoleKind
    {
        Vanilla = 0,
        Moderator = 1,
        Warned = 2,
        Banned = 3,
    }
}
