/*
 * HUD badge for the player's garrison and reinforcing marches combined. It is shown only when
 * their sum is non-zero, displays that sum, and opens the Staff window's garrison tab when
 * pressed. March change notifications trigger a recheck and rebind only for marches that
 * IsPlayerMarch accepts.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Map.Managers;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class MarchesGarrisonController : AHudControl
    {
        [Binding.Bindable]
        public bool HaveAnyMarches
        {
            get
            {
                MapUserMarchesManager marches = Game.State.MapManager.Context.UserMarches;
                // For example, 0 garrisons and 2 reinforcing marches give 2, so the badge shows
                // "2". Only a sum of 0 hides it.
                return !(marches.GarrisonsCount + marches.ReinforcingCount == 0);
            }
        }

        [Binding.Bindable]
        public string MarchesCount
        {
            get
            {
                MapUserMarchesManager marches = Game.State.MapManager.Context.UserMarches;
                return (marches.GarrisonsCount + marches.ReinforcingCount).ToString();
            }
        }

        protected override void OnInitialize()
        {
            // The subscription ends with _lifetime. Binding is made ready before the first
            // Validate, so that call sets the initial visibility and values.
            Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(_lifetime, OnMarchChanged_Rebind);
            MakeBindReadyAndRebindAll();
            Validate();

        }

        private void OnMarchChanged_Rebind(BelneVo.Flibustiers.Common.Api.MarchInfo marchId)
        {
            // A change to a march that IsPlayerMarch rejects leaves the badge as it is.
            if (Game.State.MapManager.Context.UserMarches.IsPlayerMarch(marchId.MarchId))
            {
                Validate();
            }
        }

        void Validate()
        {
            gameObject.SetActive(HaveAnyMarches);
            RebindAll();
        }

        public void OpenStaffGarrisonTab()
        {
            // Opens tab index 3 of the Staff window.
            Staff_GarrisonTab tab = Game.UI.GetTab<Staff_GarrisonTab>(WindowId.Staff, 3);
            tab.Open();
        }
    }
}
