/*
 * Turns mouse and keyboard input in the map editor into edits on the decor grid and the lock grid.
 * Every edit goes through MapEditorHistory as a do/undo pair, and the undo side restores a
 * snapshot taken before the edit. Brush-provider events for saving, removing, locking, moving,
 * undo and redo are routed to handlers here. Each frame, UpdateHandler reads input and picks a
 * mode: Shift paints locks, Ctrl or the right button erases decor, and otherwise a random prefab
 * from the brush suite is painted. History availability is mirrored back to the brush provider
 * through the history's Change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BitBenderGames;
using Map.Converters;
using Map.Objects;
using Map.View.Controllers;
using UnityEngine;

namespace Map.MapEditor.ViewControllers
{
    public class MapViewControlController : Map.View.MapViewController
    {
        /// <summary>
        /// Shared undo/redo stack. Every change made by this controller is recorded here.
        /// </summary>
        private MapEditorHistory _history;
        private MapUnityBrushProvider _brush;

        /// <summary>
        /// The decor grid and the lock grid being edited. Both are resolved in Initialize, before
        /// any handler can run.
        /// </summary>
        private Map.View.Controllers.MapViewGridDecorController _decorController;
        private Map.View.Controllers.MapGridLockCellsController _lockCellsController;


        public MapViewControlController()
        {
        }

        protected override void Initialize()
        {
            _decorController = Get<MapViewGridDecorController>();
            _lockCellsController = Get<MapGridLockCellsController>();

            MapUnityTickBehaviour tick = Context.GameProvider.Get<MapUnityTickBehaviour>();
            tick.SubscribeOnUpdate(LifeTime, UpdateHandler);
            tick.SubscribeOnLateUpdate(LifeTime, LateUpdateHandler);

            var brushProvider = Context.GameProvider.Get<MapUnityBrushProvider>();
            brushProvider.SubscribeOnSaveData(LifeTime, SaveDataHandler);
            brushProvider.SubscribeOnSaveLocksData(LifeTime, SaveLocksHandler);
            brushProvider.SubscribeOnRemoveCells(LifeTime, RemoveCellsHandler);
            // Remove-all snapshots the current decor first, so that undo can add every cell back
            // with its root prefab, rotation and offset.
            brushProvider.SubscribeOnRemoveAll(LifeTime, () =>
            {
                var last = _decorController.ToArray();
                _history.Execute(() => { _decorController.RemoveAll(); }, () =>
                {
                    foreach (var cell in last)
                    {
                        _decorController.Add(cell.RootPosition, cell.Root.Prefab, cell.Root.Rotation, cell.Root.Offset);
                    }
                }, "removeAll");
            });
            brushProvider.SubscribeOnLockCell(LifeTime, LockCellHandler);
            brushProvider.SubscribeOnLockCells(LifeTime, LockCellsHandler);
            brushProvider.SubscribeOnMove(LifeTime, MoveHandler);


            _brush = brushProvider;
            _history = MapEditorHistory.Get(Context);
            // Keeps the brush provider's undo/redo flags in step after each history change.
            _history.Change += () =>
            {
                brushProvider.HasRedo = _history.CanRedo;
                brushProvider.HasUndo = _history.CanUndo;
            };

            // The history is disposed together with this controller's LifeTime.
            LifeTime.AddAction(_history.Dispose);

            brushProvider.HistoryManager = _history;
            brushProvider.SubscribeOnUndo(LifeTime, _history.Undo);
            brushProvider.SubscribeOnRedo(LifeTime, _history.Redo);

            // The left mouse button is treated as touch 0 for the touch camera input, and MaxZoom
            // limits how far the view zooms.
            TouchWrapper.Mouse2AsTouch0 = true;
            View.MaxZoom = 30f;
        }

        /// <summary>
        /// Records which decor cell occupied each point before removal. Points that were empty are
        /// stored as null and skipped on undo.
        /// </summary>
        private void RemoveCellsHandler(Point[] points)
        {
            var last = new Dictionary<Point, DecorCell>();
            foreach (var point in points)
            {
                last[point] = _decorController.Get(point);
            }

            _history.Execute(() =>
            {
                foreach (var point in points)
                {
                    _decorController.Remove(point);
                }
            }, () =>
            {
                foreach (var cell in last.Values)
                {
                    if (cell != null)
                    {
                        _decorController.Add(cell.RootPosition, cell.Root.Prefab, cell.Root.Rotation, cell.Root.Offset);
                    }
                }
            }, "remove cells");
        }

        private void LockCellsHandler(Point[] positions, bool isLock)
        {
           // Only points already in the lock data are changed. The other input points are ignored,
           // and the ignored points are also left out of the undo snapshot.
           var points = positions.Where(p => _lockCellsController.Data.Contains(p)).ToList();

           var last = new Dictionary<Point, bool>();
           foreach (var point in points)
           {
               last[point] = _lockCellsController.IsLocked(point);
           }

           // Sets every filtered point to the same lock state. Undo restores each point's own
           // earlier state.
           _history.Execute(() =>
           {
               foreach (var point in points)
               {
                   _lockCellsController.SetLock(point, isLock);
               }
           }, () =>
           {
               foreach (var pair in last)
               {
                   _lockCellsController.SetLock(pair.Key, pair.Value);
               }
           }, "lock cells");
        }

        private void MoveHandler(Point position)
        {
            ViewContext.ViewManager.MoveTo(position);
        }

        private void SaveLocksHandler(IMapLockGridWriteData writer)
        {
            // Writes the whole lock data set through the provided writer.
            writer.Write(_lockCellsController.Data);
        }

        private void SaveDataHandler(IMapGridWriteData writer)
        {
            var size = Context.GameProvider.MapSize;
            // Writes the decor cells together with the map size taken from the game provider.
            writer.Write(_decorController.ToArray(), size.Width, size.Height);
        }

        private void LateUpdateHandler()
        {
        }

        private void LockCellHandler(Point cell)
        {
            // The do action reads the lock state at the moment it runs, so it toggles again on
            // each redo. Undo always restores the state seen when the handler was called.
            var last = _lockCellsController.IsLocked(cell);
            _history.Execute(() => { _lockCellsController.SetLock(cell, !_lockCellsController.IsLocked(cell.x, cell.y)); }, () => { _lockCellsController.SetLock(cell, last); }, "lock cell");
        }
        
        /// <summary>
        /// These fields track the previous frame's left-button state and the frame on which the
        /// button was last pressed down.
        /// </summary>
        private bool _mousePressed;
        private int _frameMousePressed = 0;
        /// <summary>
        /// Runs every frame. It detects a fresh left-button press and then applies at most one edit
        /// at the cell under the mouse.
        /// </summary>
        private void UpdateHandler()
        {
            var mousePressed = MousePressed;
            if (_mousePressed == false && MousePressed)
            {
                _mousePressed = true;
                _frameMousePressed = Time.frameCount;
            }
            else if (MousePressed == false && _mousePressed)
            {
                _mousePressed = false;
            }
            
            // Painting is disabled while Space or the middle button is held, because those unlock
            // the camera.
            View.LockCamera = !SpacePressed && !MouseScrollPressed;

            // Both the right button and the left button enter here. The branches below tell them
            // apart.
            if (View.LockCamera && (mousePressed || MouseRightPressed) && IsMouseValid)
            {
                var rotation = GetRotation();
                var point = MouseMapPosition;

                // Shift paints locks. Holding Ctrl as well unlocks instead.
                if (ShiftPressed)
                {
                    var last = _lockCellsController.IsLocked(point);
                    // A history entry is added only when the state actually changes, so dragging
                    // over cells that are already set records nothing.
                    if (last != !CtrlPressed)
                    {
                        _history.Execute(() =>
                        {
                            _lockCellsController.SetLock(point, !CtrlPressed);
                        }, () =>
                        {
                            _lockCellsController.SetLock(point, last);
                        }, "change lock");
                    }
                }
                else if (CtrlPressed || MouseRightPressed)
                {
                    // Ctrl or the right button erases the decor at the cell. Empty cells record
                    // nothing.
                    var last = _decorController.Get(point);
                    if (last != null)
                    {
                        _history.Execute(() => { _decorController.Remove(point); }, () =>
                        {
                            if (last != null)
                            {
                                _decorController.Add(last.RootPosition, last.Root.Prefab, last.Root.Rotation, last.Root.Offset);
                            }
                        }, "remove decor");
                    }
                }
                else if (_brush.IsBrushSuiteValid)
                {
                    // GetRandom cannot return null here, because this branch runs only when the
                    // brush suite is valid.
                    BrushPrefab brush = GetRandom(_brush.BrushSuite, out var brushIndex);
                    // A brush that covers more than its own cell, meaning it has offsets other
                    // than a single zero offset, is always placed unrotated.
                    var doNotRotate = brush.Offsets != null && !(brush.Offsets.Length == 0 || brush.Offsets.Length == 1 && brush.Offsets[0] == Point.Zero);

                    if (doNotRotate)
                    {
                        rotation = 0;
                    }

                    // Collects the decor cells under the brush footprint: the cell at the point
                    // plus any cell at an offset position. A cell is added only if it is not the
                    // same object, a sibling with the same parent, or a parent or child of a cell
                    // already listed.
                    var cells = _decorController.Get((controller, list) =>
                    {
                        var mainCell = controller.Get(point);

                        if (mainCell != null)
                        {
                            if (!list.Contains(mainCell))
                            {
                                list.Add(mainCell);
                            }

                            if (brush.Offsets != null)
                            {
                                var points = MapConverter.GetPositions(point, brush.Offsets);

                                foreach (var p in points)
                                {
                                    var otherCell = controller.Get(p);

                                    if (otherCell != null)
                                    {
                                        var cell = otherCell;
                                        if (!list.Any(d => d == cell || (d.HasParent && cell.HasParent && d.Parent == cell.Parent) || (d.HasParent && d.Parent == cell) || (cell.HasParent && cell.Parent == d)))
                                        {
                                            list.Add(otherCell);
                                        }
                                    }
                                }
                            }
                        }
                    });

                    var firstCell = cells.FirstOrDefault();

                    // An empty footprint means a plain add. Undo removes the new decor, or
                    // restores what Get returned if it found something.
                    if (firstCell == null)
                    {
                        var last = _decorController.Get(point);
                        
                        _history.Execute(() =>
                        {
                            _decorController.Add(point, brush.Path, rotation, brush.Offsets);
                        }, () =>
                        {
                            if (last != null)
                            {
                                _decorController.Add(last.RootPosition, last.Root.Prefab, last.Root.Rotation, last.Root.Offset);
                            }
                            else
                            {
                                _decorController.Remove(point);
                            }
                        }, "add decor");
                    }
                    else if (cells.Count > 1)
                    {
                        // Snapshot taken before removal so undo can restore the overlapped
                        // decorations.
                        var last = cells.Select(s => _decorController.Get(s.RootPosition)).ToList();

                        _history.Execute(() =>
                        {
                            foreach (var cell in cells)
                            {
                                _decorController.Remove(cell.RootPosition);
                            }

                            _decorController.Add(point, brush.Path, rotation, brush.Offsets);
                        }, () =>
                        {
                            _decorController.Remove(point);
                            foreach (var cell in last)
                            {
                                _decorController.Add(cell.RootPosition, cell.Prefab, cell.Rotation, cell.Offset);
                            }
                        }, "add decor");
                    }
                    else
                    {
                        // Exactly one decoration overlaps. Its root is replaced only if its prefab
                        // is not from the current suite, or on the frame the button went down.
                        // This keeps a held drag from re-rolling decor that was just painted with
                        // this suite.
                        var rootCell = firstCell.HasParent ? firstCell.Parent : firstCell;
                        if (!_brush.BrushSuite.Contains(rootCell.Prefab) || _frameMousePressed == Time.frameCount)
                        {
                            // When the random pick equals the current prefab, the next prefab in
                            // the suite is used. If it is still the same, as with a one-prefab
                            // suite, the rotation moves on instead so the click still changes
                            // something.
                            if (brush.Path == rootCell.Prefab)
                            {
                                brush = GetNextIndex(_brush.BrushSuite, brushIndex);
                            }

                            if (brush.Path == rootCell.Prefab)
                            {
                                rotation = GetNextRotation(rotation);
                            }

                            _history.Execute(() =>
                            {
                                _decorController.Remove(rootCell.Position);
                                _decorController.Add(point, brush.Path, rotation, brush.Offsets);
                            }, () =>
                            {
                                _decorController.Remove(point);
                                _decorController.Add(rootCell.RootPosition, rootCell.Root.Prefab, rootCell.Root.Rotation, rootCell.Root.Offset);
                            }, "add decor");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Picks a random multiple of 90 degrees.
        /// </summary>
        private float GetRotation()
        {
            var values = new[] {0f, 90f, 180f, 270f};
            var index = UnityEngine.Random.Range(0, values.Length);
            return values[index];
        }
        
              /// <summary>
              /// IndexOf finds the first occurrence, so the steps go 0→90, 90→180, 180→270 and
              /// 270→90. A value not in the table gives -1, which becomes index 0 and returns 0.
              /// </summary>
              private float GetNextRotation(float rotation)
              {
                  var values = new[] {0f, 90f, 180f, 270f, 90f, 0f, 180f, 0f, 270f, 90f, 180f};
                  var index = Array.IndexOf(values, rotation);
                  
                  index++;
                  if (index >= values.Length)
                  {
                      index = 0;
                  }
                  
                  return values[index];
              }
        
              /// <summary>
              /// Returns the prefab after index, wrapping to the first one. For example, index 2 in
              /// a suite of 3 gives prefab 0.
              /// </summary>
              private BrushPrefab GetNextIndex(BrushSuite brushSuite, int index)
              {
                  index++;
                  if (index >= brushSuite.Length)
                  {
                      index = 0;
                  }
                  return brushSuite.Prefabs[index];
              }

        /// <summary>
        /// An empty suite returns null with index -1.
        /// </summary>
        private BrushPrefab GetRandom(BrushSuite brush, out int index)
        {
            if (!brush.IsEmpty)
            {
                index = UnityEngine.Random.Range(0, brush.Length);
                return brush.Prefabs[index];
            }

            index = -1;
            return null;
        }

        /// <summary>
        /// MouseWorldPosition uses NaN to mean that the mouse has no world position under the
        /// camera.
        /// </summary>
        public bool IsMouseValid => !float.IsNaN(MouseWorldPosition.x);

        public Point MouseMapPosition
        {
            get
            {
                var pos = MouseWorldPosition;
                // Off-map positions come back as (-1, -1) instead of a converted point.
                return float.IsNaN(pos.x) ? new Point(-1, -1) : Converter.WorldToMap(pos);
            }
        }

        public Vector3 MouseWorldPosition => View.TryGetWorldPositionByCameraPixel(Input.mousePosition, out var position) ? position : new Vector3(float.NaN, float.NaN, float.NaN);
        public bool MouseRightPressed => Input.GetMouseButton(1);
        public bool MouseScrollPressed => Input.GetMouseButton(2);
        public bool MousePressed => Input.GetMouseButton(0);
        public bool SpacePressed => Input.GetKey(KeyCode.Space);
        /// <summary>
        /// Only the left Ctrl and left Shift keys are checked.
        /// </summary>
        public bool CtrlPressed => Input.GetKey(KeyCode.LeftControl);
        public bool ShiftPressed => Input.GetKey(KeyCode.LeftShift);
        protected override void OnDispose()
        {
        }
    }
}
