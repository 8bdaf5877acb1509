/*
 * Alliance button whose badge shows incoming invites plus joint attacks. Invite and joint-attack
 * changes trigger a rebind, so both bound properties recompute the sum.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons
{
	public class HudBottomAlliance : AHudControl
	{
		/// <summary>
		/// Both properties recompute the sum on each read, so a plain RebindAll refreshes them.
		/// </summary>
		[Bindable]
		public bool ShowAllianceNotification => GetAllianceNotificationsCount() != 0;

		[Bindable]
		public string AllianceNotificationCount => GetAllianceNotificationsCount().ToString();

		protected override void OnInitialize()
		{
			Game.State.AlliancesManager.SubscribeAllianceInvitesChanged(_lifetime, RebindAll);
			Game.State.AlliancesManager.SubscribeUserInvitesChanged(_lifetime, RebindAll);
			Game.State.JointAttackManager.ListernJointAttackStateChange(_lifetime, delegate
			{
				RebindAll();
			});
			MakeBindReadyAndRebindAll();
		}

		public void OpenAlliance()
		{
			Game.State.AlliancesManager.OpenAllianceTab();
		}

		private int GetAllianceNotificationsCount()
		{
			// For example, 2 invites and 1 joint attack show the badge "3".
			return Game.State.AlliancesManager.InInvitesCount + Game.State.JointAttackManager.JointAttackCount;
		}
	}
}
