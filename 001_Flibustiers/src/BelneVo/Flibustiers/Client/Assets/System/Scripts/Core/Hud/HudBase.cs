/*
 * Base for the HUD variants: Init, HideHud, ShowHud and SwitchState are empty hooks that the
 * platform-specific subclasses override, and InitHudControls lets those subclasses start every HUD
 * control.
 */
using UnityEngine;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class HudBase : APropertyBindableBehaviour
    {
        [SerializeField] protected Canvas CanvasRoot;
        

        public virtual void Init(Camera camera)
        {
            
        }

        public virtual void HideHud()
        {

        }

        public virtual void ShowHud()
        {

        }

        public virtual void SwitchState(GameState state)
        {

        }

        protected void InitHudControls()
        {
            // FindObjectsOfTypeAll also returns inactive objects, so controls on hidden panels are
            // initialized too, each tied to Game.Lifetime.
            var hudControls = Resources.FindObjectsOfTypeAll<AHudControl>();
            foreach (var hudControl in hudControls)
            {
                hudControl.Initialize(Game.Lifetime);
            }
        }
    }
}
