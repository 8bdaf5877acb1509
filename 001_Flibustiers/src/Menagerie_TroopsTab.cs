/*
 * Menagerie tab that lists the beast tiers and shows army and food totals. The Troops collection
 * holds the distinct tiers of the menagerie combat units. The UI calls SetupTroop for each element
 * to initialize a BeastTierItem. The tab rebinds whenever the user army changes, for as long as
 * its Lifetime lasts.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;

public class Menagerie_TroopsTab : AnItemsTab
{
    [Bindable]
    public Collection Troops
    {
        get
        {
            // Keeps each tier once, in the order it is first met: unit tiers 1, 1, 2, 3, 2 give
            // [1, 2, 3]. Units without a tier are skipped.
            var kinds = new System.Collections.Generic.List<int>();
            
            foreach (CombatUnitType type in Game.Data.GetMenagerieCombatUtits())
            {
                if (type.TryGetTier(out int tier))
                {
                    if (!kinds.Contains(tier))
                    {
                        kinds.Add(tier);
                    }
                }
            }

            // The collection holds plain ints, which SetupTroop later unboxes.
            return new Binding.Collection(kinds);
        }
    }

    [Bindable]
    private string TotalArmyCount
    {
        get
        {
            return Game.State.UserArmy.GetTotalAmount().ToCommaString();
        }
    }
    
    [Bindable]
    private string FoodStatistic
    {
        get
        {
            // The maximum is the base beast food production raised by the beast and city max-food
            // percent boosts. Consumption is the base beast consumption lowered by the
            // food-consumption percent boost.
            ulong boost1  = Game.State.BoostsBag.GetCurrentValue(BoostKind.BeastFoodProduction);
            ulong maxFood = Game.State.BoostsBag.IncreaseByPercent(boost1, BoostKind.PercentBeastMaxFood, BoostKind.PercentCityBoostMaxFood);
            ulong food = Game.State.BoostsBag.DecreaseByPercent(Game.State.BoostsBag.GetCurrentValue(BoostKind.BeastFoodConsumption), BoostKind.PercentFoodConsumption);

            // Consumption is wrapped in a rich-text color tag once it reaches or exceeds the
            // maximum. With consumption 1,200 and maximum 1,000, the result is the colored "1,200"
            // followed by " / 1,000".
            string foodConsumption = food >= maxFood
                            ? string.Format("<color=#AC3439>{0}</color>", food.ToCommaString())
                            : food.ToCommaString();

            return string.Format("{0} / {1}", foodConsumption, maxFood.ToCommaString());
        }
    }

    [Bindable]
    private string ClassName(int kind)
    {
        // Casts the tier integer to CombatUnitKind to get its localized name.
        return ((CombatUnitKind) kind).GetLocalizedName();
    }

    /// <summary>
    /// Does nothing when the city has no Menagerie cell; otherwise opens on the highest-level one.
    /// </summary>
    public override void Open()
    {
        CityCellId cellId = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Menagerie);
        if (cellId == null)
            return;
        
        OpenWindow(cellId);
    }

    protected override void ActivateCore(object data)
    {
        Game.State.UserArmy.ListenArmyChange(Lifetime, RebindOnArmyChanged);

        MakeBindReadyAndRebindAll();
    }
    
    public void SetupTroop(GameObject gObj, object data, bool isNew)
    {
        // The data is a boxed int from the Troops collection; any other type makes the cast throw.
        int kind = (int)data;
        gObj.GetComponent<BeastTierItem>().Init(kind);
    }
    
    private void RebindOnArmyChanged(CityArmyChangedNotification n)
    {
        RebindAll();
    }
}
