/*
 * Turns editor brush commands into undoable bulk edits of the map's decor grid: filling a share of
 * all cells with prefabs from the current brush suite, removing a random share of placed decor,
 * and clearing decor from locked cells. Initialize connects these handlers to the brush provider's
 * events. It also links the provider to the editor history and keeps the provider's undo and redo
 * flags in step with that history. Each edit first snapshots every decor cell. It then gives
 * _history.Execute a do-action that rebuilds the grid from that snapshot before applying the
 * change, and an undo-action that only rebuilds, so redo repeats the same result. Random layouts
 * are computed on a thread-pool worker and recorded in history in the Then continuation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map.Converters;
using Map.Objects;
using Map.View;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using MapSize = Map.Utils.MapSize;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewRandomFillController : MapViewController
    {
        /// <summary>
        /// Lifetime that the three brush-provider subscriptions are bound to; OnDispose terminates
        /// it.
        /// </summary>
        private LifetimeDefinition _lifetime;
        private MapViewGridDecorController _decorController;
        private MapUnityBrushProvider _brushProvider;
        private MapGridLockCellsController _lockController;
        private MapEditorHistory _history;
        protected override void Initialize()
        {
            // Defined from the controller's LifeTime; the subscriptions below use this lifetime,
            // not LifeTime itself.
            _lifetime = Lifetimes.Define(LifeTime);
            _brushProvider = Context.GameProvider.Get<MapUnityBrushProvider>();
            _brushProvider.SubscribeOnFill(_lifetime.Lifetime, RandomFillHandler);
            _brushProvider.SubscribeOnRemoveFilled(_lifetime.Lifetime, RemoveFilledHandler);
            _brushProvider.SubscribeOnRemoveDecorByLockCells(_lifetime.Lifetime, RemoveDecorByLockCells);
            _history = MapEditorHistory.Get(Context);
            // After every history change, the provider's undo and redo availability is copied from
            // the history, so the provider reflects the current undo stack.
            _history.Change += () =>
            {
                _brushProvider.HasRedo = _history.CanRedo;
                _brushProvider.HasUndo = _history.CanUndo;
            };
            // The history is disposed when the controller's LifeTime ends.
            LifeTime.AddAction(_history.Dispose);
            // Gives the brush provider the same history instance these handlers push their edits
            // to.
            _brushProvider.HistoryManager = _history;
            _decorController = Get<MapViewGridDecorController>();
            _lockController = Get<MapGridLockCellsController>();
        }

        /// <summary>
        /// Removes a random share of the decor cells whose Parent is null, as one history step.
        /// Percent is the fraction to remove: 10 such decors with percent 0.35 give (int)3.5 = 3
        /// removals. Does nothing until the decor grid has loaded.
        /// </summary>
        private void RemoveFilledHandler(float percent)
        {
            if (!_decorController.Loaded) return;
            var random = new Random();
            var decors = _decorController.ToArray().Where(d => d.Parent == null).ToArray();
            int n = decors.Length;
            // Swaps each slot with a random one at or before it, so the removal order is
            // shuffled; arrays of 0 or 1 element are left as they are.
            while (--n > 0)
            {
                var temp = decors[n];
                int randomIndex = random.Next(0, n + 1);
                var randomDecor = decors[randomIndex];
                if (n == randomIndex) continue;
                decors[n] = randomDecor;
                decors[randomIndex] = temp;
            }
            // Snapshot of every decor cell, taken before any change; both actions rebuild the grid
            // from it, which is what makes the do-action repeatable on redo.
            var lastState = _decorController.ToArray();
            _history.Execute(() =>
            {
                _decorController.RemoveAll();
                foreach (var decorCell in lastState)
                {
                    _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                }
                // The shuffled array is captured by the closure, so a redo removes the same decors
                // as the first run.
                var count = (int)(decors.Length * percent);
                for (var i = 0; i < count; i++)
                {
                    _decorController.Remove(decors[i].RootPosition);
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
        /// Clears decor from every locked cell as one undoable step. The lock grid is read when the
        /// do-action runs, so a redo uses the lock state at that moment, not at the time of the
        /// call.
        /// </summary>
        private void RemoveDecorByLockCells()
        {
            var lastState = _decorController.ToArray();
            _history.Execute(() =>
            {
                _decorController.RemoveAll();
                foreach (var decorCell in lastState)
                {
                    _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                }

                // Scans the whole lock grid and calls Remove for each locked (x, y), whether or
                // not a decor sits there.
                var width = _lockController.Data.Width;
                var height = _lockController.Data.Height;
                for (var x = 0; x < width; x++)
                {
                    for (var y = 0; y < height; y++)
                    {
                        if (_lockController.Data[x, y])
                        {
                            _decorController.Remove(new Point(x, y));
                        }
                    }
                }
            }, () =>
            {
                _decorController.RemoveAll();
                foreach (var decorCell in lastState)
                {
                    _decorController.Add(decorCell.RootPosition, decorCell.Root.Prefab, decorCell.Root.Rotation, decorCell.Root.Offset);
                }
            }, "remove decor by lock cells");
        }
        /// <summary>
        /// Fills the map with decor from the current brush suite as one undoable step. Percent,
        /// clamped to 0..1, is the share of all width*height cells to fill. New decor is added on
        /// top of what is already placed. Does nothing without a valid brush suite and a loaded
        /// grid.
        /// </summary>
        private void RandomFillHandler(float percent)
        {
            if (_brushProvider.IsBrushSuiteValid && _decorController.Loaded)
            {
                var width = _decorController.Size.Width;
                var height = _decorController.Size.Height;
                // Single-cell prefabs are those with no offsets or only the zero offset. If any
                // exist, only these are used. Otherwise the whole suite, including multi-cell
                // prefabs, goes through the occupancy-checked path in the else branch.
                var prefabs = _brushProvider.BrushSuite.Prefabs.Where(b => b.Offsets == null || b.Offsets.Length == 0 || (b.Offsets.Length == 1 && b.Offsets[0] == Point.Zero)).ToArray();
                if (prefabs.Length != 0)
                {
                    Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                    {
                        // One slot per map cell. The first decorCount slots get a decor; the rest
                        // stay null and are dropped after the shuffle.
                        var result = new DecorCell[width * height];
                        var decorCount = (int)(width * height * Math2.Clamp01(percent));
                        var index = 0;
                        var randomIndex = 0;
                        var rotations = new[] { 0f, 90f, 180f, 270f };
                        for (var i = 0; i < decorCount; i++)
                        {
                            // Both counters advance before use. Prefabs are therefore taken in
                            // turn starting from index 1 (0 when there is only one), and rotations
                            // run 90, 180, 270, 0. With 2 prefabs and 3 decors this gives prefabs
                            // 1, 0, 1 at 90, 180 and 270 degrees.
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
                            };
                            result[i].Name = result[i].ToString();
                        }
                        var random = new Random();
                        int n = result.Length;
                        // Each slot n is swapped with a random slot below it, because
                        // random.Next(n) returns 0..n-1 after the decrement. This scatters the
                        // filled slots across the array. The final pass, with n = 0, swaps slot 0
                        // with itself.
                        while (n-- > 0)
                        {
                            DecorCell temp = result[n];
                            int randomIndex1 = random.Next(n);
                            result[n] = result[randomIndex1];
                            result[randomIndex1] = temp;
                        }
                        var list = new List<DecorCell>();
                        for (var i = 0; i < result.Length; i++)
                        {
                            var cell = result[i];
                            if (cell == null) continue;
                            // Turns an array index into a cell column by column: x = i / height, y
                            // = i % height. With height 4, slot 9 becomes (2, 1). The array has
                            // width*height slots, so x stays below width.
                            var x = i / height;
                            var y = i - x * height;
                            cell.X = x;
                            cell.Y = y;
                            list.Add(cell);
                        }
                        return list;
                    }).Then(decors =>
                    {
                        // The snapshot is taken when the worker's result arrives, not when the
                        // handler was called.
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
                        }, "fill random");
                    });
                }
                else
                {
                    // With no single-cell prefabs, every prefab is used. Placement is checked
                    // against an occupancy grid that is local to this fill, so decor already on
                    // the map is not consulted.
                    prefabs = _brushProvider.BrushSuite.Prefabs;
                    Context.ThreadPoolExecutor.QueueUserWorkItem(() =>
                    {
                        var list = new List<DecorCell>();
                        var decors = new DecorCell[width, height];
                        // decorCount counts attempts, not placements. An attempt that lands on a
                        // taken cell, or whose footprint does not fit, places nothing but still
                        // advances the prefab and rotation turns.
                        var decorCount = (int)(width * height * Math2.Clamp01(percent));
                        var index = 0;
                        var randomIndex = 0;
                        var rotations = new[] { 0f, 90f, 180f, 270f };
                        var random = new Random();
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

                            var x = random.Next(width);
                            var y = random.Next(height);

                            var p = prefabs[index];

                            // The cell is taken by an earlier decor of this fill or by a footprint
                            // placeholder.
                            if (decors[x, y] != null) continue;
                            // A prefab with no offsets, or with just (0, 0), fills only the chosen
                            // cell and takes the current rotation.
                            if (p.Offsets == null || (p.Offsets.Length == 1 && p.Offsets[0].Equals(0, 0)))
                            {
                                decors[x, y] = new DecorCell
                                {
                                    Prefab = p.Path,
                                    Offset = new[] {new Point()},
                                    Rotation = rotations[randomIndex]
                                };
                                list.Add(decors[x, y]);
                            }
                            else
                            {
                                var position = new Point(x, y);
                                var points = ListPool<Point>.Pop();
                                // Fills the pooled list with the cells the prefab covers when
                                // rooted at (x, y). The prefab is placed only if every covered
                                // cell is inside the map and still free.
                                MapConverter.GetPositions(position, p.Offsets, points);
                                if (points.All(pt => size.Contains(pt) && decors[pt.x, pt.y] == null))
                                {
                                    foreach (var offsetPoint in points)
                                    {
                                        // Empty placeholders mark the whole footprint as taken for
                                        // later attempts. Only the root cell built below goes into
                                        // the result list.
                                        decors[offsetPoint.x, offsetPoint.y] = new DecorCell();
                                    }
                                    // Multi-cell decor is placed unrotated, with its root at (x,
                                    // y) and the prefab's own offsets.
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

                                // The pooled list goes back to the pool whether or not the prefab
                                // fitted.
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
                        }, "fill random");
                    });
                }
            }
        }
        /// <summary>
        /// Terminates _lifetime, which ends the three brush-provider subscriptions made with it.
        /// </summary>
        protected override void OnDispose()
        {
            _lifetime.Terminate();
        }
    }
}
