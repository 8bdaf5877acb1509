/*
 * Keeps one pooled effect view on each shown resource-generator cell whose data has a march id,
 * keyed by the cell point. It follows the cell controller's add, remove and update signals, so
 * effects appear and disappear along with the cell views. An update adds the effect when a march
 * id appears and removes it when the id is cleared. On dispose, every remaining effect is disposed
 * and pushed back to the static pool.
 */
using System.Collections.Generic;
using Map.Objects;
using Map.View.Cells;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using KingdomCellObjectType = BelneVo.Flibustiers.Common.Api.KingdomCellObjectType;

namespace Map.View.Controllers
{
    public class MapViewActiveDepositEffectController : MapViewController
    {
        /// <summary>
        /// A static pool shared by every instance of this controller. Effects are disposed before
        /// being pushed back, and SetContent configures them again after Pop.
        /// </summary>
        private readonly static PoolFactory<MapViewEffectCell> Factory = new PoolFactory<MapViewEffectCell>(()=> new MapViewEffectCell());
        private readonly Dictionary<Point, MapViewEffectCell> _map = new Dictionary<Point, MapViewEffectCell>();
        
        protected override void Initialize()
        {
            var cellController = Get<MapViewCellController>();
            cellController.SubscribeOnAdd(LifeTime, AddHanlder);
            cellController.SubscribeOnRemoved(LifeTime, RemoveHandler);
            cellController.SubscribeOnUpdated(LifeTime, UpdateHandler);
        }

        protected override void OnDispose()
        {
            foreach (var effect in _map.Values)
            {
                effect.Dispose();
                Factory.Push(effect);
            }
            _map.Clear();
        }

        private void UpdateHandler(MapCell cell)
        {
            if (cell.ObjectType == KingdomCellObjectType.ResourceGenerator)
            {
                // The ContainsKey check prevents a second Dictionary.Add for the same point, which
                // would throw. If the march id changes from one non-null value to another, the
                // existing effect is kept.
                if(cell.Data.MarchId != null && _map.ContainsKey(cell.Point) == false)
                    AddHanlder(cell);
                else if(cell.Data.MarchId == null)
                    RemoveHandler(cell.Point);
            }
        }

        private void RemoveHandler(Point position)
        {
            // Points with no effect, such as a removed cell of any other type, are ignored.
            if(_map.TryGetValue(position, out var point))
            {
                point.Dispose();
                Factory.Push(point);
                _map.Remove(position);
            }
        }

        private void AddHanlder(MapCell cell)
        {
            // The add signal fires for every cell type, so the type and march id test is repeated
            // here.
            if (cell.ObjectType == KingdomCellObjectType.ResourceGenerator && cell.Data.MarchId != null)
            {
                var point = Factory.Pop();
                point.SetContent(ViewContext, ViewContext.EffectsPrefabPathProvider.GetActiveDepositPrefabPath(), cell.Point);
                _map.Add(cell.Point, point);
            }
        }
    }
}
