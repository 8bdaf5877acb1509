/*
 * Shows a cylinder marker on every decor cell inside the visible part of the map, as an editor
 * overlay. When a brush provider exists, its show-filled-cells flag turns the overlay on and off.
 * Without one, the overlay is always on. Each time the overlay is enabled, it subscribes to decor
 * load/add/remove events and view movement for a nested lifetime, and each event re-runs Validate.
 * Validate compares the markers that exist with the decor cells in the current viewport, creates
 * the missing markers and destroys the rest. Ending the nested lifetime destroys all markers.
 */
using System.Collections.Generic;
using Map.MapEditor.Components;
using Map.Objects;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewFilledDecorCellsController : Map.View.MapViewController
    {
        private MapViewGridDecorController _decorController;
        private MapViewLookController _look;
        /// <summary>
        /// Live markers, keyed by the decor cell position they mark.
        /// </summary>
        private Dictionary<Point, UnityEngine.GameObject> _cells;

        
        public MapViewFilledDecorCellsController()
        {
        }

        protected override void Initialize()
        {
            _cells = new Dictionary<Point, UnityEngine.GameObject>();
            _look = Get<MapViewLookController>();
            _decorController = Get<MapViewGridDecorController>();

            var provider = GameContextProvider.Get<MapUnityBrushProvider>();
            if (provider != null)
            {
                provider.SubscribeOnShowFilledCells(LifeTime, () =>
                {
                    if (provider.ShowFilledCells)
                    {
                        OnInitializeHandler();
                    }
                    else
                    {
                        // Terminating the nested lifetime drops the subscriptions and runs the
                        // action that clears the markers.
                        _lifetimeDefinition?.Terminate();
                    }
                });

                if (provider.ShowFilledCells)
                {
                    OnInitializeHandler();
                }
            }
            else
            {
                OnInitializeHandler();
            }
        }

        BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _lifetimeDefinition;
        private void OnInitializeHandler()
        {
            // Creates a nested lifetime under the controller's LifeTime. Its end action clears the
            // markers and resets the field so that the overlay can be enabled again.
            _lifetimeDefinition = Lifetimes.Define(LifeTime);
            _lifetimeDefinition.Lifetime.AddAction(() =>
            {
                Clear();
                _lifetimeDefinition = null;
            });

            _decorController.SubscribeOnLoaded(_lifetimeDefinition.Lifetime, Validate);
            _decorController.SubscribeOnAdded(_lifetimeDefinition.Lifetime, cell => { Validate(); });
            _decorController.SubscribeOnRemoved(_lifetimeDefinition.Lifetime, removedPoint =>
            {
                // The marker for a removed point is destroyed immediately. Validate then
                // reconciles the rest.
                if (_cells.TryGetValue(removedPoint, out var cell))
                {
                    Object.Destroy(cell);
                    _cells.Remove(removedPoint);
                }

                Validate();
            });

            View.SubscribeOnMove(_lifetimeDefinition.Lifetime, vector3 => Validate());

            Validate();
        }

        protected override void OnDispose()
        {
            Clear();
        }

        private void Clear()
        {
            foreach (var cell in _cells.Values)
            {
                Object.Destroy(cell);
            }

            _cells.Clear();
        }

        private void Validate()
        {
            // Nothing is drawn until the decor grid reports that it has loaded.
            if (!_decorController.Loaded)
            {
                return;
            }

            var cells = ListPool<DecorCell>.Pop();
            var removeCells = ListPool<UnityEngine.GameObject>.Pop();

            var viewport = _look.MapViewport;
            // Every existing marker starts as a removal candidate. Those still matching a visible
            // decor cell are taken back off the list below.
            foreach (var kvp in _cells)
            {
                removeCells.Add(kvp.Value);
            }

            _decorController.GetArea(viewport, cells);
            foreach (var cell in cells.Enumerator())
            {
                // A new marker is created only for a visible cell that does not have one yet.
                if (!_cells.ContainsKey(cell.Position) && InVisibleArea(cell.Position))
                {
                    var marker = UnityEngine.GameObject.CreatePrimitive(UnityEngine.PrimitiveType.Cylinder);
                    marker.name = "F_" + cell.Position;
                    marker.transform.localPosition = Converter.MapToWorld(cell.Position);
                    marker.transform.localScale = new UnityEngine.Vector3(0.5f, 1f, 0.5f);
                    marker.transform.SetParent(ViewContext.TransformProvider.DecorTransform, false);
                    _cells.Add(cell.Position, marker);
                }
                else if (InVisibleArea(cell.Position))
                {
                    removeCells.Remove(_cells[cell.Position]);
                }
            }

            if (removeCells.Count > 0)
            {
                foreach (var gameObject in removeCells.Enumerator())
                {
                    // The map key is recovered from the marker's position. This relies on
                    // WorldToMap undoing the MapToWorld used when the marker was placed.
                    _cells.Remove(Converter.WorldToMap(gameObject.transform.localPosition));
                    UnityEngine.Object.Destroy(gameObject);
                }
            }

            // Both temporary lists go back to the pool once the pass is done.
            ListPool.Push(cells);
            ListPool.Push(removeCells);
        }

        private bool InVisibleArea(Point cell)
        {
            return _look.InVisibleArea(cell);
        }
    }
}
