/*
 * The kinds of custom inventory items.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CustomItemKind
    {
        Nothing = 0,
        FortressNotification = 1,
    }
}
