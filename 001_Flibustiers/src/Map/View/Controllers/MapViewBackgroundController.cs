/*
 * Streams background tile views in and out as the camera moves. Initialize builds one prefab pool
 * per background id, reads the whole background grid once from the background provider, and
 * records the grid's bounds. Update then runs on every camera move and on context load. It
 * releases instances that are outside the world viewport, and it instantiates a pooled prefab for
 * each visible grid cell that has no view yet. _views maps each grid point to its live instance
 * and is the only record of what is shown.
 */
using System.Collections.Generic;
using Map.Converters;
using Map.Objects;
using Map.Providers;
using Map.View.Components;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewBackgroundController : MapViewController
    {
        /// <summary>
        /// Pools are looked up by the instance's Id when releasing and by the grid cell's Id when
        /// instantiating, so a grid id with no matching prefab raises KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, PrefabPoolFactory<MapBackgroundCellPrefab>> _prefabs = new Dictionary<string, PrefabPoolFactory<MapBackgroundCellPrefab>>();
        private readonly Dictionary<Point, MapBackgroundCellPrefab> _views = new Dictionary<Point, MapBackgroundCellPrefab>();
        private MapBackgroundCell[,] _backgrounds;
        private MapBackgroundConverter _converter;

        /// <summary>
        /// Scratch region and point that GetArea reuses on every call instead of allocating new
        /// ones.
        /// </summary>
        private Region _helpRegion = default;
        private Point _helpPoint = default;
        private int _maxX;
        private int _maxY;
        private MapTransformProvider _transformProvider;

        public MapViewBackgroundController()
        {
        }

        protected override void Initialize()
        {
            // Pools left over from an earlier Initialize are disposed, so calling it again does
            // not keep stale pools.
            DisposePrefabs();
            
            foreach (var prefab in View.BackgroundPrefabs)
            {
                _prefabs[prefab.Id] = new PrefabPoolFactory<MapBackgroundCellPrefab>(prefab);
            }

            _converter = ViewContext.BackgroundConverter;
            
            View.SubscribeOnMove(LifeTime, CameraMoveHandler);
            _transformProvider = ViewContext.TransformProvider;
            _backgrounds = Context.GameProvider.BackgroundProvider.GetBackgrounds();
            // These bounds let GetArea skip padded points that fall outside the background array.
            _maxX = _backgrounds.GetLength(0);
            _maxY = _backgrounds.GetLength(1);

            SubscirbeOnContextLoaded(LifeTime, Update);
        }

        private void DisposePrefabs()
        {
            foreach (var factory in _prefabs.Values)
            {
                factory.Dispose();
            }
            _prefabs.Clear();
        }

        protected override void OnDispose()
        {
            _views.Clear();
            DisposePrefabs();
        }
        
        private void CameraMoveHandler(UnityEngine.Vector3 position)
        {
            Update();
        }
        
        private void Update()
        {
            var viewport = View.WorldViewport;
            // An empty viewport leaves every current view in place.
            if(viewport.IsEmpty)
                return;

            // Out-of-view instances are released in this pass, but they are removed from _views in
            // a separate loop, because a dictionary cannot change while its values are enumerated.
            var remove = ListPool<MapBackgroundCellPrefab>.Pop();
            foreach (var view in _views.Values)
            {
                if(_converter.InViewport(view.Point, viewport) == false)
                {
                    remove.Add(view);
                    ReleaseInstance(view);
                }
            }
            
            foreach (var cell in remove)
            {
                _views.Remove(cell.Point);
            }
            
            var visible = GetArea(viewport, ListPool<MapBackgroundCell>.Pop());
            foreach (var cell in visible)
            {
                if(_views.ContainsKey(cell.Point) == false)
                {
                    var instance = Instantiate(cell);
                    _views.Add(cell.Point, instance);
                }
            }
            
            // After the new instances are created, each released instance whose pool reports
            // IsInstantiated as false is handed to the transform provider's pool.
            foreach (var cell in remove)
            {
                if(IsInstantiated(cell) == false)
                    ViewContext.TransformProvider.AddToPool(cell.gameObject);
            }
            ListPool.Push(remove);
            ListPool.Push(visible);
        }

        private List<MapBackgroundCell> GetArea(WorldViewport viewport, List<MapBackgroundCell> result = null)
        {
            if (result == null)
                result = new List<MapBackgroundCell>();

            var top = _converter.ToMap(viewport.TopLeft);
            var right = _converter.ToMap(viewport.TopRight);
            var bottom = _converter.ToMap(viewport.BottomLeft);
            // The region is padded by one cell before the top-left and two past the right and
            // bottom edges. For example, top (5,3), right.x 9 and bottom.y 7 give x 4, y 2, width
            // 11-4=7 and height 9-2=7. Because the loops use <=, they cover x 4..11 and y 2..9.
            _helpRegion.SetTo(top.x-1, top.y-1, (right.x + 2) - (top.x-1), (bottom.y + 2) - (top.y-1));

            for (var x = 0; x <= _helpRegion.width; x++)
            {
                for (var y = 0; y <= _helpRegion.height; y++)
                {
                    _helpPoint.SetTo(x + _helpRegion.x, y + _helpRegion.y);
                    // Each padded candidate must also pass the converter's viewport test and the
                    // grid bounds, so indexing _backgrounds never goes out of range.
                    if(_converter.InViewport(_helpPoint, viewport) &&
                        _helpPoint.x >= 0 && _helpPoint.x < _maxX &&
                        _helpPoint.y >= 0 && _helpPoint.y < _maxY)
                        result.Add(_backgrounds[_helpPoint.x, _helpPoint.y]);
                }
            }

            return result;
        }

        private void ReleaseInstance(MapBackgroundCellPrefab instance)
        {
            var prefab = _prefabs[instance.Id];
            prefab.Release(instance);
        }

        private bool IsInstantiated(MapBackgroundCellPrefab instance)
        {
            var prefab = _prefabs[instance.Id];
            return prefab.IsInstantiated(instance);
        }
        
        private MapBackgroundCellPrefab Instantiate(MapBackgroundCell point)
        {
            var id = _backgrounds[point.Point.x, point.Point.y].Id;
            var prefab = _prefabs[id];
            // The prefab pool creates the instance under the backgrounds transform, and the result
            // is then passed through the transform provider's FromPool.
            var instance = _transformProvider.FromPool<MapBackgroundCellPrefab>(prefab.Instantiate(_transformProvider.BackgruoundsTransform));
            instance.Point = point.Point;
            // The stored Point is the key later used to remove this instance from _views.
            instance.transform.localPosition = _converter.ToWorld(point.Point);

            return instance;
        }
    }
}
