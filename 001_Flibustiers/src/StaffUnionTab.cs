/*
 * Hosts the Staff window's troops, marches and garrison tabs inside its own item container. It
 * remembers which one is shown, so reactivation returns to it and closing resets to the troops
 * tab.
 */
#region Usings

using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

#endregion

public class StaffUnionTab : AnItemsTab
{
    private enum TabType
    {
        StaffTroopsInfoTab,

        StaffMarchesTab,

        StaffGarrisonTab,
    }

    private TabType _currentState;

    [Bindable( ReturnType = typeof( TabType ) )]
    private Enum State => _currentState;

    protected override void ActivateCore( System.Object data )
    {
        ShowTab( (int) _currentState );
    }

    public void ShowTab( int index )
    {
        _currentState = (TabType) index;
        // Staff tab ids are one above the state index, so index 0 opens tab 1. An unknown tab
        // leaves the state changed but shows nothing new.
        ATab tabData = Game.UI.GetTab( WindowId.Staff, index + 1 );

        if ( tabData == null )
        {
            return;
        }

        tabData.SetParentWindow( ParentWindow, ItemsContainer.transform, false );
        tabData.Activate();
        RebindAll();
    }

    protected override void DeactivateCore()
    {
        Game.UI.Manager.SaveCurrentTabToHistory( this );
    }

    protected override void OnClose()
    {
        _currentState = TabType.StaffTroopsInfoTab;
    }
}
