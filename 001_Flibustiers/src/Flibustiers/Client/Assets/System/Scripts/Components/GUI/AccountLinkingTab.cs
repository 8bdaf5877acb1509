/*
 * Lets the player link or unlink a Facebook, Google Play or Game Center account. The bindable
 * flags read the social manager live, so RebindAll after any change refreshes them, and a lifetime
 * subscription to social id changes does the same automatically. Linking logs in, then checks
 * whether the account already belongs to another user and either opens a conflict popup or links
 * it. IsLinking shows progress meanwhile.
 */
using System;
using I2.Loc;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using Binding;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class AccountLinkingTab : ATab
	{
		private bool _linking;
		[Bindable]
		public bool IsFBAccountLinked => Game.State.SocialManager.IsFacebookLinked;
		[Bindable]
		public bool IsGPAccountLinked => Game.State.SocialManager.IsGooglePlayLinked;
		[Bindable]
		public bool IsGCAccountLinked => Game.State.SocialManager.IsGameCenterLinked;
		[Bindable]
		public bool IsVKAccountLinked => Game.State.SocialManager.IsVKontakteLinked;
		[Bindable]
		public bool ShowVKButton => false;
		[Bindable]
		public bool IsLinking => _linking;
		[Bindable(ReturnType = typeof(SocialManager.SocialProvider))]
		public Enum SocialEnum => SocialManager.SocialProvider.GooglePlay;

		protected override void ActivateCore(object data)
		{
			// Clears any linking flag left from an earlier activation before the base activation
			// binds the view.
			_linking = false;
			
			base.ActivateCore(data);

			Game.State.SocialManager.ListenSocialIdChanged(Lifetime, OnSocialIdChanged);

			RebindAll();
		}


		private void OnSocialIdChanged(SocialIdList idList)
		{
			RebindAll();
		}

		private void StartLinking()
		{
			_linking = true;

			RaisePropertyChanged("IsLinking");
		}

		private void StopLinking()
		{
			_linking = false;

			RaisePropertyChanged("IsLinking");
		}


		#region FACEBOOK
		public void LinkToFB()
		{
			StartLinking();
			Game.State.SocialManager.LoginService(SocialPlatformKind.FB)
				.Then((res) =>
				{
					// Linking proceeds only after a successful Facebook login.
					if (res)
					{
						ProcessLinking(SocialPlatformKind.FB);
					}
					LoginResponce(res);
				});		
		}
		
		public void UnlinkFB()
		{
			Game.State.SocialManager.UnlinkService(SocialPlatformKind.FB);
			RebindAll();
		}

		#endregion

		#region LinkToSocialPlatfrom

		public void LinkToSocialPlatforms()
		{
			// Android uses Google Play and every other platform uses Game Center; unlinking picks
			// its target by the same rule.
			var kind = Application.platform == RuntimePlatform.Android
				? SocialPlatformKind.GPS
				: SocialPlatformKind.GC;

			// Set before the login, so a login that fails at once still clears it.
			StartLinking();
			Game.State.SocialManager.LoginService(kind)
				.Then((res) =>
				{
					if (res)
					{
						ProcessLinking(kind);
					}
					LoginResponce(res);
				});
		}

		/// <summary>
		/// Clears IsLinking only after a failed login; a successful login leaves it to the linking step.
		/// </summary>
		private void LoginResponce(bool responce)
		{
			if (!responce)
			{
				StopLinking();
				return;
			}
		}
		#endregion

		#region UnlinkSocialPlatfrom

		public void UnlinkSocialPlatforms()
		{
			var kind = Application.platform == RuntimePlatform.Android
				? SocialPlatformKind.GPS
				: SocialPlatformKind.GC;

			Game.State.SocialManager.UnlinkService(kind)
				.Then((res) =>
				{
					// The view refreshes only when the unlink succeeds.
					if (res.Result)
					{
						RebindAll();	
					}
				});
		}

		#endregion

		/// <summary>
		/// If the account is already bound to a different user id, the conflict popup takes over
		/// and IsLinking stays on. Otherwise the account is linked here, a failure shows the
		/// server's error message, and IsLinking is cleared either way.
		/// </summary>
		private void ProcessLinking(SocialPlatformKind kind)
		{
			Game.State.SocialManager.CheckLinkedAccount(kind)
				.Then(response =>
				{
					if (response.Result.Result && !response.LinkedUser.UserId.Equals(Game.State.StartUserInfo.UserId))
					{
						Game.UI.OpenPopup(PopupId.SocialLinkConflictPopup,
							new SocialLinkConflictContent.SocialData(response, kind));

						StartLinking();
					}
					else
					{
						Game.State.SocialManager.LinkService(kind)
							.Then(resp =>
							{
								if (!resp.Result)
								{
									Game.UI.Manager.ShowError(resp.ErrorMessageId, null);
								}

								StopLinking();
							});
					}
				});
		}

		#region VKontakte

		public void LinkToVK()
		{
		}

		public void UnlinkVK()
		{
		}
		#endregion
	}

}
