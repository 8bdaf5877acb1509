/*
 * Binds the VIP active flag and timer text to the HUD and opens the VIP status tab on demand;
 * every VIP status change triggers a full rebind and ignores the change payload.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonVip : AHudControl
    {
        [Bindable]
        private bool VipIsActive => State.VipStatusManager.VipStatusIsActive;

        [Bindable]
        private string VipTimer => State.VipStatusManager.VipTimer;

        protected override void OnInitialize()
        {
            State.VipStatusManager.ListenVipStatusChange(_lifetime, data => RebindAll());
            MakeBindReadyAndRebindAll();
        }

        public void OpenVip()
        {
            UI.GetTab<VipStatus_Tab>(WindowId.VipStatusInfo, 0).Open();
        }
    }
}
