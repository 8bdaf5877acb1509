/*
 * Schedules actions against Time.time in one list sorted by descending due time, so the soonest
 * entry is last and Update can pop due entries off the end. Repeating entries are rescheduled
 * before they run. An exception in one action is logged without stopping the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct ActionTimeline {

    /// <summary>
    /// Only the constructor creates this list. A default ActionTimeline has none, so Update logs an
    /// error and AddAction does nothing. Copies of the struct share the same list.
    /// </summary>
    private readonly List<ActionEntry> _entries;

    private struct ActionEntry {

        public Action Action;
        public float Time;
        public float RepeatDelta;

    }

    public ActionTimeline(int actionsCapacity) {
        _entries = new List<ActionEntry>(actionsCapacity);
    }

    public void Update() {
        if (_entries == null) {
			Debug.LogError ("[ActionTimeline] - _entires is null! Something wrong");
            return;
        }

        while (_entries.Count > 0 && Time.time > _entries[_entries.Count - 1].Time) {
            int i = _entries.Count - 1;
            var entry = _entries[i];
            _entries.RemoveAt(i);

            if (!float.IsNaN(entry.RepeatDelta)) {
                // The next delay subtracts how late this run is: with RepeatDelta 2, due at 10 and
                // run at 10.3, the delay is 1.7, so the next due time is 12. If the lag exceeds
                // RepeatDelta, the new time has already passed and the same loop runs the action
                // again to catch up. A RepeatDelta of zero or less runs again on the next frame.
                AddAction(entry.Action, entry.RepeatDelta > 0f ? entry.RepeatDelta - (Time.time - entry.Time) : 0f, entry.RepeatDelta);
            }

            try {
                entry.Action();
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    public void AddAction(Action action, float deltaSeconds, float repeatDelta = float.NaN) {
        if (_entries == null) {
            return;
        }

        var time = Time.time + deltaSeconds;
        for (int i = _entries.Count - 1; i >= 0; i--) {
            if (_entries[i].Time >= time) {
                _entries.Insert(i + 1, new ActionEntry { Action = action, Time = time, RepeatDelta = repeatDelta});
                return;
            }
        }

        _entries.Insert(0, new ActionEntry { Action = action, Time = time, RepeatDelta = repeatDelta});
    }

    public bool RemoveFirstActionOccurrence(Action action) {
        for (int i = _entries.Count - 1; i >= 0; i--) {
            if (_entries[i].Action != action) {
                continue;
            }

            _entries.RemoveAt(i);
            return true;
        }

        return false;
    }

    public bool RemoveAllActionOccurrences(Action action) {
        var result = false;
        for (var i = _entries.Count - 1; i >= 0; i--) {
            if (_entries[i].Action != action) {
                continue;
            }

            _entries.RemoveAt(i);
            result = true;
        }

        return result;
    }

    public void Clear() {
        _entries.Clear();
    }
}
