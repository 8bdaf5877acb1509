/*
 * Applies editor actions to the decor and lock grids, driven either by a texture mask or by an
 * explicit list of points. The actions are: reporting the matching cells, clearing them, locking
 * or unlocking them, filling them with decor, or removing a random share of the decor on them.
 * Mask-based actions first turn the texture into map cells through the collect controller, passing
 * the same fixed world width and height each time. Fills and random removals go through the editor
 * history from MapEditorHistory.Get as snapshot-and-rebuild steps. The do-action rebuilds all
 * decor from a snapshot and then applies the change; the undo-action only rebuilds. Fill layouts
 * are computed on a thread-pool worker and recorded in the Then continuation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map.Converters;
using Map.Objects;
using Map.View;
using Map.View.Controllers;
using Utils;
using MapSize = Map.Utils.MapSize;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewTextureMaskActionController : MapViewController
    {
        /// <summary>
        /// These two values are passed as the world width and height to every CollectCells call in
        /// this class.
        /// </summary>
        private const int UnityWorldWidth = 512;
        private const int UnityWorldHeight = 2048;

        private MapEditorHistory _history;
        private MapViewGridDecorController _decorController;
        private MapGridLockCellsController _lockController;
        private MapUnityBrushProvider _brushProvider;
        private MapViewCollectCellsByTextureMaskController _collectController;
        /// <summary>
        /// The handlers are bound to LifeTime directly, so they end together with the controller's
        /// lifetime.
        /// </summary>
        protected override void Initialize()
        {
            _brushProvider = Context.GameProvider.Get<MapUnityBrushProvider>();
            _brushProvider.SubscribeOnTextureMaskActionExecute(LifeTime, MaskTextureActionHandler);
            _brushProvider.SubscribeOnRequestCells(LifeTime, RequestCellsHandler);
            _brushProvider.SubscribeOnFill(LifeTime, FillHandler);
            _decorController = Get<MapViewGridDecorController>();
            _lockController = Get<MapGridLockCellsController>();
            _collectController = Get<MapViewCollectCellsByTextureMaskController>();
            _history = MapEditorHistory.Get(Context);
        }

        /// <summary>
        /// Fills an explicit set of points from data.Prefabs as one undoable step. No ratio
        /// applies, so each point gets exactly one placement attempt. Returns early when the grid
        /// is not loaded or the point list is null or empty.
        /// </summary>
        private void FillHandler(MapFillData data)
        {
            if (!_decorController.Loaded) return;
            var mapPoints = data.Points;
            if (mapPoints == null || mapPoints.Length == 0) return;
            var width = _decorController.Size.Width;
            var height = _decorController.Size.Height;
            // Same single-cell filter as the mask fill: no offsets, or only the zero offset.
            var prefabs = data.Prefabs.Where(b => b.Offsets == null || b.Offsets.Length == 0 || (b.Offsets.Length == 1 && b.Offsets[0] == Point.Zero)).ToArray();
            if (prefabs.Length != 0)
            {
                Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                {
                    // This branch places a decor at every given point, in the given order, with
                    // prefabs and rotations cycled as elsewhere (starting at prefab index 1 and 90
                    // degrees). Unlike the multi-cell branch, it does not check bounds or overlap.
                    var result = new DecorCell[mapPoints.Length];
                    var decorCount = mapPoints.Length;
                    var index = 0;
                    var randomIndex = 0;
                    var rotations = new[] { 0f, 90f, 180f, 270f };
                    for (var i = 0; i < decorCount; i++)
                    {
                        index++;
                        if (index >= prefabs.Length)
                        {
                            index = 0;
                        }
                        randomIndex++;
                        if (randomIndex >= rotations.Length) randomIndex = 0;

                        result[i] = new DecorCell
                        {
                            Prefab = prefabs[index].Path,
                            Offset = prefabs[index].Offsets,
                            Rotation = rotations[randomIndex],
                            X = mapPoints[i].x,
                            Y = mapPoints[i].y,
                        };
                        result[i].Name = result[i].ToString();
                    }
                    return result.ToList();
                }).Then((decors) =>
                {
                    // Snapshot taken when the worker's result is recorded. The do-action restores
                    // it and adds the new decor on top; the undo-action restores it alone.
                    var lastState = _decorController.ToArray();
                    _history.Execute(() =>
                    {
                        _decorController.RemoveAll();
                        foreach (var decorCell in lastState)
                        {
                            _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                        }
                        foreach (var decorCell in decors)
                        {
                            if (decorCell == null) continue;
                            _decorController.Add(decorCell.Position, decorCell.Prefab, decorCell.Rotation, decorCell.Offset);
                        }
                    }, () =>
                    {
                        _decorController.RemoveAll();
                        foreach (var decorCell in lastState)
                        {
                            _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                        }
                    }, "fill cells");
                });
            }
            else
            {
                // With no single-cell prefabs, the whole prefab set is used. Each point is tried
                // once, and points outside the map or already covered by this fill are skipped.
                prefabs = data.Prefabs;
                Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                {
                    var list = new List<DecorCell>();
                    var decors = new DecorCell[width, height];
                    // Here decorCount is the number of points, so there is one attempt per point.
                    var decorCount = mapPoints.Length;
                    var index = 0;
                    var randomIndex = 0;
                    var rotations = new[] { 0f, 90f, 180f, 270f };
                    var size = new MapSize(width, height);
                    for (var i = 0; i < decorCount; i++)
                    {
                        index++;
                        if (index >= prefabs.Length)
                        {
                            index = 0;
                        }
                        randomIndex++;
                        if (randomIndex >= rotations.Length) randomIndex = 0;

                        var position = mapPoints[i];
                        var x = position.x;
                        var y = position.y;

                        var p = prefabs[index];

                        // size.Contains is checked first, so an out-of-range point is skipped
                        // before it can index decors.
                        if (!size.Contains(position) || decors[x, y] != null) continue;
                        // A prefab with no offsets, or only (0, 0), takes the single cell and the
                        // current rotation.
                        if (p.Offsets == null || (p.Offsets.Length == 1 && p.Offsets[0].Equals(0, 0)))
                        {
                            decors[x, y] = new DecorCell
                            {
                                Prefab = p.Path,
                                Offset = new[] { new Point() },
                                Rotation = rotations[randomIndex]
                            };
                            list.Add(decors[x, y]);
                        }
                        else
                        {
                            var pos = new Point(x, y);
                            var points = ListPool<Point>.Pop();
                            // Footprint check as in the random fill: the prefab is placed only if
                            // every covered cell is inside the map and unclaimed. Placeholders
                            // then reserve those cells, and the multi-cell decor gets rotation 0.
                            MapConverter.GetPositions(pos, p.Offsets, points);
                            if (points.All(pt => size.Contains(pt) && decors[pt.x, pt.y] == null))
                            {
                                foreach (var offsetPoint in points)
                                {
                                    decors[offsetPoint.x, offsetPoint.y] = new DecorCell();
                                }
                                var cell = new DecorCell
                                {
                                    X = x,
                                    Y = y,
                                    Prefab = p.Path,
                                    Offset = p.Offsets,
                                    Rotation = 0,
                                };
                                cell.Name = cell.ToString();
                                list.Add(cell);
                            }

                            // The pooled list is returned on both outcomes.
                            ListPool.Push(points);
                        }
                    }
                    return list;
                }).Then(result =>
                {
                    var lastState = _decorController.ToArray();
                    _history.Execute(() =>
                    {
                        _decorController.RemoveAll();
                        foreach (var decorCell in lastState)
                        {
                            _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                        }
                        foreach (var decorCell in result)
                        {
                            _decorController.Add(decorCell.Position, decorCell.Prefab, decorCell.Rotation, decorCell.Offset);
                        }
                    }, () =>
                    {
                        _decorController.RemoveAll();
                        foreach (var decorCell in lastState)
                        {
                            _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                        }
                    }, "fill cells");
                });
            }
        }

        /// <summary>
        /// Answers a cell request by turning the mask into map points and handing them to the
        /// callback before returning. It uses the request's own converter when it has one and the
        /// controller's Converter otherwise. Unlike the action handlers, whether progress is shown
        /// follows data.ShowProgress.
        /// </summary>
        private void RequestCellsHandler(TextureMaskActionData data, Action<Point[]> callback)
        {
            var cells = _collectController.CollectCells(data.Converter ?? Converter, UnityWorldWidth, UnityWorldHeight, data.Texture, data.Accuracy, data.Color, data.Threashold,
                data.EqualsType, data.EqualsPercent, data.ShowProgress);
            callback(cells);
        }

        /// <summary>
        /// Dispatches a mask action by its type. Lock and UnLock share one handler that receives
        /// the target flag; any other type does nothing.
        /// </summary>
        private void MaskTextureActionHandler(TextureMaskActionData data)
        {
            switch (data.Type)
            {
                case TextureMaskActionType.Clear:
                    ClearHandler(data);
                    break;
                case TextureMaskActionType.Lock:
                case TextureMaskActionType.UnLock:
                    LockHandler(data, data.Type == TextureMaskActionType.Lock);
                    break;
                case TextureMaskActionType.Fill:
                    // Overload resolution picks the TextureMaskActionData fill below, not the
                    // MapFillData one above.
                    FillHandler(data);
                    break;
                case TextureMaskActionType.Remove:
                    RemoveFilledHandler(data);
                    break;
            }
        }

        /// <summary>
        /// Removes a random share (data.Ratio) of the decor lying on mask-selected cells, as one
        /// undoable step. Needs a valid brush suite and a loaded grid.
        /// </summary>
        private void RemoveFilledHandler(TextureMaskActionData data)
        {
            if (!_brushProvider.IsBrushSuiteValid || !_decorController.Loaded) return;
            var cells = _collectController.CollectCells(Converter,
                UnityWorldWidth, UnityWorldHeight,
                data.Texture,
                data.Accuracy, data.Color, data.Threashold,
                data.EqualsType, data.EqualsPercent, true);
            // A null or empty cell set ends the action before anything is recorded in history.
            if (cells == null || cells.Length == 0) return;
            var random = new Random();
            // Each selected cell that holds decor is mapped to that decor's root position.
            // Distinct then leaves one entry per root, so several selected cells that resolve to
            // the same root count once.
            var decors = cells.Where(d => _decorController.Get(d) != null).Select(d => _decorController.Get(d).RootPosition).Distinct().ToArray();
            int n = decors.Length;
            // Same in-place shuffle as the random-fill removal: each slot swaps with a random one
            // at or before it.
            while (--n > 0)
            {
                var temp = decors[n];
                int randomIndex = random.Next(0, n + 1);
                var randomDecor = decors[randomIndex];
                if (n == randomIndex) continue;
                decors[n] = randomDecor;
                decors[randomIndex] = temp;
            }
            var lastState = _decorController.ToArray();
            _history.Execute(() =>
            {
                _decorController.RemoveAll();
                foreach (var decorCell in lastState)
                {
                    _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                }
                // Truncated count over the shuffled roots, e.g. 10 roots with Ratio 0.25 give 2.
                // In ByBrush mode a decor is removed only when some entry of data.Names contains
                // its prefab path, with both lower-cased. Roots that fail this test still use up
                // the count, so fewer may be removed.
                var count = (int)(decors.Length * data.Ratio);
                for (var i = 0; i < count; i++)
                {
                    if (data.Method == TextureMaskActionData.EqualMethod.ByBrush)
                    {
                        // The prefab is looked up after the rebuild from the snapshot, so a redo
                        // reads the restored decor.
                        var decorPrefab = _decorController.Get(decors[i]).Root.Prefab;
                        if (data.Names.Any(name => name.ToLowerInvariant().Contains(decorPrefab.ToLowerInvariant())))
                        {
                            _decorController.Remove(decors[i]);
                        }
                    }
                    else
                    {
                        _decorController.Remove(decors[i]);
                    }
                }
            }, () =>
            {
                _decorController.RemoveAll();
                foreach (var decorCell in lastState)
                {
                    _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                }
            }, "remove filled random");
        }

        /// <summary>
        /// Removes decor at every mask-selected cell by calling the decor controller directly.
        /// There is no _history.Execute step, and none of the brush-suite or loaded checks that the
        /// fill and remove actions make.
        /// </summary>
        private void ClearHandler(TextureMaskActionData data)
        {
            var cells = _collectController.CollectCells(Converter,
                UnityWorldWidth, UnityWorldHeight,
                data.Texture,
                data.Accuracy, data.Color, data.Threashold,
                data.EqualsType, data.EqualsPercent, true);
            foreach (var cell in cells)
            {
                _decorController.Remove(cell);
            }
        }


        /// <summary>
        /// Sets the lock flag of every mask-selected cell to value: true for Lock, false for
        /// UnLock.
        /// </summary>
        private void LockHandler(TextureMaskActionData data, bool value)
        {
            var cells = _collectController.CollectCells(Converter,
                UnityWorldWidth, UnityWorldHeight,
                data.Texture,
                data.Accuracy, data.Color, data.Threashold,
                data.EqualsType, data.EqualsPercent, true);
            foreach (var cell in cells)
            {
                _lockController.SetLock(cell, value);
            }
        }

        /// <summary>
        /// Fills a share of the mask-selected cells from the current brush suite as one undoable
        /// step. The share is data.Ratio, clamped to 0..1. Needs a valid suite and a loaded grid,
        /// and stops when no cells match.
        /// </summary>
        private void FillHandler(TextureMaskActionData data)
        {
            if (_brushProvider.IsBrushSuiteValid && _decorController.Loaded)
            {

                var mapPoints = _collectController.CollectCells(Converter,
                    UnityWorldWidth, UnityWorldHeight,
                    data.Texture,
                    data.Accuracy, data.Color, data.Threashold,
                    data.EqualsType, data.EqualsPercent, true);
                if (mapPoints == null || mapPoints.Length == 0) return;
                var width = _decorController.Size.Width;
                var height = _decorController.Size.Height;
                var prefabs = _brushProvider.BrushSuite.Prefabs.Where(b => b.Offsets == null || b.Offsets.Length == 0 || (b.Offsets.Length == 1 && b.Offsets[0] == Point.Zero)).ToArray();
                if (prefabs.Length != 0)
                {
                    Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                    {
                        var random = new Random();
                        // Shuffles by sorting on random keys drawn from 0..Length-1. Points that
                        // get equal keys keep their input order, since OrderBy is stable.
                        var points = mapPoints.OrderBy(d => random.Next(mapPoints.Length)).ToArray();
                        var result = new DecorCell[points.Length];
                        // For example, 40 matched cells with Ratio 0.3 give 12 decors on the first
                        // 12 shuffled points. The rest of result stays null.
                        var decorCount = (int)(points.Length * Math2.Clamp01(data.Ratio));
                        var index = 0;
                        var randomIndex = 0;
                        var rotations = new[] { 0f, 90f, 180f, 270f };
                        for (var i = 0; i < decorCount; i++)
                        {
                            index++;
                            if (index >= prefabs.Length)
                            {
                                index = 0;
                            }
                            randomIndex++;
                            if (randomIndex >= rotations.Length) randomIndex = 0;

                            result[i] = new DecorCell
                            {
                                Prefab = prefabs[index].Path,
                                Offset = prefabs[index].Offsets,
                                Rotation = rotations[randomIndex],
                                X = points[i].x,
                                Y = points[i].y
                            };
                            result[i].Name = result[i].ToString();
                        }
                        return result.ToList();
                    }).Then(decors =>
                    {
                        var lastState = _decorController.ToArray();
                        _history.Execute(() =>
                        {
                            _decorController.RemoveAll();
                            foreach (var decorCell in lastState)
                            {
                                _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                            }
                            foreach (var decorCell in decors)
                            {
                                // Skips the unfilled null tail of result.
                                if (decorCell == null) continue;
                                _decorController.Add(decorCell.Position, decorCell.Prefab, decorCell.Rotation, decorCell.Offset);
                            }
                        }, () =>
                        {
                            _decorController.RemoveAll();
                            foreach (var decorCell in lastState)
                            {
                                _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                            }
                        }, "fill random");
                    });
                }
                else
                {
                    // Multi-cell path: decorCount is again a number of attempts. Each attempt
                    // draws a random point from the shuffled list with replacement, so a point can
                    // be drawn twice; the second draw is skipped as occupied.
                    prefabs = _brushProvider.BrushSuite.Prefabs;
                    Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                    {
                        var list = new List<DecorCell>();
                        var random = new Random();
                        var points = mapPoints.OrderBy(d => random.Next(mapPoints.Length)).ToArray();
                        var decors = new DecorCell[width, height];
                        var decorCount = (int)(points.Length * Math2.Clamp01(data.Ratio));
                        var index = 0;
                        var randomIndex = 0;
                        var rotations = new[] { 0f, 90f, 180f, 270f };
                        var size = new MapSize(width, height);
                        for (var i = 0; i < decorCount; i++)
                        {
                            index++;
                            if (index >= prefabs.Length)
                            {
                                index = 0;
                            }
                            randomIndex++;
                            if (randomIndex >= rotations.Length) randomIndex = 0;

                            var position = points[random.Next(points.Length)];
                            var x = position.x;
                            var y = position.y;

                            var p = prefabs[index];

                            // The bounds check runs first, so a point outside the map never
                            // indexes decors.
                            if (!size.Contains(position) || decors[x, y] != null) continue;
                            if (p.Offsets == null || (p.Offsets.Length == 1 && p.Offsets[0].Equals(0, 0)))
                            {
                                decors[x, y] = new DecorCell
                                {
                                    Prefab = p.Path,
                                    Offset = new[] { new Point() },
                                    Rotation = rotations[randomIndex]
                                };
                                list.Add(decors[x, y]);
                            }
                            else
                            {
                                var pos = new Point(x, y);
                                var converterPoints = ListPool<Point>.Pop();
                                MapConverter.GetPositions(pos, p.Offsets, converterPoints);
                                // The prefab is placed only if its whole footprint lies inside the
                                // map and is free of this fill's earlier placements. The
                                // placeholders then reserve that footprint.
                                if (converterPoints.All(pt => size.Contains(pt) && decors[pt.x, pt.y] == null))
                                {
                                    foreach (var offsetPoint in converterPoints)
                                    {
                                        decors[offsetPoint.x, offsetPoint.y] = new DecorCell();
                                    }
                                    // Multi-cell decor gets rotation 0, while single-cell decor
                                    // follows the rotation cycle.
                                    var cell = new DecorCell
                                    {
                                        X = x,
                                        Y = y,
                                        Prefab = p.Path,
                                        Offset = p.Offsets,
                                        Rotation = 0,
                                    };
                                    cell.Name = cell.ToString();
                                    list.Add(cell);
                                }

                                // The pooled list goes back to the pool on both outcomes.
                                ListPool.Push(converterPoints);
                            }
                        }
                        return list;
                    }).Then(result =>
                    {
                        // Existing decor stays: the do-action restores the snapshot and then adds
                        // the new decor on top.
                        var lastState = _decorController.ToArray();
                        _history.Execute(() =>
                        {
                            _decorController.RemoveAll();
                            foreach (var decorCell in lastState)
                            {
                                _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                            }
                            foreach (var decorCell in result)
                            {
                                _decorController.Add(decorCell.Position, decorCell.Prefab, decorCell.Rotation, decorCell.Offset);
                            }
                        }, () =>
                        {
                            _decorController.RemoveAll();
                            foreach (var decorCell in lastState)
                            {
                                _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                            }
                        }, "fill random");
                    });
                }
            }
        }
    }
}
