/*
 * Lists the user's garrisoned marches and sums the troops in them. Activation subscribes once to
 * march changes. Each change rebuilds the list, zeroes the total, bumps a version and rebinds, and
 * the list view then calls SetupGarrisonItem for each item. New items ask the server for their
 * army and add the reply to the total, while reused items add the count they already hold.
 */
#region Usings
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using System.Collections.Generic;

#endregion

public class Staff_GarrisonTab : AnItemsTab
{
    [SerializeField]
    private Flibustiers.Client.Assets.System.Scripts.Components.GUI.StaffGarrisonItem StaffGarrisonPrefab;

    private List<MarchInfo> _garrisons;
    private ulong _totalTroopsInGarrisonsCount;
    /// <summary>
    /// Incremented on each rebuild so that replies to requests made before it can be told apart.
    /// </summary>
    private int _garrisonsRebuildVersion;

    private bool _isTabActivated;

    [Bindable]
    public Collection Garrisons
    {
        get
        {
            return new Collection(this._garrisons);
        }
    }

    [Bindable]
    public string TotalTroopsInGarrisonsCount => this._totalTroopsInGarrisonsCount.ToCommaString();

    [Bindable]
    public bool IsGarrisonsAvailable { get; set; }

    [Bindable]
    private bool IsBuilding => ParentWindow.WindowType == TutorialWindowKind.Staff;

    public override void Open()
    {
        CityCellId cellId = Game.State.City.GetCellId( BuildingType.Barracks );
        if ( cellId != null )
        {
            OpenWindow( cellId );
        }
    }

    protected override void ActivateCore(System.Object data)
    {
        // Guards against subscribing again while already active; DeactivateCore clears it.
        if (_isTabActivated)
        {
            return;
        }

    	_isTabActivated = true;
    	Game.State.MapManager.Context.UserMarches.SubscribeOnChanged( Lifetime, OnMarchStateChanged );
        OnMarchStateChanged( null );
    }

    public void SetupGarrisonItem( GameObject gObj, System.Object data, bool isNew )
    {
        Flibustiers.Client.Assets.System.Scripts.Components.GUI.StaffGarrisonItem itemWidget = gObj.GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.StaffGarrisonItem>();
        var garrison = (MarchInfo) data;

        itemWidget.Init(garrison);

        if (isNew)
        {
            // For example, two new garrisons of 100 and 50 troops bring the total to 150 once both
            // replies arrive. After a rebuild that reuses both items, they add 100 and 50 again
            // from UnitsQuantity.
            int requestVersion = this._garrisonsRebuildVersion;
            Game.Rpc.GetArmyStateInMarch( garrison.MarchId )
                .Then( x =>
                {
                    // The widget gets its count even when the reply is then left out of the total.
                    itemWidget.UnitsQuantity = x.ArmyState.Count;
                    // A reply from before the last rebuild still counts when its march kept its
                    // item, since the reused item added its count while still 0.
                    if ( requestVersion != this._garrisonsRebuildVersion && !this._garrisons.Contains( garrison ) )
                    {
                        return;
                    }
                    this._totalTroopsInGarrisonsCount += x.ArmyState.Count;

                    this.RaisePropertyChanged( "TotalTroopsInGarrisonsCount" );
                } );
        }
        else
        {
            this._totalTroopsInGarrisonsCount += itemWidget.UnitsQuantity;

            this.RaisePropertyChanged( "TotalTroopsInGarrisonsCount" );
        }
    }

    void OnMarchStateChanged( MarchInfo marchInfo )
    {
        this._garrisons = Game.State.MapManager.Context.UserMarches.GetList()
            .Where( info => (MarchState)info.MarchState == MarchState.Garrisoned || (MarchState)info.MarchState == MarchState.ReturnedHomeAndGarrisoned ).ToList();

        // The total is rebuilt from zero by the item setup calls that follow the rebind.
        this._totalTroopsInGarrisonsCount = 0;
        this._garrisonsRebuildVersion++;

        IsGarrisonsAvailable = _garrisons.Any();

        RebindAll();
    }

    /// <summary>
    /// Counts from the live march list, so it works even when the tab was never activated.
    /// </summary>
    public override uint GetCompletedNotificationsCount()
    {
        return (uint)Game.State.MapManager.Context.UserMarches.GetList()
            .Where( info => (MarchState)info.MarchState == MarchState.Garrisoned || (MarchState)info.MarchState == MarchState.ReturnedHomeAndGarrisoned ).Count();
    }

    protected override void DeactivateCore()
    {
        this._isTabActivated = false;
        base.DeactivateCore();
    }
}
