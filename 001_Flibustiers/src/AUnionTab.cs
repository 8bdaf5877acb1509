/*
 * Hosts several existing tabs inside one tab and shows one of them at a time. The first activation
 * asks the UI manager for a tab for each id in _requiredTabs. Each one is moved under
 * ItemsContainer and hidden. After that, ShowTab switches between them. _currentState holds the
 * shown index, which the bound State property reports and OnClose resets.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;

public class AUnionTab : AnItemsTab
{
    [SerializeField] private TabId[] _requiredTabs;

    private int _currentState;

    private List<ATab> _currentTabs= new List<ATab>();

    [Bindable(ReturnType = typeof(TabId))]
    private System.Enum State { get { return _requiredTabs[_currentState]; } }
    
    public void Open(object activeTab = null)
    {
        OpenWindow(activeTab);
    }

    protected override void ActivateCore(object data)
    {
        // The child tabs are built only while the list is empty, so later activations reuse the
        // same instances.
        if (_currentTabs.IsEmpty())
        {
            foreach (var t in _requiredTabs)
            {
                var tab = UI.Manager.GetTab(t);
                // If the manager returns no tab for an id, activation stops here and no tab is
                // shown.
                if (tab == null) return;
                _currentTabs.Add(tab);
                tab.SetParentWindow(ParentWindow, ItemsContainer.transform);
                tab.Activate(false);
                tab.gameObject.SetActive(false);
            }
        }
        var initialIndex = _currentState;
        // Data that is an int chooses the tab to show; any other data keeps the last shown index.
        if (data != null && data is int)
        {
            initialIndex = (int)data;
        }

        ShowTab(initialIndex);
    }

    public void ShowTab(int index)
    {
        _currentState = index;
        // Every child except the one at index is hidden; index must be within the list, or the
        // next line throws.
        _currentTabs.ForEach(t => t.gameObject.SetActive(_currentTabs.IndexOf(t) == index));
        _currentTabs[index].SetParentWindow(ParentWindow, ItemsContainer.transform);
        // Uses the default saveToHistory, so the shown child tab is also saved in the window's
        // history.
        _currentTabs[index].Activate();
        RebindAll();
    }

    protected override void DeactivateCore()
    {
        UI.Manager.SaveCurrentTabToHistory(this);
    }

    protected override void OnClose()
    {
        _currentState = 0;
    }

    public override void PopupWillShown()
    {
        DeactivateCore();
    }
}
