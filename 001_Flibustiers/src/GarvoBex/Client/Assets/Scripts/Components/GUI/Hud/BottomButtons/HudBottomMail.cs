using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons
{
	/// <summary>
	/// Mail button whose badge sums unread reports and unread private messages.
	/// </summary>
	public class HudBottomMail : AHudControl
	{
		[Bindable]
		public bool ShowMailNotification => GetNewMailsCount() != 0;

		[Bindable]
		public string MailNotificationCount => GetNewMailsCount().ToString();

		protected override void OnInitialize()
		{
			Game.State.MailContactsManager.ListenPrivateMessageChanged(_lifetime, delegate
			{
				RebindAll();
			});
			// These two listeners use Game.Lifetime instead of _lifetime, so they outlast this
			// control's lifetime.
			Game.State.MailContactsManager.ListenPrivateChatCahnged(Game.Lifetime, delegate
			{
				RebindAll();
			});
			Game.State.ReportsManager.ListenUnreadReportsChanged(Game.Lifetime, RebindAll);
			MakeBindReadyAndRebindAll();
		}

		public void OpenMail()
		{
			Game.UI.GetTab(WindowId.Mail, 0).Open();
		}

		private int GetNewMailsCount()
		{
			// Both counts are cast to int before adding.
			return (int)Game.State.ReportsManager.UnreadReportsTotal + (int)Game.State.MailContactsManager.UnreadPrivateMessagesCount;
		}
	}
}
