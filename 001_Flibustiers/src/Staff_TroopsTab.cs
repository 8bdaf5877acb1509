/*
 * Shows the troops in the city, optionally filtered to one combat unit kind, and the
 * reinforcements stationed there. Activation takes the filter from its data, subscribes to army
 * and reinforcement changes for the tab's lifetime and fills both panels at once. Each change
 * refills its panel and rebinds.
 */
#region Usings

using System;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.Extensions;
using System.Collections.Generic;

#endregion

public class Staff_TroopsTab : AnItemsTab
{
    [SerializeField]
    private TroopItem TroopItemPrefab;

    [SerializeField]
    private TroopItem ReinforcementTroopItemPrefab;

    [SerializeField]
    private Transform TroopsPanelContent;

    [SerializeField]
    private Transform ReinforcementsPanelContent;

    /// <summary>
    /// UnknownType means no filter; it also turns on the detailed view with reinforcements.
    /// </summary>
    private CombatUnitKind _unitKindFilter;

    /// <summary>
    /// Read on each rebind from the army state, so it follows the filter without a stored value.
    /// </summary>
    [Bindable]
    private string TotalTroopsCountText => Game.State.UserArmy.GetAmountInCityByUnitKind(_unitKindFilter).ToCommaString();

    [Bindable]
    private string TotalReinforcementsCountText { get; set; }

    [Bindable]
    private bool IsTroopsAvailable { get; set; }

    [Bindable]
    private bool IsReinforcementsAvailable { get; set; }

    [Bindable]
    private bool IsBuilding => ShowDetailedInfo && ParentWindow.WindowType == TutorialWindowKind.Staff;

    private bool ShowDetailedInfo => this._unitKindFilter == CombatUnitKind.UnknownType;

    public override void Open()
    {
        // Opens at the highest level barracks; with no barracks nothing opens.
        CityCellId cellId = Game.State.City.GetCellIdOfMaxLevelBuilding( BuildingType.Barracks );
        if ( cellId == null )
        {
            return;
        }
        
        OpenWindow( cellId );
    }

    protected override void ActivateCore( System.Object data )
    {
        // Reset first so a filter from an earlier activation does not linger when data is null or
        // of another type.
        this._unitKindFilter = CombatUnitKind.UnknownType;

        if( data is CombatUnitKind )
        {
            this._unitKindFilter = (CombatUnitKind) data;
        }

        Game.State.UserArmy.ListenArmyChange( Lifetime, notification =>
        {
            this.ShowCityArmy();
        } );

        Game.State.ReinforcementManager.ListenStationedReinforcementsChange( Lifetime, this.ShowReinforcement ); 

        this.ShowCityArmy();
        this.ShowReinforcement();
    }

    void ShowCityArmy()
    {
        IsTroopsAvailable = Game.State.UserArmy.CityArmy.Any( unit => this._unitKindFilter == CombatUnitKind.UnknownType || unit.CombatUnitType.Kind == this._unitKindFilter );
        
        // The panel is cleared and refilled only when some unit passes the filter; otherwise just
        // the flag changes.
        if ( IsTroopsAvailable )
        {
            this.ClearContainer( TroopsPanelContent );
            this.FillItems( TroopsPanelContent, this.TroopItemPrefab,
                Game.State.UserArmy.CityArmy.Where( unit => this._unitKindFilter == CombatUnitKind.UnknownType || unit.CombatUnitType.Kind == this._unitKindFilter ),
                ( i, d ) => { i.Initialize( d, true ); } );
        }

        // Rebinds even with no troops so the count and availability flags update.
        RebindAll();
    }

    void ShowReinforcement()
    {
        // Reinforcements show only in the unfiltered view and when at least one entry is
        // stationed.
        IsReinforcementsAvailable = this.ShowDetailedInfo && Game.State.ReinforcementManager.StationedReinforcementsList.Count > 0;

        if( IsReinforcementsAvailable )
        {
            List<BelneVo.Flibustiers.Common.Api.Troop> stationedReinforcementTroops = new List<BelneVo.Flibustiers.Common.Api.Troop>();
            foreach (BelneVo.Flibustiers.Common.Api.ReinforcementEntry entry in Game.State.ReinforcementManager.StationedReinforcementsList)
            {
                foreach (BelneVo.Flibustiers.Common.Api.Troop troop in entry.Army.Troops)
                {
                    // Troops are merged by unit type name across all entries: entries holding 30
                    // and 20 of the same type give one row of 50.
                    int listIndex = stationedReinforcementTroops.FindIndex(item => troop.CombatUnitType.Name == item.CombatUnitType.Name);
                    if (listIndex >= 0)
                    {
                        // This adds into the row's own copy, so the stored entry keeps its amount.
                        stationedReinforcementTroops[listIndex].Amount += troop.Amount;
                    }
                    else
                    {
                        stationedReinforcementTroops.Add(new BelneVo.Flibustiers.Common.Api.Troop(troop.CombatUnitType, troop.Amount));
                    }

                }
            }

            // The total text is the sum of the merged amounts, so 50 in the example above.
            TotalReinforcementsCountText = stationedReinforcementTroops.Sum(troop => troop.Amount).ToString();

            ClearContainer(ReinforcementsPanelContent);
            FillItems(ReinforcementsPanelContent, ReinforcementTroopItemPrefab, stationedReinforcementTroops,
                (i, d) => { i.Initialize(d, true); });

        }

        RebindAll();
    }
}
