/*
 * Even avatar ids count as male, so 4 gives true and 7 gives false; the UserAvatarInfo overload
 * casts Avatar to int first.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class UserAvatarInfoEx
    {
        public static bool IsMale(this UserAvatarInfo info)
        {
            return IsMale((int)info.Avatar);
        }

        public static bool IsMale(this int avatarId)
        {
            return avatarId%2 == 0;
        }
    }
}
