/*
 * Registers the map's touch camera transform with the FPS manager for the controller's lifetime.
 */
using Flibustiers.Client.Assets.System.Core;

namespace Map.View.Controllers
{
    public class MapViewGameFpsController : MapViewController
    {
        protected override void Initialize()
        {
            Game.FpsManager.RegisterTransformChange(LifeTime, View.TouchCamera.Transform);
        }
    }
}
