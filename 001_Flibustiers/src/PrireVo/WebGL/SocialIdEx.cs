
/*
 * Extension predicates on SocialId, each true only when the value equals one specific enum member,
 * so callers such as the OK store can test the platform in one call.
 */
namespace PrireVo.WebGL
{
    public static class SocialIdEx
    {
        public static bool IsVK(this SocialId id)
        {
            return id == SocialId.Vk;
        }

        public static bool IsFb(this SocialId id)
        {
            return id == SocialId.Fb;
        }

        public static bool IsOk(this SocialId id)
        {
            return id == SocialId.Ok;
        }

        public static bool IsMailRu(this SocialId id)
        {
            return id == SocialId.MailRu;
        }

        public static bool IsMRGC(this SocialId id)
        {
            return id == SocialId.MRGC;
        }
    }
}
