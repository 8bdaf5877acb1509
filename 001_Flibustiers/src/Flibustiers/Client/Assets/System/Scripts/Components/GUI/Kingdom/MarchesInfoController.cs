/*
 * HUD badge for the user's total march count. It is shown only while MarchesCount is non-zero,
 * displays the count, and opens the Staff window's marches tab when pressed. Change notifications
 * rebind it only for marches that IsPlayerMarch accepts.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class MarchesInfoController : AHudControl
    {
        [Binding.Bindable]
        public bool HaveAnyMarches => Game.State.MapManager.Context.UserMarches.MarchesCount != 0;

        [Binding.Bindable]
        public string MarchesCount => Game.State.MapManager.Context.UserMarches.MarchesCount.ToString();

        protected override void OnInitialize()
        {
            Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(_lifetime, OnMarchChanged_Rebind);
            MakeBindReadyAndRebindAll();
            Validate();
        }

        /// <summary>
        /// Despite its name, the parameter is a MarchInfo; its MarchId is what gets checked.
        /// </summary>
        private void OnMarchChanged_Rebind(BelneVo.Flibustiers.Common.Api.MarchInfo marchId)
        {
            if (Game.State.MapManager.Context.UserMarches.IsPlayerMarch(marchId.MarchId))
            {
                Validate();
            }
        }

        void Validate()
        {
            // A count of 0 deactivates the badge, and rebinding refreshes the number shown.
            gameObject.SetActive(HaveAnyMarches);
            RebindAll();
        }
        public void OpenStaffMarchesTab()
        {
            // Opens tab index 2 of the Staff window, the same tab ResourcesInfoController opens.
            Staff_MarchesTab tab = Game.UI.GetTab<Staff_MarchesTab>(WindowId.Staff, 2);
            tab.Open();
        }
    }
}
