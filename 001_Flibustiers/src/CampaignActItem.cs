/*
 * Shows one campaign act as a bindable UI panel: the [Bindable] properties compute text, progress
 * and visibility flags from the current act state, and MakeBindReadyAndRebindAll pushes them to
 * the view. Init creates the working lists and then runs OnActUpdated as a first update with a
 * full quest re-sort. Each later OnActUpdated replaces the state, clamps points into [0, Goal],
 * reconciles the quest widgets, rebuilds the reward widgets, may look up a monster icon, then
 * rebinds and notifies the animation controller. Quest rows keep their on-screen positions across
 * updates because GetSortedQuests uses the previous order in _prevSorting as a template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class CampaignActItem : APropertyBindableBehaviour
{
    [Space]
    [SerializeField] private GenericItemWidget _rewardPrefab;
    [SerializeField] private Transform _rewardsPanel;
    [Space]
    [SerializeField] private CampaignQuestItem _questPrefab;
    [SerializeField] private Transform _questsPanel;
    [Space]
    [SerializeField] private GenericItemHint _hintPrefab;
    [Space]
    [SerializeField] private CampaignActItemAnimationController animController;

    private CampaignActState _entry;
    /// <summary>
    /// Used only to pick a random monster event in GetInvaderIcon.
    /// </summary>
    private readonly System.Random _rnd = new System.Random();
    private Lifetime _lifetime;
    /// <summary>
    /// Quest order produced by the last GetSortedQuests call; later calls keep surviving quests in
    /// these slots.
    /// </summary>
    private List<CampaignQuestState> _prevSorting;
    /// <summary>
    /// Spawned quest widgets, matched to incoming quest states by QuestId.
    /// </summary>
    private List<CampaignQuestItem> _questItems;
    private bool _isFullViewOpened;
    private AsyncSprite _mainIcon;

    [Bindable]
    private AsyncSprite MainImage => _mainIcon;

    [Bindable]
    private string ActName => ScriptLocalization.Get($"Chapter{_entry.ChapterId}_Act{_entry.ActId.Id}_Name");

    [Bindable]
    private string ActDescription => ScriptLocalization.Get($"Chapter{_entry.ChapterId}_Act{_entry.ActId.Id}_Desc");

    [Bindable]
    private string ActTask => _entry.GetTask();

    /// <summary>
    /// Negative points are shown as 0; there is no effective upper bound.
    /// </summary>
    [Bindable]
    private string CurrentPointsText => Mathf.Clamp(_entry.CurrentPoints, 0, float.MaxValue).ToCommaString();

    [Bindable]
    private string GoalText => Mathf.Clamp(_entry.Goal, 0, float.MaxValue).ToCommaString();

    [Bindable]
    private bool ShowClaimButton => IsDone && !IsClaimed;

    [Bindable]
    private bool ShowActionButton => IsStarted && _entry.NeedInternalAction();

    [Bindable]
    private bool ShowButtonsPanel => ShowClaimButton || ShowActionButton;

    [Bindable]
    private bool ShowCompletedLabel => IsClaimed;

    [Bindable]
    private bool ShowActTaskLabel => !IsClaimed;

    [Bindable]
    private bool ShowProgressPanel => IsStarted;

    [Bindable]
    private bool ShowQuestsPanel => IsStarted;

    [Bindable]
    private bool ShowRewardPanel => !IsClaimed;

    [Bindable]
    private bool ShowQuestsListPanel => _entry.ActiveQuests.Count > 0 && IsStarted;

    [Bindable]
    private string ActionButtonText => _entry.GetActionButtonText();

    [Bindable]
    private bool IsFullViewOpened => _isFullViewOpened;

    [Bindable]
    private bool IsActCompleted => IsClaimed;

    [Bindable]
    private bool ShowProgress => _entry.Goal > 0;

    /// <summary>
    /// A zero goal counts as complete to avoid dividing by zero; e.g. 30 of 120 gives 0.25, and the
    /// clamp in OnActUpdated keeps the value at most 1.
    /// </summary>
    [Bindable]
    private float Progress => _entry.Goal == 0 ? 1 : (float)_entry.CurrentPoints / _entry.Goal;

    private bool IsDone => _entry.Status == CampaignItemStatus.DONE;

    private bool IsClaimed => _entry.Status == CampaignItemStatus.CLAIMED;

    private bool IsStarted => _entry.Status == CampaignItemStatus.STARTED;

    /// <summary>
    /// Must run before any bindable property is read, since they all dereference _entry; FillQuests
    /// and GetSortedQuests need the lists created here.
    /// </summary>
    public void Init(CampaignActState entry, Lifetime lifetime)
    {
        _lifetime = lifetime;
        _questItems = new List<CampaignQuestItem>();
        _prevSorting = new List<CampaignQuestState>();

        animController.OnInit(entry);

        OnActUpdated(entry, true, true);
    }

    /// <summary>
    /// Sets an icon from a random monster event right away, so the rebind that follows picks it up.
    /// It then asks for nearby level 1–6 objects and, when the reply arrives, swaps in the nearest
    /// one's preview and raises MainImage.
    /// </summary>
    private void GetInvaderIcon()
    {
        var events = Game.State.EventsCalendarManager.GetMonsterEvents();

        var activeEvent = events.Random(_rnd);
        if (activeEvent != null)
        {
            _mainIcon = IconPreloader.LoadMonsterIcon(Game.Data.GetMonsterKindStr(activeEvent.MonsterKindId));
        }

        var request = new WatchTowerRequest
        {
            GeneratorKind = 0,
            ObjectType = 3,
            GeneratorIsMonsterHideout = false,
            PageNumber = 0,
            Range = new ObjectLevelRange
            {
                MinimalLevel = 1,
                MaximalLevel = 6
            }
        };

        Game.Rpc.GetWatchTowerObjects(request).Then(response =>
        {
            // The distance is measured from the user's map location; with no objects this yields
            // null and the earlier icon stays.
            var nearestMonster = response.Objects
                .OrderBy(item => Game.State.MapManager.Context.User.Location.DistanceTo(item.Location))
                .FirstOrDefault();

            if (nearestMonster != null)
            {
                _mainIcon = IconPreloader.LoadPreview(nearestMonster);
            }

            RaisePropertyChanged(nameof(MainImage));
        });
    }

    public void OnActUpdated(CampaignActState newEntry, bool isFirstUpdate = false, bool needResortQuests = false)
    {
        // A null update is ignored and the previous state stays shown.
        if (newEntry == null)
        {
            return;
        }

        _entry = newEntry;

        // The icon is reset from the state on every update; for kill-monster acts GetInvaderIcon
        // below overrides it.
        _mainIcon = _entry.GetImage();
        // Writes back into the shared state object; e.g. 150 points with Goal 100 become 100, and
        // -5 becomes 0.
        _entry.CurrentPoints = (long)Mathf.Clamp(_entry.CurrentPoints, 0, _entry.Goal);

        FillQuests(needResortQuests, isFirstUpdate);
        FillReward();

        if (_entry.Descriptor.ActKind == ActKind.KILL_MONSTER)
        {
            GetInvaderIcon();
        }

        // Rebinds only after the state, icon, quests and rewards are all in place.
        MakeBindReadyAndRebindAll();

        animController.OnActUpdated(_entry, isFirstUpdate);
    }

    /// <summary>
    /// Runs only while the act is started. Existing widgets are updated in place and new ones are
    /// instantiated; on the first update the add animation is skipped, so the initial list appears
    /// at once.
    /// </summary>
    private void FillQuests(bool needResortQuests = false, bool isFirstUpdate = false)
    {
        if (!IsStarted) return;

        var quests = GetSortedQuests(_entry.ActiveQuests, needResortQuests);

        foreach (var quest in quests)
        {
            if (_questItems.Exists(q => Equals(q.State.QuestId, quest.QuestId)))
            {
                _questItems.Find(q => Equals(q.State.QuestId, quest.QuestId)).SetState(quest);
            }
            else
            {
                var item = Instantiate(_questPrefab, _questsPanel, false);
                item.SetState(quest);
                item.gameObject.SetActive(true);
                if (!isFirstUpdate)
                {
                    item.AnimateQuestAdded();
                }
                _questItems.Add(item);
            }
        }

        // Enumerable.Reverse buffers the list before yielding, so removing from _questItems inside
        // this loop is allowed; rows whose QuestId has left ActiveQuests are animated out.
        foreach (var questItem in Enumerable.Reverse(_questItems))
        {
            if (_entry.ActiveQuests.Exists(q => Equals(q.QuestId, questItem.State.QuestId)))
                continue;
            
            questItem.AnimateQuestClaimedAndDestroy();
            _questItems.Remove(questItem);
        }
    }

    private void FillReward()
    {
        // A claimed act hides its reward panel (ShowRewardPanel), so the old widgets are left as
        // they are.
        if (IsClaimed) return;

        // Rewards are rebuilt from scratch on each update rather than reconciled.
        foreach (Transform child in _rewardsPanel)
        {
            Destroy(child.gameObject);
        }

        if (_entry.LootBag == null) return;

        foreach (var loot in _entry.LootBag.Items)
        {
            // Created inside the loop so each click closure shows the hint for its own item.
            var item = new ItemId(loot.Itemid);

            var itemWidget = Instantiate(_rewardPrefab, _rewardsPanel, false);
            itemWidget.Init(loot, false);
            itemWidget.Click += () =>
            {
                var hint = Instantiate(_hintPrefab);
                hint.Show(item, itemWidget.transform);
            };
            itemWidget.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With needResortQuests the list is fully sorted; otherwise the previous order is kept. E.g.
    /// prev [A,B,C] and new [C,D,A]: A and C keep slots 0 and 2, B's freed slot 1 takes D, giving
    /// [A,D,C].
    /// </summary>
    private List<CampaignQuestState> GetSortedQuests(List<CampaignQuestState> newQuests, bool needResortQuests)
    {
        // An empty list is returned as-is, and _prevSorting is left unchanged.
        if (newQuests.Count <= 0) return newQuests;

        // Works on a copy so _prevSorting can still be scanned by index while slots are replaced.
        var sortedQuests = new List<CampaignQuestState>(_prevSorting);

        if (needResortQuests)
        {
            // Sorted by descending Status enum value, then quests needing an action before those
            // that do not.
            sortedQuests = newQuests.OrderByDescending(q => q.Status).ThenByDescending(q => q.NeedInternalAction()).ToList();
            _prevSorting = sortedQuests;
            return sortedQuests;
        }

        // Indices of previous slots not yet matched, and indices of new quests not yet placed;
        // both go back to the pool at the end.
        var replacesIndexPool = ListPool<int>.Pop();
        var addPool = ListPool<int>.Pop();

        for (var i = 0; i < _prevSorting.Count; i++)
        {
            replacesIndexPool.Add(i);
        }

        for (var i = 0; i < newQuests.Count; i++)
        {
            addPool.Add(i);
        }

        foreach (var q0 in newQuests)
        {
            foreach (var q1 in _prevSorting)
            {
                if (q0.GetId() == q1.GetId())
                {
                    replacesIndexPool.Remove(_prevSorting.IndexOf(q1));
                    addPool.Remove(newQuests.IndexOf(q0));
                    // A matched quest takes its old slot with the fresh state object.
                    sortedQuests[sortedQuests.IndexOf(q1)] = q0;
                }
            }
        }

        var removedCount = 0;
        // Freed slots are visited in ascending order; removedCount shifts each index left by one
        // per earlier removal. E.g. prev [A,B,C] and new [C] remove slots 0 and 1 at positions 0
        // and 0, leaving [C].
        foreach (var index in replacesIndexPool)
        {
            if (addPool.Count > 0)
            {
                sortedQuests[index] = newQuests[addPool[0]];
                addPool.RemoveAt(0);
            }
            else
            {
                if (sortedQuests.Count > index - removedCount)
                {
                    sortedQuests.RemoveAt(index - removedCount);
                    removedCount++;
                }
            }
        }

        // New quests left without a freed slot go to the end.
        foreach (var index in addPool)
        {
            sortedQuests.Add(newQuests[index]);
        }

        _prevSorting = sortedQuests;

        ListPool.Push(addPool);
        ListPool.Push(replacesIndexPool);

        return sortedQuests;
    }

    public int GetId() => _entry.GetId();

    public void ClaimButtonClick()
    {
        // When the window reports back, the current state is re-applied to refresh the view.
        Game.UI.GetTopWindow<CampaignActClaimWindow>(WindowId.CampaignActClaim).Open(_entry, () =>
        {
            OnActUpdated(_entry);
        });
    }

    public void ActionButtonClick()
    {
        // The action runs only when the state provides a delegate.
        if (_entry.InternalAction() != null)
        {
            _entry.InternalAction().Invoke();
        }
    }

    public void OpenFullView()
    {
        _isFullViewOpened = !_isFullViewOpened;

        RaisePropertyChanged(nameof(IsFullViewOpened));
        // MainImage is raised as well, so the image is re-read whenever the view changes size.
        RaisePropertyChanged(nameof(MainImage));

        animController.OnFullInfoOpened(_isFullViewOpened);
    }

    public void OnParentTabDeactivated()
    {
        animController.OnClose();
    }
}
