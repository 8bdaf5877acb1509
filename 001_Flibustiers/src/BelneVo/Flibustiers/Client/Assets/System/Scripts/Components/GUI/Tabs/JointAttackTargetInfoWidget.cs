/*
 * Displays one side of a joint attack, either the march target or a user, through bindable
 * properties that read the stored target each time bindings refresh. Either Init overload sets the
 * target, caches its alliance and then rebinds. A user is first turned into a MarchTargetInfo, so
 * the same getters serve both cases. ShowInfo and GoToLocation hand off to the target, so Init
 * must run before any binding or button call.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class JointAttackTargetInfoWidget : APropertyBindableBehaviour
    {
        /// <summary>
        /// Set only by Init; every bindable getter and both public actions dereference it.
        /// </summary>
        private MarchTargetInfo _target;
        /// <summary>
        /// Cached from _target.GetAlliance() in Init and may be null, which AllianceName turns into
        /// an empty string and AllianceBanner into null.
        /// </summary>
        private AllianceInfoCropped _allianceInfo;

        [Bindable]
        private string TargetName
        {
            get
            {
                return _target.GetName();
            }
        }

        [Bindable]
        private AsyncSprite TargetIcon
        {
            get
            {
                return _target.LoadIcon();
            }
        }

        [Bindable]
        private string TargetLocation
        {
            get
            {
                return _target.GetLocation();
            }
        }

        [Bindable]
        private string AllianceName
        {
            get
            {
                return _allianceInfo != null
                    ? _allianceInfo.GetTag()
                    : string.Empty;
            }
        }

        [Bindable]
        private AllianceBanner AllianceBanner
        {
            get
            {
                return _allianceInfo != null
                    ? _allianceInfo.AllianceBanner
                    : null;
            }
        }

        [Bindable]
        private bool HasInfluence
        {
            get
            {
                // The target kind is compared as an int, so the enum is cast before the
                // comparison; only user targets show influence.
                return _target.MarchTargetKind == (int)MarchTargetKind.User;
            }
        }

        [Bindable]
        private bool HasUserInfo
        {
            get
            {
                // True when the target carries either alliance hall info or user info.
                return _target.AllianceHallInfo != null
                    || _target.UserInfo != null;
            }
        }

        [Bindable]
        private string Influence
        {
            get
            {
                // Shows "0" when there is no user info, so non-user targets still get a value.
                return _target.UserInfo == null
                    ? "0"
                    : _target.UserInfo.Influence.ToCommaString();
            }
        }


        public void Init(MarchTargetInfo target)
        {
            _target = target;
            _allianceInfo = _target.GetAlliance();

            // Runs after both fields are assigned, so the refreshed bindings read the new target
            // and alliance.
            MakeBindReadyAndRebindAll();
        }

        public void Init(UserInfoCropped user)
        {
            // Wraps the user as a march target so the same getters and actions work for this
            // overload.
            _target= MarchTargetInfo.FromUserInfo(user);
            _allianceInfo = _target.GetAlliance();

            MakeBindReadyAndRebindAll();
        }

        public void ShowInfo()
        {
            _target.ShowInfo();
        }

        public void GoToLocation()
        {
            _target.GoToLocation();
        }
    }
}
