/*
 * Shows a HUD chest button while the chest manager reports a maintenance chest available, and
 * plays an opening sequence on click. OpenMaintenanceChest sets the state to Opening, plays the
 * sound and starts a coroutine. After 1.2 seconds the coroutine asks the manager to open the
 * chest, but only in the City state with no state switch running and no active window controller.
 * Otherwise the state falls back to Idle so the button can be pressed again.
 */
using System;
using System.Collections;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using UnityEngine;
using Random = System.Random;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for Maintenance chest button on Hud.
    /// </summary>
    public class HudButtonMaintenanceChest : AHudControl
    {
        /// <summary>
        /// Daily chest animation state  types.
        /// </summary>
        public enum DailyChestAnimationState
        {
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// Idle state 
            /// </summary>
            Idle,
            /// <summary>
            /// Opening state.
            /// </summary>
            Opening
        }

        /// <summary>
        /// Animation state.
        /// </summary>
        private DailyChestAnimationState _maintenancechestState;

        /// <summary>
        /// Show maintenance chest.
        /// </summary>
        [Bindable]
        private bool ShowMaintenanceChest { get { return Game.State.ChestManager.IsMaintenanceChestAvailable(); } }

        /// <summary>
        /// The property is typed Enum, with ReturnType naming the concrete enum for the binding. It
        /// starts at None, the field's default value.
        /// </summary>
        [Bindable(ReturnType = typeof(DailyChestAnimationState))]
        public Enum MaintenanceChestState
        {
            get { return _maintenancechestState; }
        }

        protected override void OnInitialize()
        {
          
            CheckVisibility();
            // Each availability change re-checks visibility and then rebinds.
            Game.State.ChestManager.ListenMeintenanceChest(() =>
            {
                CheckVisibility();
                RebindAll();
            });

            MakeBindReadyAndRebindAll();
        }

    
        private void CheckVisibility()
        {
            gameObject.SetActive(ShowMaintenanceChest);
        }

        public void OpenMaintenanceChest()
        {
            // Repeated clicks are ignored while opening, so only one coroutine and one sound run
            // at a time.
            if (_maintenancechestState == DailyChestAnimationState.Opening)
                return;
            _maintenancechestState = DailyChestAnimationState.Opening;

            StartCoroutine(OpenMaintenanceChestPopup());
            Audio.Play(AudioId.ChestOpen, false);
            // Rebinding at once lets bound views see Opening during the delay.
            RebindAll();
        }

        private IEnumerator OpenMaintenanceChestPopup()
        {
            yield return new WaitForSeconds(1.2f);

            // The conditions are checked after the wait, at that moment rather than at the click.
            // When the chest is opened the state stays Opening; only the else branch resets it to
            // Idle.
            if (Manager.CurrentState == GameState.City && !Manager.SwitchInProcess && !UI.Manager.HasWindowActiveController)
                Game.State.ChestManager.OpenMaintenanceChest();
            else
                _maintenancechestState = DailyChestAnimationState.Idle;

            RebindAll();
        }
    }
}
