/*
 * Shows a user-NPC effect on each map cell whose data has IsMyNpc set, following the add, remove
 * and update events of the cell controller. Effects come from a shared pool and are stored by cell
 * point. Add ignores cells that are not the player's NPC, update adds or removes as the flag
 * changes, and remove disposes the effect and returns it to the pool.
 */
using System.Collections.Generic;
using Map.View.Cells;
using UnityEngine;
using Utils;
using Map.View.Components;

namespace Map.View.Controllers
{
    public class MapViewUserNpcTargetController : MapViewController
    {
        private static readonly PoolFactory<MapViewEffectCell> Factory = new PoolFactory<MapViewEffectCell>(() => new MapViewEffectCell());

        private readonly Dictionary<Point, MapViewEffectCell> _map = new Dictionary<Point, MapViewEffectCell>();

        protected override void Initialize()
        {
            var controller = Get<MapViewCellController>();
            controller.SubscribeOnAdd(LifeTime, AddHanlder);
            controller.SubscribeOnRemoved(LifeTime, RemoveHandler);
            controller.SubscribeOnUpdated(LifeTime, UpdateHandler);
        }

        protected override void OnDispose()
        {
            foreach (var value in _map.Values)
            {
                value.Dispose();
                Factory.Push(value);
            }
            _map.Clear();
        }

        private void UpdateHandler(Map.Objects.MapCell cell)
        {
            // A cell that is already tracked and still an NPC gets no change.
            if (cell.Data.IsMyNpc && !_map.ContainsKey(cell.Point))
            {
                AddHanlder(cell);
            }
            else if (!cell.Data.IsMyNpc)
            {
                // RemoveHandler does nothing if the point is not tracked.
                RemoveHandler(cell.Point);
            }
        }

        private void RemoveHandler(Point position)
        {
            MapViewEffectCell cell;
            if (_map.TryGetValue(position, out cell))
            {
                cell.Dispose();
                Factory.Push(cell);
                _map.Remove(position);
            }
        }

        private void AddHanlder(Map.Objects.MapCell cell)
        {
            if (!cell.Data.IsMyNpc) return;

            var effect = Factory.Pop();
            effect.SetContent(ViewContext, ViewContext.EffectsPrefabPathProvider.GetUserNPCEffectPrefab(), cell.Point);

            // Relies on the point not being tracked yet; Dictionary.Add throws on a duplicate key.
            _map.Add(cell.Point, effect);
        }
    }
}
