/*
 * Lists the daily quests of one configured kind as DailyQuests_Item rows and shows a boost card
 * when none are available. Activation subscribes, for the tab's Lifetime, to quest list refreshes,
 * per-quest status changes and timer changes. Each path rebuilds or rebinds the rows and then
 * rechecks the tab state. That state chooses between the quest list, the boost card, and the
 * prompts to get VIP status or join an alliance, which the two public open methods serve.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuests_Tab : AnItemsTab
{
    public enum DailyQuestTabState
    {
        HaveQuests,
        HaveNotQuests,
        NotInAlliance,
        HaveNotVIPStatus
    }
    
    [Header("Tab kind")] 
    [SerializeField] private DailyQuestKind _questsKind;

    [Space(10f)]
    [SerializeField] private DailyQuests_Item     _itemPrefab;
    
    [SerializeField] private Transform            _itemCardContainer;
    [SerializeField] private GenericItemWidget    _itemCardPrefab;
    private GenericItemWidget _itemCardRefresh;

    private long _lastChanges;

    private List<DailyQuestInfo> _questsList = new List<DailyQuestInfo>();

    [Bindable(ReturnType = typeof(DailyQuestTabState))]
    private System.Enum TabState
    {
        get
        {
            // The checks run in priority order: having quests wins, then missing VIP only for the
            // VIP kind, then no alliance only for the alliance kind. For example, a VIP tab with
            // no quests and inactive VIP yields HaveNotVIPStatus, while with active VIP it yields
            // HaveNotQuests.
            if (Game.State.DailyQuests.HaveQuestsByKind(_questsKind))
                return DailyQuestTabState.HaveQuests;
            if (_questsKind == DailyQuestKind.VipStatus && !Game.State.VipStatusManager.VipStatusIsActive)
                return DailyQuestTabState.HaveNotVIPStatus;
            if (_questsKind == DailyQuestKind.AllianceSeas && Game.State.AlliancesManager.UserAllianceInfo == null)
                return DailyQuestTabState.NotInAlliance;
            
            return DailyQuestTabState.HaveNotQuests;
        }
    }

    [Bindable]
    private string RefreshTimerText => Game.State.DailyQuests.ResetTime.ToLocalTimeString();

    [Bindable]
    private string TextWithBoostName(string localeId)
    {
        // The localized text needs a {0} placeholder, which receives the boost item's name wrapped
        // in a rich-text color tag.
        return string.Format(ScriptLocalization.Get(localeId), $"<color=#F1E2B4FF>{new ItemId(GetBoostCard()).GetLocalizedName()}</color>");
    }

    public override void Open()
    {
        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        Game.State.DailyQuests.ListenQuestsListRefreshed(Lifetime, FillQuests);
        Game.State.DailyQuests.ListenQuestStatusChange(Lifetime, OnQuestStatusChanged);
        Game.Timers.ListenTimerChange(Lifetime, OnDailyQuestTimerChange);

        if ((DailyQuestTabState)TabState == DailyQuestTabState.HaveNotQuests)
        {
            InitBoostCard();
        }
        
        FillQuests();
        MakeBindReadyAndRebindAll();
    }

    private void OnQuestStatusChanged(DailyQuestInfo quest)
    {
        // Events for other quest kinds are ignored, since each tab shows one kind.
        if (quest.QuestKind != _questsKind) return;
        
        
        List<DailyQuests_Item> items = new List<DailyQuests_Item>();
        _itemsContainer.GetComponentsInChildren<DailyQuests_Item>(items);
        
        var item = items.Find(i => i._questInfo.QuestId.Id == quest.QuestId.Id);
        if (item != null)
        {
            // Init remaps the button state, or destroys the row if the quest is now expired or
            // claimed.
            item.Init(quest);
        }
        
        // Every row is rebound because a status change can alter Start availability in the other
        // rows of this kind.
        items.ForEach(i =>
        {
            if (i != null)
                i.MakeBindReadyAndRebindAll();
        });

        CheckStateAndRebind();
    }

    private void CheckStateAndRebind()
    {
        if ((DailyQuestTabState)TabState == DailyQuestTabState.HaveNotQuests)
        {
            // InitBoostCard replaces any earlier card, so repeated checks do not add duplicates.
            InitBoostCard();
        }

        RebindAll();
    }
    
    public override uint GetNotificationsCount()
    {
        return (uint) Game.State.DailyQuests.GetCountQuestsByKind(_questsKind);
    }

    public override uint GetCompletedNotificationsCount()
    {
        return (uint) Game.State.DailyQuests.GetCountCompletedQuestsByKind(_questsKind);
    }

    private void FillQuests()
    {
        var lastChange = Game.State.DailyQuests.GetLastChanges(_questsKind);
        _lastChanges = lastChange;

        _questsList = Game.State.DailyQuests.GetDailyQuests(_questsKind);
        // Expired quests get no row; the rest are ordered before the container is rebuilt.
        _questsList.RemoveAll(q => q.QuestState == DailyQuestState.Expired);
        _questsList.Sort(SortByState);
        
        ClearContainer(_itemsContainer);
        FillItems(_itemsContainer, _itemPrefab, _questsList, (item, questInfo) =>
        {
            // Init destroys the rows of claimed quests, so they also drop out of the display.
            item.Init(questInfo);
        });
        
        CheckStateAndRebind();
    }
    
    /*
         Since the enum's numeric value corresponds with the displayed order of items,
         we sort by the value and then by the daily quest identifier.
     */
    private int SortByState(DailyQuestInfo q1, DailyQuestInfo q2)
    {
        // Comparing q2 to q1 sorts descending: the quest whose state has the higher numeric value
        // comes first, and equal states put the higher id first.
        var stateComparison = ((int)q2.QuestState).CompareTo((int)q1.QuestState);

        return stateComparison != 0 ? stateComparison : q2.QuestId.Id.CompareTo(q1.QuestId.Id);
    }

    private void OnDailyQuestTimerChange(TimerId timerId, TimerManager.TimerAction timerAction)
    {
        if (_questsList != null)
        {
            // Any finished timer causes a full refill, but only when the time left until the daily
            // reset computes to exactly zero seconds.
            if (new LocalTicks(Game.State.DailyQuests.ResetTime).Subtract(Game.TimeSource.Now)
                .TotalSeconds == 0 && timerAction == TimerManager.TimerAction.Finished)
            {
                _questsList = null;
                FillQuests();
            }
        }
    }
    
    private void InitBoostCard()
    {
        // DestroyImmediate removes the old card at once, so it is not laid out beside the new one
        // for the rest of the frame.
        if (_itemCardRefresh != null)
            DestroyImmediate(_itemCardRefresh.gameObject);
        
        _itemCardRefresh = Instantiate(_itemCardPrefab, _itemCardContainer, false);

        if (_itemCardRefresh != null)
        {
            var rt = _itemCardRefresh.GetComponent<RectTransform>();
            // Anchors at 0 and 1 with zero offsets stretch the card to fill its container.
            rt.anchorMax = Vector2.one;
            rt.anchorMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
        }
        
        // The boost item is looked up by the ItemKind's name, and its shop entry by the item's
        // CroppedId.
        var item = Game.State.Inventory.GetEx(GetBoostCard().ToString());
        var shopItem = Game.Data.GetShopItemById(item.CroppedId);
        
        _itemCardRefresh.Init(shopItem, true);
        _itemCardRefresh.AutoApply = true;
        
        _itemCardRefresh.gameObject.SetActive(true);
        _itemCardRefresh.MakeBindReadyAndRebindAll();
    }

    private ItemKind GetBoostCard()
    {
        // Kinds other than alliance and VIP fall back to the sea battle booster.
        if (_questsKind == DailyQuestKind.AllianceSeas)
            return ItemKind.BasicBoosterAlliance;

        if (_questsKind == DailyQuestKind.VipStatus)
            return ItemKind.BasicBoosterVip;
        
        return ItemKind.BasicBoosterSeaBattle;
    }
    
    public void OpenVipStatus()
    {
        var vipTab = Game.UI.GetTab(WindowId.VipStatusInfo);
        vipTab.Open();
    }
    
    public void OpenCreateAlliance()
    {
        var createTab = Game.UI.GetTab<Alliance_CreateTab>(WindowId.AllianceCreate);
        createTab.Open();
    }
}
