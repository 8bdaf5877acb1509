/*
 * Bank button with particles bound to a free daily offer. It caches the offers the manager pushes
 * and hands them to the bank tab when opened.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
	public class HudButtonBank : AHudControl
	{
		private BankOffers _offers;

		[Bindable]
		private bool ShowBankParticles => Game.State.BankOffersManager.HasFreeDailyOffer;

		protected override void OnInitialize()
		{
			Game.State.BankOffersManager.ListenDailyOffersChanged(_lifetime, delegate
			{
				RebindAll();
			});
			Game.State.BankOffersManager.ListenBankOffersChanged(_lifetime, delegate(BankOffers data)
			{
				_offers = data;
			});
			MakeBindReadyAndRebindAll();
		}

		public void OpenBank()
		{
			if (Game.TutorialManager.ActiveMiniTutorial == MiniTutorialKind.SpecialOffer)
			{
				// The special-offer mini tutorial opens the tab at index 2.
				Game.UI.GetTab(WindowId.BankOffers, 2).Open(_offers);
			}
			else
			{
				Game.UI.GetTab(WindowId.BankOffers).Open(_offers);
			}
			// The cache is used once; the next open passes null unless new offers have arrived.
			_offers = null;
		}
	}
}
