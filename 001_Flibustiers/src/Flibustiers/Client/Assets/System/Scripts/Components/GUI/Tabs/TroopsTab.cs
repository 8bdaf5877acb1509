/*
 * Shows the player's army grouped by combat-unit tier, with a total troop count and a food line
 * comparing upkeep against production. When the tab is activated it re-enables every troop button,
 * subscribes to army changes for as long as the tab lives, and rebinds. Every army change triggers
 * a full rebind. The Troops collection feeds tier numbers to SetupTroop, which builds one tier row
 * for each. Open only goes ahead when the city has a barracks, and it uses the highest-level one.
 * InitForTutorial can narrow the buttons so that a single troop stays clickable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Binding;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public class TroopsTab : AnItemsTab
  {
    public TroopsTab()
    {
    }

    /// <summary>
    /// Collects distinct tiers in the order the combat units list them, and skips units that report
    /// no tier. For example, units with tiers 1, 2, 1, 3 give [1, 2, 3].
    /// </summary>
    [Bindable]
    public Binding.Collection Troops
    {
      get
      {
        var tiers = new List<int>();
        foreach (var unitType in Game.Data.GetAllCombatUtits())
        {
          var number = 0;
          if (unitType.TryGetTier(out number))
          {
            if (!tiers.Contains(number))
            {
              tiers.Add(number);
            }
          }
        }

        return new Binding.Collection(tiers);
      }
    }

    [Bindable]
    private string TotalArmyCount => Game.State.UserArmy.GetTotalAmount().ToCommaString();

    /// <summary>
    /// Production is raised by the two percent boosts and upkeep is lowered by the reduction
    /// percent. The result reads "upkeep / production", and upkeep is wrapped in a color tag when
    /// it is greater than or equal to production, for example 1200 against 1000.
    /// </summary>
    [Bindable]
    private string FoodStatistic
    {
      get
      {
        var foodCount = Game.State.BoostsBag.GetCurrentValue(BoostKind.FoodProductionByBuildingsPerHourValue);
        foodCount = Game.State.BoostsBag.IncreaseByPercent(foodCount, BoostKind.FoodConsumptionCity, BoostKind.FoodConsumptionResearch);
        var foodConsumption = Game.State.BoostsBag.GetCurrentValue(BoostKind.ArmyUpkeepValue);
        foodConsumption =
          Game.State.BoostsBag.DecreaseByPercent(foodConsumption, BoostKind.ArmyUpkeepReductionPercent);
        var consumptionText = foodConsumption >= foodCount
                              ? $"<color=#AC3439>{foodConsumption.ToCommaString()}</color>"
                              : foodConsumption.ToCommaString();
        return $"{consumptionText} / {foodCount.ToCommaString()}";
      }
    }

    /// <summary>
    /// The binding passes the kind as an int, so it is cast back to CombatUnitKind before
    /// localizing.
    /// </summary>
    [Bindable]
    private string ClassName(int kind)
    {
      return ((CombatUnitKind)kind).GetLocalizedName();
    }

    public override void Open()
    {
      var cell = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Barracks);      
      // With no barracks in the city there is no cell to open against, so the tab stays closed.
      if (cell == null)
      {
        return;
      }
      OpenWindow(cell);
    }

    public virtual void ShowProgress()
    {
      // Only the first entry of the training queue is shown; later entries are ignored.
      var progress = Game.State.UserArmy.Training.FirstOrDefault();

      if (progress != null)
      {
        var tabTroop = Game.UI.GetTab<CombatUnitInfo>(WindowId.CombatUnitInfo);
        tabTroop.OpenForTrain(progress.CombatUnitType);
      }
    }

    protected override void ActivateCore(object data)
    {
      // Unlocking runs first, so buttons disabled by an earlier InitForTutorial call are usable
      // again before the rebind.
      UnlockAll();
      // The subscription is tied to the tab's Lifetime, so it should end with that lifetime rather
      // than needing manual removal.
      Game.State.UserArmy.ListenArmyChange(Lifetime, RebindOnArmyChanged);
      MakeBindReadyAndRebindAll();
    }

    public void SetupTroop(UnityEngine.GameObject gObj, object data, bool isNew)
    {
      // Data comes from the Troops collection, so it is always a boxed tier int.
      var tier = (int)data;
      gObj.GetComponent<TroopTierItem>().Init(tier);
    }

    protected virtual void RebindOnArmyChanged(CityArmyChangedNotification n)
    {
      RebindAll();
    }

    /// <summary>
    /// Leaves only the troop button whose tutorial value equals the given string interactable and
    /// disables all the others. Only active children are searched.
    /// </summary>
    public void InitForTutorial(string exclude)
    {
      var roots = new List<ITutorialValueObject>();
      ItemsContainer.GetComponentsInChildren(roots);
      foreach (var root in roots)
      {
        var troopItem = root as TroopItem;

        var buttons = troopItem.GetComponentInChildren<Button>();
        buttons.interactable = ((string)root.GetTutorialValue()) == exclude;
      }
    }

    private void UnlockAll()
    {
      var roots = new List<TroopItem>();
      // Passing true includes inactive children, so troop items hidden by the layout are unlocked
      // too.
      ItemsContainer.GetComponentsInChildren(true, roots);
      foreach (var root in roots)
      {
        var button = root.GetComponentInChildren<Button>(true);
        if (button != null)
        {
          button.interactable = true;
        }
      }
    }

    protected override void DeactivateCore()
    {
      base.DeactivateCore();
    }
  }
}
