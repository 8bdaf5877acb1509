/*
 * Tracks the player's quest progress on the client: the completed-quest count, the recommended
 * quest, and the lists of completed and suggested quests resolved to game-data descriptors. Server
 * notifications and SetQuestsState update the count and the recommendation directly.
 * GetAllSuggestedQuests asks the server over RPC for the full lists and applies them when the
 * reply arrives. Three listener lists receive changes to the completed lists, the recommended
 * quest and the count, each registered under the intersection of the manager's lifetime and the
 * caller's. Initialize waits on the first such fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

using Flibustiers.Client.System;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{        
    public class ClientQuestsManager : AClientManager
    {
        private readonly Lifetime _lifetime;        
        private readonly List<Action<List<SuggestedQuestId>>> _listeners;
        private readonly List<Action<QuestDescriptor>> _listenersOnRecommendedChanged;
        private readonly List<Action<int>> _listenersOnCompletedCountChanged;

        /// <summary>
        /// Can fall below zero through OnClaimQuest, and CompletedQuestsCount clamps it, so -1
        /// reads as 0.
        /// </summary>
        private int _completedQuestsCount = 0;
        /// <summary>
        /// Id of the last applied recommendation, compared in SetRecommededQuest to suppress repeat
        /// events.
        /// </summary>
        private string _recommendedQuestId;
        private QuestDescriptor _recommendedQuest;        
        private List<QuestDescriptor> _completedQuests;
        private List<QuestDescriptor> _suggestedQuests;

        public int CompletedQuestsCount => Mathf.Clamp(_completedQuestsCount, 0, Int32.MaxValue);
        public QuestDescriptor RecommendedQuest => _recommendedQuest;
        /// <summary>
        /// At most the first five completed quests, returned as a new list.
        /// </summary>
        public List<QuestDescriptor> CompletedQuest => _completedQuests.Take(5).ToList();
        public List<QuestDescriptor> SuggestedQuest => _suggestedQuests;


        public ClientQuestsManager(Lifetime lifetime)
        {
            _lifetime = lifetime;            
            _listeners = new List<Action<List<SuggestedQuestId>>>();
            _listenersOnRecommendedChanged = new List<Action<QuestDescriptor>>();
            _listenersOnCompletedCountChanged = new List<Action<int>>();

            _completedQuests = new List<QuestDescriptor>();
            _suggestedQuests = new List<QuestDescriptor>();
        }

        public override IEnumerator Initialize()
        {            
            // Coroutine step that yields one frame at a time until the fetch task has finished.
            var task = GetAllSuggestedQuests();
            while (!task.Finished)
            {
                yield return null;
            }
        }

        public void SetQuestsState(QuestId suggested, int finished)
        {            
            // The count is set and broadcast even when no suggested quest is given.
            SetCompletedQuestsCount(finished);

            if (suggested == null)
                return;

            SetRecommededQuest(suggested.Id);            
        }

        public void QuestCompleted(QuestCompletedNotification state)
        {            
            SetCompletedQuestsCount(state.CompletedQuestsCount);
            // Starts a refetch of all quest lists, and the returned task is not awaited.
            GetAllSuggestedQuests();
        }

        public bool HaveCompletedQuest(string id)
        {
            if (_completedQuests == null || _completedQuests.Count == 0)
                return false;
            return _completedQuests.Exists(q => q.Id == id);
        }

        public void OnClaimQuest()
        {
            // Decrements the field itself and then passes the new value on, so listeners see the
            // count one lower.
            SetCompletedQuestsCount(_completedQuestsCount -= 1);
        }

        public void ListenQuestComplete(Lifetime lifetime, Action<List<SuggestedQuestId>> action)
        {
            // The subscription lasts only as long as both the manager and the caller.
            var lt = Lifetimes.CreateIntersection(new[] { _lifetime, lifetime }).Lifetime;
            _listeners.Add(lt, action);
        }

        public void ListenRecommendedQuestChanged(Lifetime lifetime, Action<QuestDescriptor> action)
        {
            var lt = Lifetimes.CreateIntersection(new[] { _lifetime, lifetime }).Lifetime;
            _listenersOnRecommendedChanged.Add(lt, action);
        }

        public void ListenCompletedCountChanged(Lifetime lifetime, Action<int> action)
        {
            var lt = Lifetimes.CreateIntersection(new[] { _lifetime, lifetime }).Lifetime;
            _listenersOnCompletedCountChanged.Add(lt, action);
        }

        public void OnSuggestedQuestCountChanged(SuggestedQuestCountChangedNotification notif)
        {
            SetCompletedQuestsCount(notif.CompletedQuestsCount);
            SetRecommededQuest(notif.RecommendedQuest.GetGDId());
        }

        public void OnSuggestedQuestCompleted(SuggestedQuestCompletedNotification notif)
        {
            // Only starts the refetch, while the count and recommendation below come straight from
            // the notification.
            GetAllSuggestedQuests();

            SetCompletedQuestsCount(notif.InnerNotif.CompletedQuestsCount);
            SetRecommededQuest(notif.InnerNotif.RecommendedQuest.GetGDId());
        }        

        private void NotifyQuestCompleted(List<SuggestedQuestId> list)
        {
            // Iterates a copy, so the listener list can change during the loop. Null entries are
            // skipped, each call goes through Catch.Error with its own message, and tmpAct gives
            // each closure its own variable.
            foreach (var act in _listeners.ToList())
            {
                var tmpAct = act;
                if (tmpAct == null)
                    continue;

                Catch.Error(() => tmpAct(list), "Exception while firing event QuestsManager->NotifyQuestCompleted: {0}");
            }
        }

        private void SetRecommededQuest(string questId)
        {
            var quest = Game.Data.GetQuestById(questId);
            // An id missing from game data leaves the previous recommendation in place and fires
            // nothing.
            if (quest == null)
                return;

            // The same quest again is a no-op, so listeners hear only real changes.
            if (quest.Id == _recommendedQuestId)
                return;

            _recommendedQuestId = quest.Id;
            _recommendedQuest = quest;

            foreach (var act in _listenersOnRecommendedChanged.ToList())
            {
                var tmpAct = act;
                if (tmpAct == null)
                    continue;

                Catch.Error(() => tmpAct(_recommendedQuest), "Exception while firing event QuestsManager->SetRecommededQuest: {0}");
            }   
        }

        private void SetSuggestedQuests(List<SuggestedQuestId> list)
        {
            _suggestedQuests.Clear();
            list.ForEach((qustId) => 
            {
                // An unknown id is skipped, so the list holds no null entry.
                var quest = Game.Data.GetQuestById(qustId.GetGDId());
                if (quest != null)
                    _suggestedQuests.Add(quest);
            });
        }

        private void SetCompletedQuests(List<SuggestedQuestId> list)
        {
            // Rebuilt from scratch on each fetch, and ids without game data are dropped, as in
            // SetSuggestedQuests.
            _completedQuests.Clear();
            list.ForEach((questId) =>
            {
                var quest = Game.Data.GetQuestById(questId.GetGDId());
                if (quest != null)
                    _completedQuests.Add(quest);
            });
        }

        private void SetCompletedQuestsCount(int count)
        {
            _completedQuestsCount = count;

            foreach (var act in _listenersOnCompletedCountChanged.ToList())
            {
                var tmpAct = act;
                if (tmpAct == null)
                    continue;

                Catch.Error(() => tmpAct(_completedQuestsCount), "Exception while firing event QuestsManager->OnSuggestedQuestCompleted: {0}");
            }
        }

        private UnityTools.Threading.IUnityTask GetAllSuggestedQuests()
        {
            return
                Game.Rpc.GetAllSuggestedQuests(Void.Instance)
                 .Then(quests =>
                 {                                         
                     // The lists and recommendation are applied before listeners run, so handlers
                     // reading CompletedQuest or SuggestedQuest see the new data.
                     SetCompletedQuests(quests.CompletedQuestIds);
                     SetRecommededQuest(quests.Recommended.GetGDId());
                     SetSuggestedQuests(quests.SuggestedQuestIds);

                     NotifyQuestCompleted(quests.CompletedQuestIds);
                 });
        }

        public void ClaimQuest (string questId)
        {
            var id = new QuestId { Id = questId };
            Game.Rpc.ClaimSuggestedQuest(id);

            // Removed locally right after sending the claim, without waiting for the RPC reply.
            _completedQuests.RemoveAll(q => q.Id == questId);                        
        }
    }
}
