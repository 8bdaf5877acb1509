/*
 * Acts as a hub between map editor UI code and the map view controllers. UI code calls action
 * methods such as Save, Fill, Undo or LockCells, and each one fires a matching Signal that
 * controllers have subscribed to through the paired SubscribeOn method. Two request methods,
 * RequestCells and RequestCollectByTextureMask, read back a result that a subscriber supplies
 * while the signal fires. The provider also holds shared editor state that controllers write and
 * UI reads: BrushSuite, MapManager, HistoryManager and the undo/redo flags. Save, SaveLocks and
 * BackgroundSave pass private writer objects to subscribers, which hand their data to the writer's
 * Write method.
 */
using System;
using System.Collections.Generic;
using Map.Converters;
using Map.MapEditor;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.MapEditor
{
    public class MapUnityBrushProvider
    {
        /// <summary>
        /// Every signal is created on EternalLifetime.Instance; how long a listener stays attached
        /// is decided by the lifetime passed to its SubscribeOn method.
        /// </summary>
        private readonly Signal<IMapGridWriteData> _onSave =
            new Signal<IMapGridWriteData>(EternalLifetime.Instance);

        private readonly Signal _onShowFilledCells = new Signal(EternalLifetime.Instance);

        private readonly Signal _onRemoveDecorByLockCells = new Signal(EternalLifetime.Instance);

        private readonly Signal<IMapLockGridWriteData> _onSaveLocks =
            new Signal<IMapLockGridWriteData>(EternalLifetime.Instance);

        /// <summary>
        /// _onFill carries a float percent from Fill, while _onFillCells carries a MapFillData from
        /// FireFill; the two SubscribeOnFill overloads choose between them by listener type.
        /// </summary>
        private readonly Signal<float> _onFill = new Signal<float>(EternalLifetime.Instance);

        private readonly Signal _onBackgroundRandomize = new Signal(EternalLifetime.Instance);

        private readonly Signal<IMapBackgroundWriteData> _onBackgroundSave =
            new Signal<IMapBackgroundWriteData>(EternalLifetime.Instance);

        private readonly Signal _onRemoveCrossDecor =
            new Signal(EternalLifetime.Instance);

        private readonly Signal _onRemoveAll =
            new Signal(EternalLifetime.Instance);

        private readonly Signal<Point> _onLockCell =
            new Signal<Point>(EternalLifetime.Instance);

        private readonly Signal<Point[], bool> _onLockCells =
            new Signal<Point[], bool>(EternalLifetime.Instance);

        private readonly Signal<Point> _onMove =
            new Signal<Point>(EternalLifetime.Instance);

        private readonly Signal<TextureMaskActionData> _onTextureMaskActionExecute =
            new Signal<TextureMaskActionData>(EternalLifetime.Instance);

        private readonly Signal<TextureMaskActionData, Action<Point[]>> _onRequestCells =
            new Signal<TextureMaskActionData, Action<Point[]>>(EternalLifetime.Instance);

        private readonly Signal<CollectByTextureMaskEvent> _onCollectByTextureMask =
            new Signal<CollectByTextureMaskEvent>(EternalLifetime.Instance);

        private readonly Signal<float> _onRemoveFilled =
            new Signal<float>(EternalLifetime.Instance);

        private readonly Signal<Point[]> _onRemoveCells =
            new Signal<Point[]>(EternalLifetime.Instance);

        private readonly Signal _onUndo = new Signal(EternalLifetime.Instance);

        private readonly Signal _onRedo = new Signal(EternalLifetime.Instance);

        private readonly Signal<MapFillData> _onFillCells =
            new Signal<MapFillData>(EternalLifetime.Instance);

        private bool _showFilledCells;

        /// <summary>
        /// The three writers are created once in the constructor, and the same instance is passed
        /// on every matching save call.
        /// </summary>
        private readonly GridWritable _gridWritable;
        private readonly LockGridWritable _locksWritable;
        private readonly MapBackgroundWritable _backgroundWritable;
        private readonly Signal<bool> _onShowLockCells = new Signal<bool>(EternalLifetime.Instance);
        private bool _showLockCells = true;

        public MapUnityBrushProvider()
        {
            _gridWritable = new GridWritable();
            _locksWritable = new LockGridWritable();
            _backgroundWritable = new MapBackgroundWritable();
        }

        #region Properties

        public bool ShowFilledCells
        {
            get { return _showFilledCells; }
            set
            {
                // Fires only on a real change, so setting the same value twice notifies listeners
                // once.
                if (_showFilledCells != value)
                {
                    _showFilledCells = value;
                    _onShowFilledCells.Fire();
                }
            }
        }

        public BrushSuite BrushSuite { get; set; }

        /// <summary>
        /// False when no suite is assigned or when the suite reports itself empty.
        /// </summary>
        public bool IsBrushSuiteValid { get { return BrushSuite != null && !BrushSuite.IsEmpty; } }

        public MapManager MapManager { get; set; }

        /// <summary>
        /// HasUndo and HasRedo are written by the background controller whenever its history
        /// changes, mirroring CanUndo and CanRedo.
        /// </summary>
        public bool HasUndo { get; set; }

        public bool HasRedo { get; set; }

        public MapEditorHistory HistoryManager { get; set; }

        public bool ShowLockCells
        {
            get => _showLockCells;
            set
            {
                // Unlike ShowFilledCells, this setter fires on every assignment, even when the
                // value is unchanged; the lock-cell view controller ignores repeats by checking
                // its own state.
                _showLockCells = value;
                _onShowLockCells.Fire(value);
            }
        }

        #endregion

        public void SubscribeOnShowLockCells(Lifetime lifetime, Action<bool> listener)
        {
            _onShowLockCells.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoveCells(Lifetime lifetime, Action<Point[]> listener)
        {
            _onRemoveCells.Subscribe(lifetime, listener);
        }

        public void RemoveCells(Point[] points)
        {
            _onRemoveCells.Fire(points);
        }

        /// <summary>
        /// The listener receives the request data and a callback through which it reports the
        /// cells; see RequestCells.
        /// </summary>
        public void SubscribeOnRequestCells(Lifetime lifetime, Action<TextureMaskActionData, Action<Point[]>> listener)
        {
            _onRequestCells.Subscribe(lifetime, listener);
        }

        /// <summary>
        /// Returns whatever a subscriber passes to the callback while the signal fires. If no
        /// subscriber calls it before Fire returns, the result stays null. If several subscribers
        /// call it, the last one to do so wins.
        /// </summary>
        public Point[] RequestCells(TextureMaskActionData data)
        {
            Point[] result = null;
            _onRequestCells.Fire(data, p =>
            {
                result = p;
            });
            return result;
        }

        public void SubscribeOnLockCells(Lifetime lifetime, Action<Point[], bool> listener)
        {
            _onLockCells.Subscribe(lifetime, listener);
        }

        public void LockCells(Point[] points, bool isLock)
        {
            _onLockCells.Fire(points, isLock);
        }

        public void SubscribeOnFill(Lifetime lifetime, Action<MapFillData> listener)
        {
            _onFillCells.Subscribe(lifetime, listener);
        }

        public void FireFill(MapFillData data)
        {
            _onFillCells.Fire(data);
        }

        public void SubscribeOnTextureMaskActionExecute(Lifetime lifetime, Action<TextureMaskActionData> listener)
        {
            _onTextureMaskActionExecute.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoveDecorByLockCells(Lifetime lifetime, Action listener)
        {
            _onRemoveDecorByLockCells.Subscribe(lifetime, listener);
        }

        public void SubscribeOnShowFilledCells(Lifetime lifetime, Action listener)
        {
            _onShowFilledCells.Subscribe(lifetime, listener);
        }

        public void SubscribeOnSaveData(Lifetime lifetime, Action<IMapGridWriteData> listener)
        {
            _onSave.Subscribe(lifetime, listener);
        }

        public void SubscribeOnSaveLocksData(Lifetime lifetime, Action<IMapLockGridWriteData> listener)
        {
            _onSaveLocks.Subscribe(lifetime, listener);
        }

        public void SubscribeOnFill(Lifetime lifetime, Action<float> listener)
        {
            _onFill.Subscribe(lifetime, listener);
        }

        public void SubscribeOnBackgroundRandomize(Lifetime lifetime, Action listener)
        {
            _onBackgroundRandomize.Subscribe(lifetime, listener);
        }

        public void SubscribeOnBackgroundSaveData(Lifetime lifetime, Action<IMapBackgroundWriteData> listener)
        {
            _onBackgroundSave.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoveCrossDecor(Lifetime lifetime, Action listener)
        {
            _onRemoveCrossDecor.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoveAll(Lifetime lifetime, Action listener)
        {
            _onRemoveAll.Subscribe(lifetime, listener);
        }

        public void SubscribeOnLockCell(Lifetime lifetime, Action<Point> listener)
        {
            _onLockCell.Subscribe(lifetime, listener);
        }

        public void SubscribeOnMove(Lifetime lifetime, Action<Point> listener)
        {
            _onMove.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUndo(Lifetime lifetime, Action listener)
        {
            _onUndo.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRedo(Lifetime lifetime, Action listener)
        {
            _onRedo.Subscribe(lifetime, listener);
        }

        public void SubscribeOnCollectByTextureMask(Lifetime lifeTime, Action<CollectByTextureMaskEvent> listener)
        {
            _onCollectByTextureMask.Subscribe(lifeTime, listener);
        }

        public void SubscribeOnRemoveFilled(Lifetime lifetime, Action<float> listener)
        {
            _onRemoveFilled.Subscribe(lifetime, listener);
        }

        /// <summary>
        /// Subscribers are expected to write their answer into evt.Result, and the same object is
        /// read after Fire. If no subscriber sets it, the caller gets whatever Result held before
        /// the call.
        /// </summary>
        public Point[] RequestCollectByTextureMask(CollectByTextureMaskEvent evt)
        {
            _onCollectByTextureMask.Fire(evt);
            return evt.Result;
        }

        public void MoveTo(Point position)
        {
            _onMove.Fire(position);
        }

        public void RemoveDecorByLockCells()
        {
            _onRemoveDecorByLockCells.Fire();
        }

        /// <summary>
        /// Subscribers receive the shared grid writer and call its Write method with the decor data
        /// to store.
        /// </summary>
        public void Save()
        {
            _onSave.Fire(_gridWritable);
        }

        public void LockCell(Point point)
        {
            _onLockCell.Fire(point);
        }

        public void SaveLocks()
        {
            _onSaveLocks.Fire(_locksWritable);
        }

        public void Fill(float percent)
        {
            _onFill.Fire(percent);
        }

        public void BackgroundRandimize()
        {
            _onBackgroundRandomize.Fire();
        }

        /// <summary>
        /// Subscribers call Write on the background writer, which writes the bytes to disk.
        /// </summary>
        public void BackgroundSave()
        {
            _onBackgroundSave.Fire(_backgroundWritable);
        }

        public void RemoveCrossDecor()
        {
            _onRemoveCrossDecor.Fire();
        }

        public void RemoveFilled(float percent)
        {
            _onRemoveFilled.Fire(percent);
        }

        public void RemoveAll()
        {
            _onRemoveAll.Fire();
        }

        /// <summary>
        /// Undo and Redo only fire signals; they do not touch HistoryManager themselves.
        /// </summary>
        public void Undo()
        {
            _onUndo.Fire();
        }

        public void Redo()
        {
            _onRedo.Fire();
        }

        /// <summary>
        /// Works like RequestCells without a result: the same TextureMaskActionData goes to
        /// subscribers and nothing is returned.
        /// </summary>
        public void ExecuteActionByTextureMask(TextureMaskActionData data)
        {
            _onTextureMaskActionExecute.Fire(data);
        }

        /// <summary>
        /// Serializes the background grid with MapBackgroundCellSerializer and writes it to
        /// backgrounds.bytes under Application.dataPath, which is the project's Assets folder when
        /// run in the editor.
        /// </summary>
        private class MapBackgroundWritable : IMapBackgroundWriteData
        {
            public void Write(MapBackgroundCell[,] list)
            {
                var bytes = MapBackgroundCellSerializer.ToBytes(list);
                var path = System.IO.Path.Combine(
                    Application.dataPath,
                    "Content/Map/Resources/Data/backgrounds.bytes");

                var folder = System.IO.Path.GetDirectoryName(path);
                // Creates the Data folder on first save so that WriteAllBytes does not fail on a
                // missing directory; an existing file is overwritten.
                if (!System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }

                System.IO.File.WriteAllBytes(path, bytes);
            }
        }

        private class LockGridWritable : IMapLockGridWriteData
        {
            public void Write(BitArea lockCells)
            {
            }
        }

        private class GridWritable : IMapGridWriteData
        {
            public void Write(DecorCell[] data, int width, int height)
            {
                var list = new List<DecorCell>();
                foreach (var cell in data)
                {
                    // Null entries in data are skipped, and each non-null cell gets its Name set
                    // from its ToString() result.
                    if (cell != null)
                    {
                        list.Add(cell);
                        cell.Name = cell.ToString();
                    }
                }
            }
        }
    }
}
