/*
 * Mobile HUD that shows a bottom canvas plus one of three top bars, chosen by game state. Init
 * points the root canvas at the given camera and starts the HUD controls. HideHud turns everything
 * off, while ShowHud and SwitchState turn on the bar for the current state. TopKingdomsMapHud is
 * optional and null-checked at each use, while the other three references are assumed to be set.
 */
using UnityEngine;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class HudMobile : HudBase
    {
        [SerializeField] private Transform TopCityHud;
        [SerializeField] private Transform TopKingdomHud;
        [SerializeField] private Transform TopKingdomsMapHud;
        [SerializeField] private Canvas BottomHud;

        public override void Init(Camera camera)
        {
            CanvasRoot.worldCamera = camera;
            InitHudControls();
        }

        public override void HideHud()
        {
            BottomHud.gameObject.SetActive(false);
            TopCityHud.gameObject.SetActive(false);
            TopKingdomHud.gameObject.SetActive(false);
            if (TopKingdomsMapHud!=null)
                TopKingdomsMapHud.gameObject.SetActive(false);
        }

        public override void ShowHud()
        {
            BottomHud.gameObject.SetActive(true);
            // Only the matching top bar is activated; the others are not touched, so they stay as
            // HideHud left them, which is off.
            if (Game.Manager.CurrentState == GameState.City)
                TopCityHud.gameObject.SetActive(true);
            else if (Game.Manager.CurrentState == GameState.Kingdom)
                TopKingdomHud.gameObject.SetActive(true);
            else if (Game.Manager.CurrentState == GameState.KingdomsMap)
            {
                if (TopKingdomsMapHud != null)
                    TopKingdomsMapHud.gameObject.SetActive(true);
            }
        }

        public override void SwitchState(GameState state)
        {
            // The City branch tests the passed state; otherwise Game.Manager.CurrentState picks
            // the branch, and any other state leaves every bar as it was.
            if (state == GameState.City)
            {
                TopCityHud.gameObject.SetActive(true);
                TopKingdomHud.gameObject.SetActive(false);
                if (TopKingdomsMapHud!=null)
                    TopKingdomsMapHud.gameObject.SetActive(false);
            }
            else if (Game.Manager.CurrentState == GameState.Kingdom)
            {               
                TopCityHud.gameObject.SetActive(false);
                TopKingdomHud.gameObject.SetActive(true);
                if (TopKingdomsMapHud!=null)
                    TopKingdomsMapHud.gameObject.SetActive(false);
            }
            else if (Game.Manager.CurrentState == GameState.KingdomsMap)
            {
                TopCityHud.gameObject.SetActive(false);
                TopKingdomHud.gameObject.SetActive(false);
                if (TopKingdomsMapHud!=null)
                    TopKingdomsMapHud.gameObject.SetActive(true);
            }
        }
    }
}
