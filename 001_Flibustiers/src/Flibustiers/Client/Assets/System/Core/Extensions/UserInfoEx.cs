/*
 * Extension helpers that read a user's social identities, kingdom, city and alliance state, and
 * open or fetch user details. Social entries are strings whose leading characters name the
 * platform. Most lookups therefore scan SocialIds for the first entry with a given prefix and
 * return that whole entry, or an empty string or -1 when the user or list is null. Display helpers
 * go through I2 localization and Game.UI, and GetUserInfo wraps an RPC result in a UnityTask.
 */
using System.Linq;
using UnityEngine;
using I2.Loc;
using Flibustiers.Client.Assets.Scripts.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityTools.Threading;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class UserInfoEx
    {
        /// <summary>
        /// Only the single SocialId field is used here. Its first two characters select the
        /// platform, and the rest with underscores stripped forms the id. For example, "fb12_34"
        /// yields a Facebook Graph picture URL for 1234 with the given type, and any other prefix
        /// gives null.
        /// </summary>
        public static string GetIconURL(this UserInfoCropped userInfo, string pictureType = "square")
        {
            // A null user, an empty id, or an id of two characters or fewer leaves nothing after
            // the prefix, so no URL is built.
            if (userInfo == null || StringUtil.IsNullOrEmpty(userInfo.SocialId) || userInfo.SocialId.Length <= 2)
            {
                return null;
            }

            var socialPrefix = userInfo.SocialId.Substring( 0, 2);
            var socialId = userInfo.SocialId.Substring(2);

            socialId = socialId.Replace("_", string.Empty);

            if (socialPrefix == "fb")
            {
                return "http://graph.facebook.com/" + socialId + "/picture?type=" + pictureType;
            }
            return null;
        }

        public static string GetIconURL(this UserInfoCropped userInfo, FBIconType iconType)
        {
            // The enum member's name becomes the picture type query value exactly as written.
            return userInfo.GetIconURL(iconType.ToString());
        }

        public static int GetSocialIdsIndex(this UserInfoCropped userInfo, string socialPrefics, bool addOnEmpty = false)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return -1;
            }

            // Returns the position of the first entry starting with the prefix, or -1 when none
            // matches; a null user or list also gives -1.
            var index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith(socialPrefics));

            if (index < 0 && addOnEmpty)
            {
                Game.State.StartUserInfo.SocialIds.Add(string.Empty);
                index = Game.State.StartUserInfo.SocialIds.Count - 1;
            }

            return index;
        }

        public static string GetSocialId(this UserInfoCropped userInfo, BelneVo.Shared.SocialPlatformKind kind)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return string.Empty;
            }

            // Returns the whole entry including its prefix, not just the part after it; an absent
            // platform gives an empty string rather than null.
            var index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith(kind.GetSocialPrefix()));
            return (index >= 0) ? userInfo.SocialIds[index] : string.Empty;
        }

        /// <summary>
        /// Performs the same lookup as GetSocialId with a fixed prefix; the Gp, Gc and Vk variants
        /// below differ only in the prefix they match.
        /// </summary>
        public static string FbId(this UserInfoCropped userInfo)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return string.Empty;
            }

            var index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith("fb"));
            return (index >= 0) ? userInfo.SocialIds[index] : string.Empty;
        }

        public static string GpId(this UserInfoCropped userInfo)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return string.Empty;
            }

            var index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith("gp"));
            return (index >= 0) ? userInfo.SocialIds[index] : string.Empty;
        }

        public static string GcId(this UserInfoCropped userInfo)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return string.Empty;
            }

            var index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith("gc"));
            return (index >= 0) ? userInfo.SocialIds[index] : string.Empty;
        }

        public static string VkId(this UserInfoCropped userInfo)
        {
            if (userInfo == null || userInfo.SocialIds == null)
            {
                return string.Empty;
            }

            // The VK prefix is matched with its trailing underscore, so an entry such as
            // "vkwebgl_42" matches but "vk42" does not.
            int index = userInfo.SocialIds.FindIndex(socialId => socialId.StartsWith("vkwebgl_"));
            return (index >= 0) ? userInfo.SocialIds[index] : string.Empty;
        }

        public static string GetKingdomName(this UserInfoCropped userInfo)
        {
            // The localization key is built from the native kingdom id, so id 7 looks up
            // "Kingdom7_Name"; the current kingdom plays no part.
            return I2.Loc.ScriptLocalization.Get(string.Format("Kingdom{0}_Name", userInfo.NativeKingdomId));
        }

        public static string GetKingdomName(this UserShortInfo userInfo)
        {
            return I2.Loc.ScriptLocalization.Get(string.Format("Kingdom{0}_Name", userInfo.NativeKingdomId));
        }

        public static bool UserIsAtHomeKingdom(this UserInfoCropped userInfo)
        {
            return userInfo.NativeKingdomId == userInfo.CurrentKingdomId;
        }

        public static string GetCityName(this UserInfoCropped userInfo)
        {
            // A null city name becomes an empty string, and a non-null name is passed through
            // RemoveEndSymbol.
            return userInfo.CityName == null
                ? string.Empty
                : userInfo.CityName.RemoveEndSymbol();
        }

        public static void ShowInfo(this UserInfoCropped userInfo)
        {
            // An inactive user gets an error message instead of the player info tab, which is
            // opened by the user's id.
            if (userInfo.IsActive)
            {
                Game.UI.GetTab<Client.Assets.System.Scripts.Components.GUI.Tabs.PlayerInfoTab>(WindowId.PlayerInfo)
                      .Open(userInfo.UserId);
            }
            else
            {
                Game.UI.Manager.ShowError(ScriptLocalization.LimboPlayerAway_Text);
            }
        }

        public static bool IsPunishedByAlliance(this UserInfoCropped userInfo)
        {
            // Roles are stored as ints, so the enum value is cast before the membership check.
            return userInfo.AllianceMemberRoles.Contains((int)AllianceMemberRole.PunishedRole);
        }

        public static UnityTask<UserInfoCropped> GetUserInfo(this UserId userId)
        {
            // The task resolves on success and fails with the request's error on failure.
            var task = new UnityTask<UserInfoCropped>(UnityDispatcher.Instance);

            Game.Rpc.GetUserInfo(userId)
                .Then(info => task.Resolve(info), e => task.Fail(e));

            return task;
        }
    }
}
