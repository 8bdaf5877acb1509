/*
 * Keeps a client-side copy of the campaign state fetched over RPC and tracks the current act in
 * its own field. It turns each campaign update notification into events for subscribers: chapter
 * completed, quests completed, act completed, state changed and act changed. Initialize must
 * finish before the query members run, because most of them dereference the stored state.
 * OnCampaignActChanged compares the incoming act with the stored one before replacing it, so its
 * order of steps matters. When the chapter changes or the act id differs, the whole state is
 * fetched again and state-changed listeners fire once the reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Void = BelneVo.Flibustiers.Common.Api.Void;

public class CampaignManager : AClientManager
{
    private List<Action<CampaignActState>> _listenersOnActChanged;
    private List<Action<CampaignActState>> _listenersOnActCompleted;
    private List<Action<List<CampaignQuestState>>> _listenersOnQuestCompleted;
    private List<Action> _listenersOnChapterCompleted;
    private List<Action<CampaignState>> _listenersOnStateChanged;

    /// <summary>
    /// The act each notification is compared against; the State setter and the end of
    /// OnCampaignActChanged both overwrite it.
    /// </summary>
    private CampaignActState _currentActState;
    private CampaignState _state;
    /// <summary>
    /// True when there is no current chapter, or when the chapter has no current act and is
    /// Claimed; it throws if read before State has been set.
    /// </summary>
    public bool IsCompleted => _state.CurrentChapter == null ||
                               (_state.CurrentChapter.CurrentAct == null &&
                                _state.CurrentChapter.Status == CampaignItemStatus.Claimed);

    public CampaignManager(Lifetime lifetime)
    {
        Lifetime = lifetime;
        _listenersOnActChanged = new List<Action<CampaignActState>>();
        _listenersOnQuestCompleted = new List<Action<List<CampaignQuestState>>>();
        _listenersOnActCompleted = new List<Action<CampaignActState>>();
        _listenersOnStateChanged = new List<Action<CampaignState>>();
        _listenersOnChapterCompleted = new List<Action>();
    }

    public override IEnumerator Initialize()
    {
        // Waits for the RPC by yielding one frame per check until the task reports Finished;
        // unlike RequestCampaignState, it fires no listeners.
        var task = Game.Rpc.GetCampaignState(Void.Instance)
            .Then(state => { State = state; });
        while (!task.Finished)
            yield return null;
    }

    private void RequestCampaignState()
    {
        Game.Rpc.GetCampaignState(Void.Instance).Then(state =>
        {
            State = state;
            // Iterates a copy so that a listener can subscribe or unsubscribe during the loop
            // without changing the list being enumerated; the other event loops copy for the same
            // reason.
            foreach (var listener in _listenersOnStateChanged.ToList())
            {
                if (listener == null)
                    continue;
                listener(State);
            }
        });
    }

    public CampaignState State
    {
        get { return _state; }
        // The act is copied only when a chapter exists, so a state with a null CurrentChapter
        // leaves the previous _currentActState in place.
        set
        {
            _state = value;

            if (value.CurrentChapter != null)
                _currentActState = value.CurrentChapter.CurrentAct;
        }
    }

    public CampaignActState CurrentAct
    {
        get { return _currentActState; }
    }

    public int CurrentChapterIndex
    {
        // Equals the number of claimed chapters, so with 2 claimed chapters the index is 2, and
        // GetChapter(2) returns the current chapter.
        get { return _state.ClaimedChapters.Count; }
    }

    public void OnCampaignActChanged(CampaignUpdatedNotification notif)
    {
        // A chapter update fires only the chapter listeners and a refetch; quest, act and state
        // listeners are skipped, and _currentActState stays old until the reply sets State.
        if (notif.IsChapterUpdated)
        {
            // Вызываем слушателей события CompletedChapter
            foreach (var listener in _listenersOnChapterCompleted.ToList())
            {
                if (listener == null)
                    continue;
                listener();
            }

            RequestCampaignState();
            return;
        }

        // Вызываем слушателей события CompletedQuest
        var completedQuests = GetJustCompletedQuests(notif.OptionalCampaignAct);
        if (completedQuests.Count > 0)
        {
            foreach (var listener in _listenersOnQuestCompleted.ToList())
            {
                if (listener == null)
                    continue;
                listener(completedQuests);
            }
        }

        // Вызываем слушателей события CompletedAct
        if (_currentActState?.Status == CampaignItemStatus.Active &&
            notif.OptionalCampaignAct?.Status == CampaignItemStatus.Ended)
        {
            foreach (var listener in _listenersOnActCompleted.ToList())
            {
                if (listener == null)
                    continue;
                listener(notif.OptionalCampaignAct);
            }
        }
        
        // Переузнаем состояние кампании, если сменился активный акт
        if (_currentActState != null && notif.OptionalCampaignAct != null &&
            _currentActState.ActId != notif.OptionalCampaignAct.ActId)
        {
            RequestCampaignState();
        }
        else
        {
            // По-хорошему здесь не нужно делать такую проверку, так как CurrentAct в CampaignState
            // и _currentActState должны быть одним объектом
            if (State != null && State.CurrentChapter != null)
                State.CurrentChapter.CurrentAct = notif.OptionalCampaignAct;
            _currentActState = notif.OptionalCampaignAct;
            
            // Вызываем слушателей события CampaignStateChanged
            foreach (var listener in _listenersOnStateChanged.ToList())
            {
                if (listener == null)
                    continue;
                listener(State);
            } 
        }
        
        // Runs after both branches; in the refetch branch the State setter may replace this value
        // again when the reply arrives.
        _currentActState = notif.OptionalCampaignAct;
        
        // Вызываем слушателей события CampaignActChanged
        foreach (var listener in _listenersOnActChanged.ToList())
        {
            if (listener == null)
                continue;

            // Each act-changed listener runs through Catch.Error with a format message, while the
            // event loops above call their listeners directly.
            Catch.Error(() => listener(notif.OptionalCampaignAct), 
                "Exception while firing event CampaignManager -> NotifyCampaignActChanged: {0}");
        }
    }

    /// <summary>
    /// Combines the manager's Lifetime with the caller's through Lifetimes.CreateIntersection and
    /// adds the action to the list under that combined lifetime; the other Subscribe methods follow
    /// the same pattern.
    /// </summary>
    public void SubscribeOnActChanged(Lifetime lifetime, Action<CampaignActState> action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnActChanged.Add(intersection, action);
    }

    public void SubscribeOnQuestCompleted(Lifetime lifetime, Action<List<CampaignQuestState>> action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnQuestCompleted.Add(intersection, action);
    }

    public void SubscribeOnActCompleted(Lifetime lifetime, Action<CampaignActState> action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnActCompleted.Add(intersection, action);
    }
    
    public void SubscribeOnStateChanged(Lifetime lifetime, Action<CampaignState> action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnStateChanged.Add(intersection, action);
    }

    public void SubscribeOnChapterCompleted(Lifetime lifetime, Action action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnChapterCompleted.Add(intersection, action);
    }

    /// <returns>Количество выполненных заданий</returns>
    public int GetCompletedQuestsCount()
    {
        if (_currentActState == null)
            return 0;

        // An Ended act counts as exactly 1 completed item, whatever its quests hold; otherwise the
        // result is the number of Ended quests.
        if (_currentActState.Status == CampaignItemStatus.Ended)
            return 1;

        return _currentActState.ActiveQuests.FindAll(q => q.Status == CampaignItemStatus.Ended)
            .Count;
    }

    /// <returns>Количество доступных, но на данный момент невыполненных заданий</returns>
    public int GetActiveQuestsCount()
    {
        if (_currentActState == null)
            return 0;

        if (_currentActState.Status == CampaignItemStatus.Ended)
            return 0;

        // Counts only quests whose status is Active; an Ended act yields 0.
        return _currentActState.ActiveQuests.FindAll(q => q.Status == CampaignItemStatus.Active).Count;
    }

    /// <returns>Все задания текущего акта</returns>
    public int GetAllTasksCount()
    {
        if (_currentActState == null)
            return 0;

        if (_currentActState.Status == CampaignItemStatus.Ended)
            return 0;


        // Adds 1 for the act's own final task when the act is Active and not a FinishChapter kind.
        // For example, an Active ordinary act with 3 Active quests gives 1 + 3 = 4, while a
        // FinishChapter act gives 3.
        var finalTask = Convert.ToInt32(_currentActState.Status == CampaignItemStatus.Active &&
                                        _currentActState.Descriptor.ActKind != CampaignActKind.FinishChapter);

        return finalTask +
               _currentActState.ActiveQuests.FindAll(q => q.Status == CampaignItemStatus.Active).Count;
    }
       
    /// <summary>  
    /// Возвращает главу по ее порядковому номеру в кампании
    /// </summary>
    /// <param name="index">Порядок главы в кампании</param>
    /// <returns>Глава по ее порядковому номеру</returns>
    public ChapterState GetChapter(int index)
    {                           
        // Reads through Game.State.CampaignManager rather than this instance's _state. Claimed
        // chapters come first and the current chapter is last, so an index past the end returns
        // null, and a negative index makes the list indexer throw.
        var list = new List<ChapterState>();
        
        // Получаем список всех глав, пройденных персонажем за время игры
        list.AddRange(Game.State.CampaignManager.State.ClaimedChapters);
        
        // Добавляем к списку главу, которую проходит персонаж в данный момент
        list.Add(Game.State.CampaignManager.State.CurrentChapter);
        
        return index < list.Count ? list[index] : null;
    }
    
    /// <returns>Начата ли кампания</returns>
    public bool IsCampaignStarted()
    {
        // Counts as started when the act number is above 1, or when the current act already has
        // points.
        return GetActNumber() > 1 || (_currentActState != null && _currentActState.CurrentPoints > 0);
    }

    public int GetActNumber()
    {
        // Returns -1 when there is no current act.
        return _currentActState?.GetId() ?? -1;
    }

    private List<CampaignQuestState> GetJustCompletedQuests(CampaignActState newAct)
    {
        var justCompletedQuests = new List<CampaignQuestState>();

        // Returns an empty list when either act is missing or the ids differ, so a switch of acts
        // never reports quest completions.
        if (newAct == null || _currentActState == null ||
            !newAct.ActId.Equals(_currentActState.ActId))
            return justCompletedQuests;

        // Pairs quests by QuestId; a quest is reported when its status changed and is now Ended.
        // Quests absent from the old act are never reported.
        foreach (var questState in newAct.ActiveQuests)
        foreach (var oldQuestState in _currentActState.ActiveQuests)
            if (questState.QuestId.Equals(oldQuestState.QuestId) &&
                questState.Status != oldQuestState.Status &&
                questState.Status == CampaignItemStatus.Ended)
                justCompletedQuests.Add(questState);

        return justCompletedQuests;
    }
    
    /// <summary>
    /// Возвращает глобальный флаг, который отвечает за состояние туториалов (между партиями)
    /// </summary>
    /// <returns>Глобальный флаг на состояние вкл/выкл туториалы.</returns>
    public bool IsTutorialEnabled()
    {
        if (_currentActState == null)
            return false;

        // Assumes Descriptor is non-null whenever an act is present.
        return _currentActState.Descriptor.TutorialEnabled;
    }
    
    /// <summary>
    /// Возвращает, надо ли запускать туториал для "после партии"
    /// </summary>
    public bool IsAfterPartyTutorialEnabled()
    {
        // Requires tutorial progress to be exactly 100. After that, act "10" always qualifies, and
        // act "11" qualifies only while it is still Active.
        if (Game.TutorialManager.TutorialProgress.Progress != 100)
            return false;

        if (_currentActState == null)
            return false;

        if (_currentActState.ActId.Id == "10")
            return true;

        // на второй главе туториал только для первого входа после прохождения 1 главы
        if (_currentActState.ActId.Id == "11" && _currentActState.Status == CampaignItemStatus.Active)
            return true;

        return false;
    }
}
