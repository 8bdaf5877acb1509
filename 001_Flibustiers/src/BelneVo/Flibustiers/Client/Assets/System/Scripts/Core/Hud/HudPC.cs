/*
 * PC HUD whose layout follows a bound State property instead of toggling objects itself.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.Assets.System.Scripts.Core;
using JetBrains.Annotations;
using System;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class HudPC : HudBase
    {
        [Bindable(ReturnType=typeof(GameState))]
        [UsedImplicitly]
        private Enum State => Game.Manager.CurrentState;

        public override void Init(UnityEngine.Camera camera)
        {
            CanvasRoot.worldCamera = camera;
            
            InitHudControls();
            // Binding is enabled only after the camera is set and the controls are initialized.
            MakeBindReadyAndRebindAll();
        }
        public override void SwitchState(GameState state)
        {
            // Re-reading every bindable picks up the new State from Game.Manager; the argument
            // itself is not used.
            RebindAll();
        }
    }
}
