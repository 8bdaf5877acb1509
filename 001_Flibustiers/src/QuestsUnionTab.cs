/*
 * Hosts three daily-quest sub-tabs chosen by index, so each array position, TabType value and
 * index must line up. Open records a requested TabType. Activation then shows that sub-tab inside
 * this tab's items container and saves the tab to UI history, and closing resets the choice to the
 * personal tab. The _isActive flag is set on activation and cleared on deactivation, and it hides
 * this tab's own notification counts while the tab is open.
 */
using System;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;

public class QuestsUnionTab : AnItemsTab
{
    public enum TabType
    {
        DailyQuests_PersonalTab,
        DailyQuests_AllianceTab,
        DailyQuests_PremiumTab
    }

    [SerializeField] private DailyQuests_Tab[] _qustList;
    private TabType _currentState = TabType.DailyQuests_PersonalTab;
    
    private bool _isActive;
    
    [Bindable(ReturnType = typeof(TabType))]
    private Enum State
    {
        get { return _currentState; }
    }
    
    [Bindable]
    public bool ShowNotification(int index)
    {
        var tab = _qustList[index];
        return tab.GetNotificationsCount() != 0;
    }

    [Bindable]
    public string NotificationCount(int index)
    {
        // Reading the count text also raises a change for the visibility flag, keeping badge text
        // and badge visibility in step.
        RaisePropertyChanged(nameof(ShowNotification));
        var tab = _qustList[index];
        return tab.GetNotificationsCount().ToString();
    }

    [Bindable]
    public bool ShowCompletedNotification(int index)
    {
        var tab = _qustList[index];
        return tab.GetCompletedNotificationsCount() != 0;
    }
    
    [Bindable]
    public string CompletedNotificationCount(int index)
    {
        RaisePropertyChanged(nameof(ShowCompletedNotification));
        var tab = _qustList[index];
        return tab.GetCompletedNotificationsCount().ToString();
    }
    
    public override uint GetNotificationsCount()
    {
        var notifications = (uint) Flibustiers.Client.Assets.System.Core.Game.State.DailyQuests.TotalCountQuests;
        // Reports 0 while this tab is active, so its badge stays empty while the tab is shown.
        return (_isActive ? 0 : notifications);
    }

    public override uint GetCompletedNotificationsCount()
    {
        var notifications = (uint) Flibustiers.Client.Assets.System.Core.Game.State.DailyQuests.TotalCountCompletedQuests;
        return (_isActive ? 0 : notifications);
    }

    public override void Open(object activeTab = null)
    {
        // Any other argument, null included, keeps the current sub-tab.
        if (activeTab is TabType tabType)
            _currentState = tabType;

        OpenWindow(activeTab);
    }

    protected override void ActivateCore(object data)
    {
        _isActive = true;
        var test = (int)_currentState;
        ShowTab(test);
        UI.Manager.SaveCurrentTabToHistory(this);
    }

    public void ShowTab(int index)
    {
        // The state is updated before the null check, so a missing entry still changes State.
        _currentState = (TabType) index;
        var tab = _qustList[index];
        if(tab == null)
            return;
        tab.SetParentWindow(ParentWindow, ItemsContainer.transform);
        tab.Activate();
        
        RebindAll();
    }
    
    protected override void DeactivateCore()
    {
        _isActive = false;
        // Stores the premium tab's value, 2, for the Quests window, whichever sub-tab was shown.
        UI.Manager.AddDataToWindowStorage(WindowId.Quests, (int)TabType.DailyQuests_PremiumTab);
    }
    
    protected override void OnClose()
    {
        _currentState = TabType.DailyQuests_PersonalTab;
    }
    
    public override void PopupWillShown()
    {
        // A popup appearing is handled like deactivation: _isActive is cleared and the window data
        // is stored.
        DeactivateCore();
    }
}
