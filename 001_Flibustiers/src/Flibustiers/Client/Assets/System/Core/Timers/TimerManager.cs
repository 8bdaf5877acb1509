/*
 * Holds the client's timers keyed by id and tells subscribed listeners when a timer is added,
 * updated or removed. Each subscription is tied to both the manager's lifetime and the caller's.
 * SetState merges a batch of timers without notifying anyone. The lookups return null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Timers {
    public class TimerManager {
        public enum TimerAction {
            Added,
            Updated,
            Finished
        }

        private readonly Dictionary<TimerId, TimerInfo> _timers = new Dictionary<TimerId, TimerInfo>();
        private readonly List<Action<TimerId, TimerAction>> _listeners = new List<Action<TimerId, TimerAction>>();        
        private readonly Lifetime _lifetime;
        
        public TimerManager(Lifetime lifetime) {
            _lifetime = lifetime;
        }

        public void ListenTimerChange(Lifetime lifetime, Action<TimerId, TimerAction> action) {
            var intersection = Lifetimes.CreateIntersection(new[] { _lifetime, lifetime }).Lifetime;

            // The listener is bound to the combined lifetime rather than only the caller's, so it
            // also stops with the manager.
            LifetimeUtls.Add(_listeners, intersection, action);
        }

        void Fire(TimerId timerId, TimerAction action) {
            // The loop runs backwards and re-checks the count. A listener removed during a
            // callback then shifts only indexes already visited, and the loop never reads past the
            // end.
            for (var i = _listeners.Count - 1; i >= 0; --i) {
                if (i >= _listeners.Count) continue;
                var listener = _listeners[i];
                Catch.Error(() => {
                    listener(timerId, action);
                }, "Exception wile firing event: {0}");
            }
        }

        public void RemoveTimer(TimerId timerId) {
            _timers.Remove(timerId);
            // Finished fires even when no timer had that id.
            Fire(timerId, TimerAction.Finished);
        }

        public void UpdateTimer(TimerInfo timerInfo) {
            // This stores the timer even if it was never added, and a null argument throws here on
            // Id.
            _timers[timerInfo.Id] = timerInfo;
            Fire(timerInfo.Id, TimerAction.Updated);
        }

        public void AddTimer(TimerInfo timerInfo) {
            if (timerInfo == null)
                return;
            
            _timers[timerInfo.Id] = timerInfo;
            Fire(timerInfo.Id, TimerAction.Added);
        }

        public TimerInfo GetTimerInfo(TimerId timerId) {
            return _timers.TryGetValue(timerId, out var foundTimer) ? foundTimer : null;
        }

        public void SetState(List<TimerInfo> timers) {
            // Timers already held but missing from the list are kept, and no listener is notified.
            foreach (var timerInfo in timers) {
                _timers[timerInfo.Id] = timerInfo;
            }
        }

        public List<TimerInfo> GetAllTimers() {
            // Returns a new list, so changing it does not touch the dictionary. The TimerInfo
            // objects themselves are shared.
            return _timers.Values.ToList();
        }

        public TimerInfo GetTimerInfo(TimerKind kind) {
            // Returns the first timer of that kind in dictionary order, or null if there is none.
            // With several timers of one kind, which one comes back is not fixed.
            return _timers.Values.ToList().Find(t => t.TimerKind == kind);
        }
    }
}
