/*
 * Shows one of two hospital sub-tabs inside this tab's items container, resurrection or healing,
 * chosen by index. The choice persists across activations and resets to resurrection when the
 * window closes.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using System;
using I2.Loc;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using static Flibustiers.Client.Assets.System.Core.Game;

public class HospitalUnionTab : AnItemsTab
{
    private enum TabType
    {
        HospitalResurrectionTab,
        HospitalHealingTab,
    }

    private TabType _currentState;


    [Bindable(ReturnType = typeof(TabType))]
    private Enum State => _currentState;

    protected override void ActivateCore(object data)
    {
        ShowTab((int)_currentState);
    }

    public void ShowTab(int index)
    {
        _currentState = (TabType)index;
        // Resurrection maps to hospital tab 2 and healing to tab 1. If the UI has no such tab, the
        // state is still stored but nothing is activated or rebound.
        var tab = UI.GetTab(WindowId.Hospital, _currentState == TabType.HospitalResurrectionTab ?
                                                2 :
                                                1);

        if (tab == null)
        {
            return;
        }

        tab.SetParentWindow(ParentWindow, ItemsContainer.transform);
        tab.Activate();

        RebindAll();
    }

    protected override void DeactivateCore()
    {
        // Records this tab in the UI manager's history whenever it is deactivated.
        UI.Manager.SaveCurrentTabToHistory(this);
    }

    protected override void OnClose()
    {
        _currentState = TabType.HospitalResurrectionTab;
    }
}
