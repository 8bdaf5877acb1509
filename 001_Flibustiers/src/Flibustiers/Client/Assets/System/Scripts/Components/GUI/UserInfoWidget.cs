/*
 * Exposes one player's cropped user info to the binding system as display-ready values: names and
 * counts with no-break spaces, localized kingdom and no-alliance text, location tags and flags.
 * Init stores the info, sets the optional banner widget's banner and click target from the
 * alliance, and then rebinds so bound views read the new values. Call Init before bindings read
 * the properties, because many getters read _userInfo without a null check. The click handlers act
 * on the same stored user.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Map.Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class UserInfoWidget : APropertyBindableBehaviour
	{
		[SerializeField] protected GenericAllianceBannerWidget _bannerWidget;

		protected UserInfoCropped _userInfo;

		[Bindable]
		public string Name
		{
			get { return _userInfo.UserName.ToNoBreakSpaces(); }
		}

		[Bindable]
		public string Kingdom
		{
			// The localization key is built from the kingdom id; for example, id 3 gives the key
			// "Kingdom3_Name".
			get { return ScriptLocalization.Get("Kingdom" + _userInfo.NativeKingdomId + "_Name"); }
		}

		[Bindable]
		public string Alliance
		{
			// A user without an alliance shows the localized no-clan text. Alliance shows only the
			// tag, while AllianceFull shows the name with the tag.
			get { return _userInfo.AllianceInfo == null ? ScriptLocalization.have_not_clan : _userInfo.AllianceInfo.GetTag(); }
		}

		[Bindable]
		public string AllianceFull
		{
			get { return _userInfo.AllianceInfo == null ? ScriptLocalization.have_not_clan : _userInfo.AllianceInfo.GetNameWithTag(); }
		}

		[Bindable]
		public string Influence
		{
			get { return _userInfo.Influence.ToCommaString().ToNoBreakSpaces(); }
		}

		[Bindable]
		public AllianceBanner AllianceBanner
		{
			// This is null when the user has no alliance, so a bound banner view gets nothing to
			// draw.
			get { return _userInfo.AllianceInfo == null ? null : _userInfo.AllianceInfo.AllianceBanner; }
		}

		[Bindable]
		public bool IsAllianceMember
		{
			get { return _userInfo.AllianceInfo != null; }
		}

		[Bindable]
		public KingdomLocation Location
		{
			get { return _userInfo.UserLocation; }
		}

		[Bindable]
		public string StrLocation
		{
			get { return _userInfo.UserLocation.ToTagString(); }
		}

		[Bindable]
		public string CityName
		{
			get { return _userInfo.CityName.ToNoBreakSpaces(); }
		}

		[Bindable]
		public UserInfoCropped UserInfo
		{
			get { return _userInfo; }
		}

		[Bindable]
		public bool IsEditor => Application.isEditor;

		[Bindable]
		public bool IsMe => MapUtility.IsPlayer(_userInfo.UserId);

		[Bindable]
		public bool UseSocialIcon => _userInfo != null && _userInfo.UserAvatarInfo != null && _userInfo.UserAvatarInfo.UseSocialIcon;

		/// <summary>
		/// This returns an empty string when the info or its id is missing, so bound text stays
		/// blank instead of failing.
		/// </summary>
		[Bindable]
		public string UserId => _userInfo != null && _userInfo.UserId != null ? _userInfo.UserId.Id.ToString() : string.Empty;

		[Bindable]
		bool IsActive => _userInfo != null && _userInfo.IsActive;

		#region API

		public void Init(UserInfoCropped userInfo)
		{
			_userInfo = userInfo;

			if (_bannerWidget != null)
			{
				// The banner and the click target are both cleared to null when there is no
				// alliance, so a reused widget drops the previous user's banner.
				_bannerWidget.Banner = _userInfo != null && _userInfo.AllianceInfo != null ? _userInfo.AllianceInfo.AllianceBanner : null;
				_bannerWidget.SetBannerClickable(_userInfo != null && _userInfo.AllianceInfo != null ? _userInfo.AllianceInfo.AllianceId : null);
			}

			// Rebinding comes after the banner setup so every bound view reads the newly stored
			// info.
			MakeBindReadyAndRebindAll();
		}

		public void OnInfoClick()
		{
			_userInfo.ShowInfo();
		}

		public void GoToLocation(object obj)
		{
			// A null or non-KingdomLocation argument returns early without opening anything.
			var location = obj as KingdomLocation;
			if(location == null)
				return;
			
			_userInfo.UserLocation.TryOpen(_userInfo.NativeKingdomId);
		}

		#endregion
	}
}
