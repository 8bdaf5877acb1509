/*
 * Attribute carrying a platform name string, plus a parser that maps short lowercase codes to
 * SocialId values.
 */
using System;

namespace PrireVo.WebGL
{
    public class SocialIdName: Attribute
    {
        public string Name;

        public SocialIdName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "VK", "Vk" or null all fall through to
        /// SocialId.None.
        /// </summary>
        public static SocialId Parse(string name)
        {
            switch (name)
            {
                case "vk": return SocialId.Vk;
                case "fb": return SocialId.Fb;
                case "ok": return SocialId.Ok;
                case "mailru": return SocialId.MailRu;
                case "mrgc": return SocialId.MRGC;
                default: return SocialId.None;
            }
        }
    }
}
