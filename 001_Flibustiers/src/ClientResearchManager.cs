/*
 * Keeps the client's copy of every research's state, keyed by research id, plus the ordered list
 * of researches currently in progress. SetState loads the server snapshot and then adds every
 * other game-data research as NotStarted at level 0, so later lookups by id find an entry.
 * ResearchItemChange applies each server notification to both collections and fires the change
 * signal that ListenResearchesChange subscribes to. Researcher counts combine the in-progress list
 * with the SecondResearch boost.
 */
using Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResearchSystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;

public class ClientResearchManager : IResearchManager
{
    private readonly Lifetime _lifetime;
    /// <summary>
    /// Keyed by ResearchId; after SetState it holds one entry per known research, which the
    /// indexers in ResearchItemChange and GetResearch rely on, since an absent key there throws
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, ResearchInfo> _researches;
    /// <summary>
    /// In-progress researches in arrival order; ActiveResearch is its first entry, and
    /// ActiveResearches hands out this same list rather than a copy.
    /// </summary>
    private readonly List<ResearchInfo> _activeResearch;    
    private readonly Signal<ResearchInfo> _onChange;

    public ClientResearchManager(Lifetime lifetime)
    {
        _researches = new Dictionary<string, ResearchInfo>();
        _activeResearch = new List<ResearchInfo>();

        _lifetime = lifetime;
        _onChange = new Signal<ResearchInfo>(_lifetime);

        // Empties the in-progress list when the lifetime ends.
        _lifetime.AddAction(_activeResearch.Clear);
        
    }

    public ResearchInfo ActiveResearch => _activeResearch.Count > 0 ? _activeResearch[0] : null;
    public List<ResearchInfo> ActiveResearches => _activeResearch;
    public int FreeResearchersCount
    {
        get
        {
            int inProcess = _activeResearch.Count;
            return Mathf.Clamp(TotalResearchersCount - inProcess, 0, 2);
        }
    }
    /// <summary>
    /// One base researcher plus the current SecondResearch boost value. For example, a boost of
    /// 1 gives 2 researchers.
    /// </summary>
    public int TotalResearchersCount => 1 /*Default researchers count*/+ (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.SecondResearch);

    /// <summary>
    /// Counts research timers in the global timer list, independently of the in-progress list kept
    /// here.
    /// </summary>
    public int ResearchersInProcess => Game.Timers.GetAllTimers().Count(info => info.TimerKind == TimerKind.ResearchTimer);


    protected void FireUpdate(ResearchInfo researchInfo)
    {
        _onChange.Fire(researchInfo);
    }

    public void ListenResearchesChange(Lifetime lifetime, System.Action<ResearchInfo> action)
    {
        _onChange.Subscribe(lifetime, action);
    }

    public void ResearchItemChange(ResearchChangedNotification notification)
    {
        var researchInfo = notification.ResearchInfo;
        // A repeated InProcess notification for the same research replaces its existing entry.
        if (researchInfo.State == ResearchState.InProcess)
        {
            _activeResearch.RemoveAll(r => r.Research.ResearchId == researchInfo.Research.ResearchId);
            _activeResearch.Add(researchInfo);
        }

        // The old entry is read before it is overwritten below, and the lookup needs the id to be
        // known already.
        var prevResearch = _researches[researchInfo.Research.ResearchId];
        // Only a move from InProcess back to NotStarted removes the research from the in-progress
        // list in this step.
        if (prevResearch.State == ResearchState.InProcess
            && researchInfo.State == ResearchState.NotStarted)
        {
            _activeResearch.RemoveAll(r => r.Research.ResearchId == researchInfo.Research.ResearchId);
        }

        // Stored before firing, so listeners that call GetResearch see the new state.
        _researches[researchInfo.Research.ResearchId] = researchInfo;
        _onChange.Fire(researchInfo);
    }

    public void SetState(UserResearches researches)
    {
        if(researches.Researches != null)
        {
            foreach (var item in researches.Researches)
            {
                if (item.State == ResearchState.InProcess)
                    _activeResearch.Add(item);

                _researches[item.Research.ResearchId] = item;
            }
        }

        // Game data may be absent, and then only the researches sent by the server are present.
        var allResearchDescriptors = Game.Data != null ? Game.Data.GetAllResearches() : null;
        if (allResearchDescriptors != null)
        {
            foreach (var resDesc in allResearchDescriptors)
            {
                // Server entries take precedence, and only ids the server did not send get a
                // NotStarted level-0 default.
                if (_researches.ContainsKey(resDesc.ResearchId))
                    continue;

                _researches[resDesc.ResearchId] = new ResearchInfo()
                {
                    TimerId = null,
                    State = ResearchState.NotStarted,
                    Research = new ResearchWithLevel(resDesc.ResearchId, 0)
                };
            }
        }
    }

    public bool IsResearchFinished(string researchId, int level)
    {
        ResearchInfo info;
        // An unknown id counts as not finished, even when the requested level is 0.
        if (!_researches.TryGetValue(researchId, out info))
            return false;

        // Finished means reached or passed: a research at level 3 satisfies level 2 and level 3
        // but not level 4.
        return info.Research.Level >= level;
    }

    public bool IsResearchFinished(ResearchWithLevel researchItem)
    {
        return IsResearchFinished(researchItem.ResearchId, researchItem.Level);
    }

    /// <summary>
    /// A second research slot is counted only while the SecondResearch booster's timer still
    /// has time left.
    /// </summary>
    public bool CheckQueueIsEmpty()
    {
        bool isAdditionalResearcherActivated = false;

        var booster = Game.State.Boosters.GetActiveBooster(BoostKind.SecondResearch);
        if (booster != null && booster.TimerId != null)
        {
            var bTimer = Game.Timers.GetTimerInfo(booster.TimerId);
            if (bTimer != null && bTimer.SecondsToFinish(Game.TimeSource.Now) > 0)
                isAdditionalResearcherActivated = true;
        }

        return CheckForAvailableResearchers(isAdditionalResearcherActivated);
    }

    public List<ResearchInfo> GetAllResearches()
    {
        // Returns a new list, so callers may change it without touching the map.
        return _researches.Values.ToList();
    }

    public ResearchInfo GetResearch(string researchId)
    {
        return _researches[researchId];
    }

    public ResearchInfo GetResearchByTimer(TimerId timerId)
    {
        foreach (var kvp in _researches)
        {
            // Linear scan in which entries without a timer are skipped and the first match wins;
            // with no match the result is null.
            if (kvp.Value.TimerId != null && kvp.Value.TimerId.Equals(timerId))
                return kvp.Value;
        }

        return null;
    }

    public bool CheckForAvailableResearchers(bool isAdditionalResearcherActivated)
    {
        // Zero in progress always leaves a slot, one in progress leaves a slot only when the
        // additional researcher is active, and two or more never do.
        return _activeResearch.Count == 0 || (isAdditionalResearcherActivated && _activeResearch.Count == 1);
    }

    public ResearchState? GetCurrentResearchState(string researchId)
    {
        ResearchInfo info;
        // Null means an unknown id, which is distinct from any real state.
        if (!_researches.TryGetValue(researchId, out info))
            return null;

        return info.State;
    }    
}
