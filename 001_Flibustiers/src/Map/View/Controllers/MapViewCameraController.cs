/*
 * On builds other than the PC version, turns the map camera and canvas off while a GUI window is
 * open and back on when none is. It checks once at start and again on every window open and close.
 */
using Flibustiers.Client.Assets.System.Core;

namespace Map.View.Controllers
{
    public class MapViewCameraController : MapViewController
    {
        protected override void Initialize()
        {
            if(Game.IsPCVersion)
                return;

            GameContextProvider.GuiProvider.SubscribeOnWindowOpened(LifeTime, UpdateCamera);
            GameContextProvider.GuiProvider.SubscribeOnWindowClosed(LifeTime, UpdateCamera);
            UpdateCamera();
        }
        
        private void UpdateCamera()
        {
            View.EnableCanvas = View.EnableCamera = !GameContextProvider.GuiProvider.WindowOpened;
        }
    }
}
