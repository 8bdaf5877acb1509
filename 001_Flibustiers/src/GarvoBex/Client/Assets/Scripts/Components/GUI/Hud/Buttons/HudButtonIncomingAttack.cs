/*
 * Shows the HUD incoming-attack button only while the map context lists at least one incoming
 * attack, labelled with their count. The control switches its own game object on or off at start
 * and on every change to the IncomingAttack collection, then rebinds. Clicking opens the incoming
 * attacks tab.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.UI;
using BelneVo.Flibustiers.Common.Utils;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for IncomingAttack button on Hud.
    /// </summary>
    public class HudButtonIncomingAttack : AHudControl
    {

        [Bindable]
        private bool ShowIncomingAttacks { get { return Game.State.MapManager.Context.IncomingAttack.Any(); } }

        [Bindable]
        private string NumberIncomingAttacks { get { return Game.State.MapManager.Context.IncomingAttack.Count.ToString(); } }

        protected override void OnInitialize()
        {
          
            // Visibility is set before subscribing, so the button starts in the right state even
            // if no change ever fires.
            CheckVisibility();
            // The id and action arguments are ignored; the whole collection is re-read on each
            // change.
            Game.State.MapManager.Context.IncomingAttack.SubscribeOnChanged(_lifetime, (id, action) => OnIncomingAttackChanged());

            MakeBindReadyAndRebindAll();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(ShowIncomingAttacks);
        }

        private void OnIncomingAttackChanged()
        {
            CheckVisibility();
            RebindAll();
        }

        public void OpenIncomingAttacks()
        {
            UI.GetTab<IncomingAttackListTab>(WindowId.IncomingAttacks).Open();
        }
    }
}
