/*
 * Holds the water grid once it arrives asynchronously and fires a signal when it does. Callers can
 * check IsReady, run code once the grid is ready, or ask whether a point is water.
 */
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewWaterController : MapViewController
    {
        public bool IsReady
        {
            get { return _cells != null; }
        }

        private Map.Objects.BitArea _cells;
        private Signal _onLoaded;

        protected override void Preinitialize()
        {
            // Created in Preinitialize so it exists before the grid callback fires or any caller
            // subscribes.
            _onLoaded = new Signal(LifeTime);
        }

        protected override void Initialize()
        {
            GameContextProvider.WaterCellsProvider.GetGridAsync(LifeTime, result =>
            {
                _cells = result;
                _onLoaded.Fire();
            });
        }

        public void ExecuteOnReady(Lifetime lifetime, System.Action listener)
        {
            if (_cells != null)
            {
                // Runs at once if the grid is already loaded; otherwise it waits for the signal
                // under the caller's lifetime.
                listener.Invoke();
            }
            else
            {
                _onLoaded.Subscribe(lifetime, listener);
            }
        }

        public bool IsWater(Point position)
        {
            // Returns false before loading or outside the area, and checks both before indexing
            // the grid.
            return _cells != null && _cells.Contains(position) && _cells[position.x, position.y];
        }
    }
}
