/*
 * Lists the user's marches that are on the way or returning home and sums their troops. Each
 * activation subscribes to march changes, resets the scroll and refreshes. A refresh rebuilds the
 * list, then asks the server for every march's army and adds each reply to a total, rather than
 * letting items add to it as they are set up.
 */
#region Usings

using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using System.Collections.Generic;

#endregion

public class Staff_MarchesTab : AnItemsTab
{
    [SerializeField]
    private Flibustiers.Client.Assets.System.Scripts.Components.GUI.MarchItem MarchPrefab;

    private List<MarchInfo> _marches;
    private ulong _totalTroopsCount;
    /// <summary>
    /// Each refresh increments this and its replies carry the value they saw, so only the latest
    /// refresh adds to the total.
    /// </summary>
    private int _refreshVersion;

    [Bindable]
	public Collection Marches
    {
        get
        {
            return new Collection(this._marches);
        }
    }

    [Bindable]
    private bool IsBuilding => ParentWindow.WindowType == TutorialWindowKind.Staff;

    [Bindable]
    public string TotalTroopsCount => this._totalTroopsCount.ToCommaString();

    [Bindable]
    public bool IsMarchesAvailable { get; set; }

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
        Game.State.MapManager.Context.UserMarches.SubscribeOnChanged( Lifetime, OnMarchStateChanged );
        ResetScrollPosition( true );
        OnMarchStateChanged( null );
    }

    /// <summary>
    /// Items only display their march; the total here does not depend on them.
    /// </summary>
    public void SetupMarchItem( GameObject gObj, System.Object data, bool isNew )
    {
        Flibustiers.Client.Assets.System.Scripts.Components.GUI.MarchItem itemWidget = gObj.GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.MarchItem>();
        var marchInfo = (MarchInfo) data;
        itemWidget.Init(marchInfo);
    }

    void OnMarchStateChanged( MarchInfo marchInfo )
    {
        this._marches = Game.State.MapManager.Context.UserMarches.GetList()
            .Where( info => (MarchState)info.MarchState == MarchState.OnTheWay || (MarchState)info.MarchState == MarchState.ReturnHome ).ToList();

        // Replies arrive asynchronously and each adds to this total. A reply from an earlier
        // refresh that lands after this reset is ignored.
        this._totalTroopsCount = 0;
        // Pre-increment so the closure holds the new value; with three marches there are three
        // requests, and each must still match it to count.
        int refreshVersion = ++this._refreshVersion;
        foreach (MarchInfo marchInf in _marches)
        {
            Game.Rpc.GetArmyStateInMarch( marchInf.MarchId ).Then(
                x =>
                {
                    
                    // A reply with no Result is skipped and adds nothing.
                    if( x.Result != null && refreshVersion == this._refreshVersion )
                    {
                        this._totalTroopsCount += x.ArmyState.Count;
                        this.RaisePropertyChanged( "TotalTroopsCount" );
                    }
                } );
        }

        IsMarchesAvailable = _marches.Any();

        RebindAll();
    }

    public override uint GetCompletedNotificationsCount()
    {
        // The same two states as the list, counted from the live march list.
        return (uint)Game.State.MapManager.Context.UserMarches.GetList()
            .Where( info => (MarchState)info.MarchState == MarchState.OnTheWay || (MarchState)info.MarchState == MarchState.ReturnHome ).Count();
    }
}
