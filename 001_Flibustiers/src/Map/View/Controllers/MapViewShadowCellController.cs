/*
 * Tells each map cell view whether it stands on ground, using the water grid from
 * WaterCellsProvider. Once the grid arrives, it subscribes to cell add and update events and runs
 * over the cells already present.
 */
using Map.Objects;
using Map.Providers;
using Map.View.Components;
using UnityEngine;

namespace Map.View.Controllers
{
    public class MapViewShadowCellController : MapViewController
    {
        private MapViewCellController _cellController;
        private MapUserDataProvider _userData;
        private BitArea _area;
        
        protected override void Initialize()
        {
            base.Initialize();
            GameContextProvider.WaterCellsProvider.GetGridAsync(LifeTime, area =>
            {
                _area = area;
                // The cell controller is fetched and subscribed only inside this callback, so no
                // cell is handled before the water grid exists.
                _cellController = Get<MapViewCellController>();
                _cellController.SubscribeOnAdd(LifeTime, CellHandler);
                _cellController.SubscribeOnUpdated(LifeTime, CellHandler);
                Update();
            });
        }

        private void Update()
        {
            foreach (MapViewCell cell in _cellController.Cells)
            {
                UpdateCell(cell);
            }
        }

        private void CellHandler(Map.Objects.MapCell mapCell)
        {
            MapViewCell cell = _cellController.Get(mapCell.Point);
            if (cell != null)
            {
                UpdateCell(cell);
            }
        }
        
        private void UpdateCell(MapViewCell cell)
        {
            // Cells with no lifetime, or a terminated one, are skipped.
            var lifetime = cell.Lifetime;
            if (lifetime == null || lifetime.IsTerminated)
            {
                return;
            }
            // Runs when the cell's view is ready; a set water bit at the cell's position means the
            // cell is not ground.
            cell.SubscribeOnViewReady(lifetime, delegate(Transform transform)
            {
                var shadowComponent = transform.GetComponent<IMapViewCellShadowComponent>();
                if (shadowComponent != null)
                {
                    var point = cell.Position;
                    shadowComponent.SetIsGround(!_area[point.x, point.y]);
                }
            });
        }
    }
}
