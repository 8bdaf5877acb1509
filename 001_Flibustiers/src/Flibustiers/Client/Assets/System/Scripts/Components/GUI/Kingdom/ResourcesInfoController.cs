/*
 * HUD badge for the user's resource marches. It is shown only while ResourceMarchesCount is
 * non-zero, displays that count, and opens the Staff window's marches tab when pressed. Change
 * notifications rebind it only for marches that IsPlayerMarch accepts.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class ResourcesInfoController : AHudControl
    {
        [Binding.Bindable]
        public bool HaveAnyMarches => Game.State.MapManager.Context.UserMarches.ResourceMarchesCount != 0;

        [Binding.Bindable]
        public string MarchesCount => Game.State.MapManager.Context.UserMarches.ResourceMarchesCount.ToString();

        protected override void OnInitialize()
        {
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
            // A count of 0 hides the badge. Other march kinds do not affect it.
            gameObject.SetActive(HaveAnyMarches);
            RebindAll();
        }
        public void OpenStaffMarchesTab()
        {
            // Opens tab index 2 of the Staff window, the same tab MarchesInfoController opens.
            Staff_MarchesTab tab = Game.UI.GetTab<Staff_MarchesTab>(WindowId.Staff, 2);
            tab.Open();
        }
    }
}
