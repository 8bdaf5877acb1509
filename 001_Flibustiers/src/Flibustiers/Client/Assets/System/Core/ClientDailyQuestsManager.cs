/*
 * Caches the server's daily quest container and answers count, list and timer queries for the
 * quest UI. QuestsListRefreshed replaces the whole container and notifies refresh listeners; it is
 * reached from Initialize and GetAllDailyQuests. QuestStatusChanged patches single quests and
 * notifies status listeners. Before the first container arrives, every query returns zero, an
 * empty string or list, or false. Each listener call runs inside Catch.Error, so one throwing
 * listener does not stop the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Core.Extensions;
using Facebook.Unity;

using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;

using I2.Loc;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientDailyQuestsManager : AClientManager
    {
        readonly List<Action<DailyQuestInfo>> _listeners = new List<Action<DailyQuestInfo>>();
        readonly List<Action> _listenersRefresh = new List<Action>();

        private DailyQuestContainer _questsContainer;
        /// <summary>
        /// Holds the value of DateTime.UtcNow.TotalSeconds() at the last change; 0 means nothing
        /// has been recorded yet.
        /// </summary>
        private long _lastChange;

        public ClientDailyQuestsManager(Lifetime lifetime)
        {
            cya = lifetime;
        }

        public long ResetTime { get { return _questsContainer == null ? 0 : _questsContainer.ResetTime; } }
        /// <summary>
        /// Only quests in the Active state count here; InProgress and Completed quests are not
        /// included.
        /// </summary>
        public int TotalCountQuests { get { return _questsContainer == null ? 0 : _questsContainer.Quests.Count(q => q.QuestState == DailyQuestState.Active); } }
        public int TotalCountCompletedQuests { get { return _questsContainer == null ? 0 : _questsContainer.Quests.Count(q => q.QuestState == DailyQuestState.Completed); } }

        public string ActiveTimer
        {
            get
            {
                if (_questsContainer == null)
                    return string.Empty;
                var activeTimer = GetCurrentActiveTimer();
                // Without a daily quest timer, the countdown is the number of seconds until
                // ResetTime.
                if (activeTimer == null)
                {
                    var timeUntilReset = new BelneVo.Shared.LocalTicks(ResetTime)
                        .Subtract(Game.TimeSource.Now)
                        .TotalSeconds;
                    // The value is clamped at zero before the cast, so a reset that passed 30
                    // seconds ago shows 0 rather than a negative double cast to ulong.
                    if (timeUntilReset < 0)
                        timeUntilReset = 0;
                    return ((ulong)timeUntilReset).ToTimerStr();
                }
                else
                    return activeTimer.ToTimerStr();
            }
        }

        public int GetCountQuestsByKind(DailyQuestKind kind)
        {
            return _questsContainer == null ? 0 : _questsContainer.Quests.Count(q => q.QuestKind == kind && q.QuestState == DailyQuestState.Active);
        }

        public int GetCountCompletedQuestsByKind(DailyQuestKind kind)
        {
            return _questsContainer == null ? 0 : _questsContainer.Quests.Count(q => q.QuestKind == kind && q.QuestState == DailyQuestState.Completed);
        }

        public bool HaveQuestsByKind(DailyQuestKind kind)
        {
            // This relies on the enum order: any state ranked below Rewarded counts as an
            // outstanding quest.
            return _questsContainer != null && _questsContainer.Quests.Any(q => q.QuestKind == kind && q.QuestState < DailyQuestState.Rewarded);
        }

        public void QuestStatusChanged(DailyQuestInfo questInfo)
        {
            // The change time is recorded even when no container is loaded yet.
            SetLastChanges();
            if (_questsContainer == null)
                return;
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // checked yet; every entry with a matching id is updated.
            for (int i = _questsContainer.Quests.Count - 1; i >= 0; i--)
            {
                if (_questsContainer.Quests[i].QuestId.Id == questInfo.QuestId.Id)
                {
                    // Rewarded and any later state remove the quest from the cache; earlier states
                    // replace the stored copy.
                    if (questInfo.QuestState >= DailyQuestState.Rewarded)
                        _questsContainer.Quests.RemoveAt(i);
                    else
                        _questsContainer.Quests[i] = questInfo;
                }
            }
            // Status listeners fire whether or not a matching quest was found, but only once a
            // container exists.
            foreach (var listener in _listeners)
            {
                var l = listener;
                Catch.Error(() => l(questInfo), "Exception while firing event DailyQuestsManager->QuestStatusChanged: {0}");
            }
        }

        public List<DailyQuestInfo> GetDailyQuests(DailyQuestKind kind)
        {
            if (_questsContainer == null)
                return new List<DailyQuestInfo>();
            // FindAll returns a new list holding quests of this kind in every state, including
            // Completed.
            return _questsContainer.Quests.FindAll(q => q.QuestKind == kind);
        }

        public void QuestsListRefreshed(DailyQuestContainer quests)
        {
            _questsContainer = quests;
            SetLastChanges();
            Notify();
        }

        private void Notify()
        {
            foreach (var listener in _listenersRefresh)
            {
                var l = listener;
                Catch.Error(() => l(), "Exception while firing event DailyQuestsManager->QuestsListChanged: {0}");
            }
        }

        public void SetLastChanges()
        {
            _lastChange = DateTime.UtcNow.TotalSeconds();
        }

        public long GetLastChanges(DailyQuestKind kind)
        {
            // Before the first change this gives the current time, so callers always get a nonzero
            // seconds value.
            return (_lastChange == 0) ? DateTime.UtcNow.TotalSeconds() : _lastChange;
        }

        public void ListenQuestsListRefreshed(Lifetime lifetime, Action action)
        {
            var lt = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
            _listenersRefresh.Add(lt, action);
        }

        public void ListenQuestStatusChange(Lifetime lifetime, Action<DailyQuestInfo> action)
        {
            var lt = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
            _listeners.Add(lt, action);
        }

        public void GetAllDailyQuests()
        {
            Game.Rpc.GetAllDailyQuests(Void.Instance).Then(QuestsListRefreshed);
        }

        public bool HaveActiveQuestForKind(DailyQuestKind kind)
        {
            return _questsContainer != null && _questsContainer.Quests.Any(q => q.QuestKind == kind && q.QuestState == DailyQuestState.InProgress);
        }

        public TimerId GetCurrentActiveTimer()
        {
            TimerInfo activeTimer = null;
            foreach (var timerInfo in Game.Timers.GetAllTimers())
            {
                // Only daily quest timers and active-event timers are considered; the first one
                // found is the starting candidate.
                if (timerInfo.TimerKind != TimerKind.DailyQuestTimer && timerInfo.TimerKind != TimerKind.DailyQuestActiveEvent)
                    continue;
                if (activeTimer == null)
                    activeTimer = timerInfo;
                // Only a DailyQuestTimer can replace the candidate, and only when it finishes
                // sooner. For example, an active event finishing at 100 is replaced by a quest
                // timer finishing at 50, but kept against one finishing at 150.
                if (activeTimer != null && activeTimer.FinishTime > timerInfo.FinishTime && timerInfo.TimerKind == TimerKind.DailyQuestTimer)
                    activeTimer = timerInfo;
            }
            return activeTimer == null ? null : activeTimer.Id;
        }

        public override IEnumerator Initialize()
        {
            // The coroutine polls the task once per frame until it finishes, and the container is
            // stored by QuestsListRefreshed in the continuation.
            var task = Game.Rpc.GetAllDailyQuests(Void.Instance).Then(container => QuestsListRefreshed(container));
            while (!task.Finished)
                yield return null;
        }
    }
}
