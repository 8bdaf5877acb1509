/*
 * Hosts the two barracks sub-tabs inside this tab's item container. On activation the tab index
 * comes from an int passed as data, or else from the remembered state. ShowTab fetches that
 * barracks tab, attaches it here, activates it and rebinds the bindable State. Closing resets the
 * state to troops, and both deactivation and a popup appearing save this tab to the UI history.
 */
using Binding;
using System;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;

public class BarracksUnionTab : AnItemsTab
{
    private TabType _currentState;

    [Bindable(ReturnType = typeof(TabType))]
    private Enum State => _currentState;

    public void Open(object activeTab = null)
    {
        OpenWindow(activeTab);
    }

    protected override void ActivateCore(object data)
    {
        int currentTab = (int)_currentState;
        if (data != null && data is int)
        {
            currentTab = (int)data;
        }

        ShowTab(currentTab);
    }

    public void ShowTab(int index)
    {
        // The state is stored before the null check, so State changes even when no tab exists for
        // the index.
        _currentState = (TabType)index;
        // Barracks tab ids are one above TabType values, so TroopsTab (0) asks for tab 1 and
        // TrainingTab (1) asks for tab 2.
        var tab =  UI.GetTab(WindowId.Barracks, index + 1);
        if (tab == null)
        {
            return;
        }

        tab.SetParentWindow(ParentWindow, ItemsContainer.transform);
        tab.Activate(false);
        RebindAll();
    }

    protected override void DeactivateCore()
    {
        UI.Manager.SaveCurrentTabToHistory(this);
    }

    protected override void OnClose()
    {
        _currentState = TabType.TroopsTab;
    }

    public override void PopupWillShown()
    {
        DeactivateCore();
    }

    private enum TabType
    {
        TroopsTab,
        TrainingTab,
    }
}
