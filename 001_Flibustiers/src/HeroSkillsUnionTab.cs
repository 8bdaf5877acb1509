/*
 * Hosts the main and invader talent trees in one window and switches between them. ActivateCore
 * shows the tab passed as an int index, or else the last one shown. The choice is saved to history
 * on deactivation or when a popup is shown, and resets to the main tree when the window closes.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using Binding;

public class HeroSkillsUnionTab : AnItemsTab
{
    private enum TabType
    {
        /// <summary>
        /// Order matters: the enum values 0 and 1 double as tab indexes in ShowTab.
        /// </summary>
        HeroMainSkillsTreeTab,
        HeroInvaderSkillsTreeTab
    };

    [Bindable(ReturnType = typeof(TabType))]
    private Enum State
    {
        get { return _currentState; }
    }

    private TabType _currentState = TabType.HeroMainSkillsTreeTab;

    public void Open(object activeTab = null)
    {
        OpenWindow(activeTab);
    }

    protected override void ActivateCore(object data)
    {
        int indexOfTab = (int) _currentState;

        // Only an int selects a tab; data of any other type is ignored.
        if (data != null && data is int)
        {
            indexOfTab = (int) data;
        }

        ShowTab(indexOfTab);
    }

    public void ShowTab(int index)
    {
        _currentState = (TabType) index;
        // _currentState is already updated even if no tab is found for the index.
        ATab newTab = Flibustiers.Client.Assets.System.Core.Game.UI.GetTab(WindowId.HeroSkills, index);

        if (newTab == null)
        {
            return;
        }

        newTab.SetParentWindow(ParentWindow, ItemsContainer.transform, false);
        newTab.Activate(false);

        RebindAll();
    }

    protected override void DeactivateCore()
    {
        Flibustiers.Client.Assets.System.Core.Game.UI.Manager.SaveCurrentTabToHistory(this);
    }

    protected override void OnClose()
    {
        _currentState = TabType.HeroMainSkillsTreeTab;
    }
    public override void PopupWillShown()
    {
        DeactivateCore();
    }
}
