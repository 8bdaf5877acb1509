/*
 * Builds one background view per cell of the saved background grid and keeps the views in _views,
 * which is the source for saving, undo snapshots and cross-decor removal. Initialize fills the
 * prefab table, links the editor history to the brush provider's undo/redo flags, and subscribes
 * to randomize, save and remove-cross-decor requests before it reads the grid and builds the
 * views. Randomize and remove-cross-decor are recorded in MapEditorHistory as a pair of actions
 * that rebuild state from captured snapshots, so undo and redo restore whole layouts. Views are
 * rebuilt by disposing every current view and creating fresh ones.
 */
using System.Linq;
using Map.Converters;
using Map.MapEditor;
using Map.Objects;
using Map.Providers;
using Map.Utils;
using Map.View;
using Map.View.Components;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using System.Collections.Generic;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewBackgroundCellController : MapViewController
    {
        private MapBackgroundCell[,] _backgrounds;
        private MapBackgroundConverter _backgroundConverter;
        private MapConverter _mapConverter;
        private MapViewGridDecorController _decorController;
        private MapGridLockCellsController _lockCellsController;

        private readonly Dictionary<string, MapBackgroundCellPrefab> _prefabs =
            new Dictionary<string, MapBackgroundCellPrefab>();

        private readonly List<MapBackgroundCellSelectPrefab> _views = new List<MapBackgroundCellSelectPrefab>();
        private MapEditorHistory _history;

        protected override void Initialize()
        {
            // Prefabs are keyed by Id, and a later prefab with a duplicate Id replaces the earlier
            // one. Looking up an Id that is missing here makes the indexer throw
            // KeyNotFoundException.
            DisposePrefabs();
            foreach (var prefab in View.BackgroundPrefabs)
            {
                _prefabs[prefab.Id] = prefab;
            }

            _mapConverter = Converter;
            _decorController = Get<MapViewGridDecorController>();
            _lockCellsController = Get<MapGridLockCellsController>();
            var brushProvider = Context.GameProvider.Get<MapUnityBrushProvider>();
            _history = MapEditorHistory.Get(Context);
            // Keeps the provider's HasUndo and HasRedo in step with the history after each change,
            // so UI reading the provider sees the current availability.
            _history.Change += () =>
            {
                brushProvider.HasRedo = _history.CanRedo;
                brushProvider.HasUndo = _history.CanUndo;
            };
            // The history is disposed when this controller's lifetime ends.
            LifeTime.AddAction(_history.Dispose);
            brushProvider.HistoryManager = _history;
            brushProvider.SubscribeOnBackgroundRandomize(LifeTime, () =>
            {
                // The snapshots before and after randomizing are stored as Id/Point pairs rather
                // than view objects, because views are disposed on every rebuild. Each Name must
                // match a prefab Id for InstantiateById to find it.
                var last = _views
                    .Select(s => new MapBackgroundCell { Id = s.Name, Point = s.Point })
                    .ToArray();
                Randomize();
                var random = _views
                    .Select(s => new MapBackgroundCell { Id = s.Name, Point = s.Point })
                    .ToArray();
                // The first action rebuilds the randomized layout and the second rebuilds the
                // previous one, so undo and redo swap between the two snapshots.
                _history.Execute(
                () =>
                {
                    foreach (var view in _views)
                    {
                        view.Dispose();
                    }

                    _views.Clear();
                    foreach (var point in random)
                    {
                        _views.Add(InstantiateById(point));
                    }
                },
                () =>
                {
                    foreach (var view in _views)
                    {
                        view.Dispose();
                    }

                    _views.Clear();
                    foreach (var point in last)
                    {
                        _views.Add(InstantiateById(point));
                    }
                },
                "randomize background");
            });

            brushProvider.SubscribeOnBackgroundSaveData(LifeTime, Save);
            brushProvider.SubscribeOnRemoveCrossDecor(LifeTime, () =>
            {
                // Snapshot of the decor before removal. Both actions restore it first, so redoing
                // applies the cross removal to the same starting set each time.
                var last = _decorController.ToArray();
                _history.Execute(
                    () =>
                    {
                        _decorController.RemoveAll();
                        foreach (var point in last)
                        {
                            _decorController.Add(point.RootPosition, point.Root.Prefab, point.Root.Rotation,
                                point.Root.Offset);
                        }

                        RemoveCrossDecor();
                    },
                    () =>
                    {
                        _decorController.RemoveAll();
                        foreach (var point in last)
                        {
                            _decorController.Add(point.RootPosition, point.Root.Prefab, point.Root.Rotation,
                                point.Root.Offset);
                        }
                    },
                    "remove cross decor");
            });
            // The converter and the grid must be set before Update, which reads both to place the
            // views.
            _backgroundConverter = ViewContext.BackgroundConverter;
            _backgrounds = Context.GameProvider.BackgroundProvider.GetBackgrounds();
            Update();
        }

        private void RemoveCrossDecor()
        {
            // Does nothing until the decor controller reports that it has loaded.
            if (_decorController.Loaded)
            {
                var ms = Context.GameProvider.MapSize;
                const float treshold = 0.9f;

                const int width = 100;
                const int height = 100;
                const int formWidth = 10;
                foreach (var backgraound in _views)
                {
                    var pos = backgraound.transform.localPosition;
                    // Only views whose local position has non-negative x and non-positive z are
                    // considered.
                    if (pos.x < 0 || pos.z > 0)
                    {
                        continue;
                    }

                    // Views whose prefab Id has no entry in MapBackgroundProvider.AssetLake, or
                    // whose path is empty, are skipped.
                    MapBackgroundProvider.AssetLake.TryGetValue(backgraound.Prefab.Id, out string path);
                    if (!string.IsNullOrEmpty(path))
                    {
                        Texture2D tex = null;
                        if (tex != null)
                        {
                            var w = width * formWidth;
                            var h = height * formWidth;
                            for (var x = 0; x < w; x++)
                            {
                                for (var y = 0; y < h; y++)
                                {
                                    var ix = x / ((float)w);
                                    var iy = 1 - y / ((float)h);
                                    var point = tex.GetPixelBilinear(ix, iy);
                                    var gray = point.maxColorComponent;
                                    var dx = (1 - ix) * width;
                                    var dy = (iy) * height;
                                    var px = pos.x + dx;
                                    var pz = pos.z - dy;
                                    if (gray >= treshold)
                                    {
                                        var p = _mapConverter.WorldToMap(new Vector3(px, 0, pz));
                                        if (p.x < ms.Width && p.y < ms.Height)
                                        {
                                            try
                                            {
                                                _decorController.Remove(p);
                                                _lockCellsController.Lock(p);
                                            }
                                            catch (System.Exception ex)
                                            {
                                                Debug.Log(ex);
                                                throw;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Save(IMapBackgroundWriteData writable)
        {
            // The output has the same dimensions as the loaded grid, and each view writes its cell
            // at its own Point. A Point outside those bounds throws IndexOutOfRangeException, and
            // positions without a view stay null.
            var list = new MapBackgroundCell[_backgrounds.GetLength(0),_backgrounds.GetLength(1)];
            foreach (var view in _views)
            {
                list[view.Point.x, view.Point.y] = new MapBackgroundCell { Id = view.Name, Point =  view.Point};
            }
            // With the MapUnityBrushProvider writer, this serializes the grid to
            // backgrounds.bytes.
            writable.Write(list);
        }

        private void DisposePrefabs()
        {
            _prefabs.Clear();
        }

        /// <summary>
        /// Disposes every view and empties the prefab table, so a new Initialize starts from
        /// nothing.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var view in _views)
            {
                view.Dispose();
            }

            _views.Clear();

            DisposePrefabs();
        }

        /// <summary>
        /// Rebuilds all views from the saved grid. Iterating a 2D array visits every element, and
        /// each element must be non-null because its Point is read.
        /// </summary>
        private void Update()
        {
            foreach (var view in _views)
            {
                view.Dispose();
            }

            _views.Clear();

            foreach (var point in _backgrounds)
            {
                _views.Add(InstantiateBySaved(point));
            }
        }

        /// <summary>
        /// Replaces every view with one built from a random prefab while keeping each cell's
        /// position; _backgrounds itself is not modified.
        /// </summary>
        public void Randomize()
        {
            foreach (var view in _views)
            {
                view.Dispose();
            }

            _views.Clear();
            foreach (var point in _backgrounds)
            {
                _views.Add(InstantiateRandom(point));
            }
        }

        private MapBackgroundCellSelectPrefab InstantiateBySaved(MapBackgroundCell point)
        {
            // The prefab comes from the saved grid entry at the cell's own Point, so a cell whose
            // Point differs from its array index takes the Id stored at that Point.
            var prefab = _prefabs[_backgrounds[point.Point.x, point.Point.y].Id];
            var view = new GameObject(point.Point.ToString()).AddComponent<MapBackgroundCellSelectPrefab>();
            // Parented with worldPositionStays set to false, so the localPosition assigned below
            // is relative to the backgrounds parent.
            view.transform.SetParent(ViewContext.TransformProvider.BackgruoundsTransform, false);
            view.SetContent(prefab, View.BackgroundPrefabs);
            view.transform.localPosition = _backgroundConverter.ToWorld(point.Point);
            view.Point = point.Point;
            return view;
        }

        private MapBackgroundCellSelectPrefab InstantiateById(MapBackgroundCell point)
        {
            // Unlike InstantiateBySaved, the prefab comes from the cell's own Id, which is how
            // history snapshots are replayed.
            var prefab = _prefabs[point.Id];
            var view = new GameObject(point.Point.ToString()).AddComponent<MapBackgroundCellSelectPrefab>();
            view.transform.SetParent(ViewContext.TransformProvider.BackgruoundsTransform, false);
            view.SetContent(prefab, View.BackgroundPrefabs);
            view.transform.localPosition = _backgroundConverter.ToWorld(point.Point);
            view.Point = point.Point;
            return view;
        }

        private MapBackgroundCellSelectPrefab InstantiateRandom(MapBackgroundCell point)
        {
            // UnityEngine.Random.Range with ints excludes the upper bound, so with 4 prefabs the
            // index is 0 to 3, each equally likely.
            var prefab = View.BackgroundPrefabs[Random.Range(0, View.BackgroundPrefabs.Length)];
            var view = new GameObject(point.Point.ToString()).AddComponent<MapBackgroundCellSelectPrefab>();
            view.transform.SetParent(ViewContext.TransformProvider.BackgruoundsTransform, false);
            view.SetContent(prefab, View.BackgroundPrefabs);
            view.transform.localPosition = _backgroundConverter.ToWorld(point.Point);
            view.Point = point.Point;
            return view;
        }
    }

}
