using System;
using System.Collections.Generic;

namespace Map.MapEditor
{
    /// <summary>
    /// Undo and redo for map editor actions. The view controllers of one map share a single
    /// history: Get returns the same instance for a context until it is disposed.
    /// </summary>
    public class MapEditorHistory : IDisposable
    {
        private static readonly Dictionary<MapContext, MapEditorHistory> Histories =
            new Dictionary<MapContext, MapEditorHistory>();

        private readonly MapContext _context;
        private readonly Stack<Step> _undo = new Stack<Step>();
        private readonly Stack<Step> _redo = new Stack<Step>();

        private MapEditorHistory(MapContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Raised after every execute, undo and redo.
        /// </summary>
        public event Action Change;

        public bool CanUndo => _undo.Count > 0;

        public bool CanRedo => _redo.Count > 0;

        public static MapEditorHistory Get(MapContext context)
        {
            if (!Histories.TryGetValue(context, out var history))
            {
                history = new MapEditorHistory(context);
                Histories[context] = history;
            }

            return history;
        }

        /// <summary>
        /// Runs the action now and records it; a new action clears what could be redone. The name
        /// only labels the call site.
        /// </summary>
        public void Execute(Action action, Action undo, string name)
        {
            action();
            _undo.Push(new Step(action, undo));
            _redo.Clear();
            OnChange();
        }

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            var step = _undo.Pop();
            step.Undo();
            _redo.Push(step);
            OnChange();
        }

        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }

            var step = _redo.Pop();
            step.Action();
            _undo.Push(step);
            OnChange();
        }

        public void Dispose()
        {
            _undo.Clear();
            _redo.Clear();
            Change = null;
            if (Histories.TryGetValue(_context, out var history) && history == this)
            {
                Histories.Remove(_context);
            }
        }

        private void OnChange()
        {
            Change?.Invoke();
        }

        private class Step
        {
            public readonly Action Action;
            public readonly Action Undo;

            public Step(Action action, Action undo)
            {
                Action = action;
                Undo = undo;
            }
        }
    }
}
