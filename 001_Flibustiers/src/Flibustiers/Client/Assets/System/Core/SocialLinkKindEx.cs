/*
 * Extension methods that tie SocialPlatformKind values to the string prefixes carried at the start
 * of social ids, and map ids back to kinds. They also map a kind to its ISocialProvider singleton
 * and its icon sprite, and pass login and logout for a kind on to the social manager held in
 * Game.State. GetSocialLinkKind and GetSocialProvider(string) in the manager chain together: id
 * prefix to kind, kind to provider.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Facebook;
using Flibustiers.Client.System.Scripts.GameCenter;
using Flibustiers.Client.System.Scripts.GooglePlay;
using JetBrains.Annotations;
using UnityEngine;
using BelneVo.Shared;

namespace Flibustiers.Client.Assets.System.Core {
    public static class SocialLinkKindEx {
        /// <summary>
        /// Facebook, Game Center and Google Play use bare two-letter prefixes; the other kinds'
        /// prefixes end in an underscore.
        /// </summary>
        public static string GetSocialPrefix(this SocialPlatformKind kind) {
            switch (kind) {
                case SocialPlatformKind.FB: return "fb";
                case SocialPlatformKind.GC: return "gc";
                case SocialPlatformKind.GPS: return "gp";
                case SocialPlatformKind.VK: return "vkwebgl_";
                case SocialPlatformKind.OK: return "ok_";
                case SocialPlatformKind.MRG: return "mrg_";
                case SocialPlatformKind.MoyMir: return "mrgwebgl_";
            }

            // Any kind without a case gets an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Matches by the prefix GetSocialPrefix gives each kind, so a tag such as "fb" later in
        /// the id does not count. Returns null when nothing matches.
        /// </summary>
        [CanBeNull]
        public static SocialPlatformKind? GetSocialLinkKind(this string socialId) {
            // Checks run top to bottom and stop at the first hit, so "gp42" gives GPS. The id must
            // not be null, because calling StartsWith on null throws.
            if (socialId.StartsWith("fb")) return SocialPlatformKind.FB;
            if (socialId.StartsWith("gc")) return SocialPlatformKind.GC;
            if (socialId.StartsWith("gp")) return SocialPlatformKind.GPS;
            if (socialId.StartsWith("vkwebgl_")) return SocialPlatformKind.VK;
            if (socialId.StartsWith("ok_")) return SocialPlatformKind.OK;
            if (socialId.StartsWith("mrg_")) return SocialPlatformKind.MRG;
            if (socialId.StartsWith("mrgwebgl_")) return SocialPlatformKind.MoyMir;
            return null;
        }

        [CanBeNull]
        public static ISocialProvider GetSocialProvider(this SocialPlatformKind kind) {
            // Converts to the nullable form so both overloads share the single switch below.
            return ((SocialPlatformKind?) kind).GetSocialProvider();
        }

        [CanBeNull]
        public static ISocialProvider GetSocialProvider(this SocialPlatformKind? kind) {
            if (kind == null)
                return null;

            // Only FB, GC and GPS have providers; VK, OK, MRG and MoyMir fall through to null.
            switch (kind) {
                case SocialPlatformKind.FB: return FBService.Instance;
                case SocialPlatformKind.GC: return GameCenterService.Instance;
                case SocialPlatformKind.GPS: return GooglePlayService.Instance;
            }

            return null;
        }

        public static AsyncSprite GetIcon(this SocialPlatformKind kind) {
            // For example, FB gives "account_FB" before ToUnderscore converts it.
            string iconName = $"account_{kind.ToString()}".ToUnderscore();
            // The name is built from the enum's ToString, so renaming an enum member changes which
            // sprite is requested.
            return Game.ResourceProvider.GetSprite(iconName);
        }

        /// <summary>
        /// The manager returns null for kinds without a provider, so callers can receive a null
        /// task.
        /// </summary>
        public static UnityTools.Threading.UnityTask<bool> LoginService(this SocialPlatformKind kind) {
            return Game.State.SocialManager.LoginService(kind);
        }

        public static UnityTools.Threading.UnityTask<bool> LogoutService(this SocialPlatformKind kind) {
            return Game.State.SocialManager.LogoutService(kind);
        }
        
    }
}
