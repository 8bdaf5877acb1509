/*
 * Lets the player restore their game from a Google Play, Game Center or Facebook account by
 * passing the chosen platform to the social manager's restore process. IsLinking tracks progress,
 * and Android maps to Google Play while other platforms map to Game Center.
 */
using Flibustiers.Client.Assets.System.Core;
using System;
using Binding;
using BelneVo.Shared;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class AccountRestoringTab : ATab
	{
		private bool _linking;
		[Bindable]
		public bool IsLinking => _linking;
		[Bindable]
		public bool ShowVKButton => false;
		[Bindable(ReturnType = typeof(SocialPlatformKind))]
		public Enum SocialEnum => SocialPlatformKind.GPS;

        public override void Open()
        {
			// Resets the progress flag before the window opens, so a stale state is not shown.
			_linking = false;
			OpenWindow(null);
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


		public void RestoreFromSocialPlatform()
		{
			StartLinking();
			var kind = Application.platform == RuntimePlatform.Android
				? SocialPlatformKind.GPS
				: SocialPlatformKind.GC;

			ProcessRestoring(kind);
		}

		/// <summary>
		/// Unlike the platform restore, this does not raise IsLinking.
		/// </summary>
		public void RestoreFromFB()
		{
			ProcessRestoring(SocialPlatformKind.FB);
		}

		private void ProcessRestoring(SocialPlatformKind kind)
		{
			Game.State.SocialManager.StartRestoringProcess(kind);
		}

		private void LoginResponce(bool withError)
		{
			if (withError)
			{
				StopLinking();
			}
        }

		public void RestoreFromVK()
		{

		}
	}

}
