/*
 * Lists two social account actions, Link and Restore, numbered from one.
 */
namespace BelneVo.Shared
{
    public enum SocialActionKind
    {
        Link = 0x01,
        Restore = 0x02,
    }
}
