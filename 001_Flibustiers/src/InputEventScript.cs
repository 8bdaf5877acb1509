/*
 * Turns player actions into server RPC calls: dismissing, training units and beasts, building,
 * upgrading, researching, healing and resurrecting. Most public entry points first run a local
 * check through Game.RequirementsManager, then hand the result to DoRequest. DoRequest either runs
 * the send lambda or sends the player to the gold popup or the purchase tab. The Send helpers
 * choose the resources or gold RPC by ActionKind and chain a ParseServerAnswer variant, which
 * shows the server's error. After DoRequest, the entry points log an analytics start event when
 * the check passed, and register a triggered bank offer when a resources-paid check failed. The
 * class keeps no state of its own and reads everything from the static Game object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;
using Game = Flibustiers.Client.Assets.System.Core.Game;

public static class InputEventScript
{
  public static void CancelTimerRequest(TimerId timerId)
  {
  }

  /// <summary>
  /// No local requirement check is made. A true Result does nothing on the client; a false one
  /// shows the server's error message id without a payload.
  /// </summary>
  public static void DismissRequest(CombatUnitType unitType, ulong amount) => Game.Rpc.DismissUnits(new TrainRequest()
  {
    Amount = amount,
    UnitType = unitType
  })
  .Then(serverAnswer =>
  {
    if (serverAnswer.Result)
      return;
    Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId);
  });

  /// <summary>
  /// For ForGold only the gold requirements decide; any other kind uses the full requirement check.
  /// successAction is called without a null check, so callers must pass one, but failureAction may
  /// be null. payload reaches only the not-enough-gold popup.
  /// </summary>
  private static void DoRequest(
    ActionKind actionKind,
    BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult validationResult,
    Action successAction,
    Action failureAction,
    object payload)
  {
    if (actionKind == ActionKind.ForGold)
    {
      if (validationResult.AreGoldRequirementsSatisfied)
      {
        successAction();
      }
      else
      {
        Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup, payload);
        if (failureAction == null)
          return;
        failureAction();
      }
    }
    else if (validationResult.AreRequirementsSatisfied)
    {
      successAction();
    }
    else
    {
      // Keeps only the price items the inventory holds fewer of than required. For example, a
      // price of 500 of an item with 300 in stock is kept, while 100 needed with 200 held is
      // dropped. If nothing is lacking, because the failure came from a non-resource requirement,
      // no tab opens but failureAction still runs.
      List<InventoryItem> list = validationResult.ResourcePrice.Items.Where<InventoryItem>((lacking => Game.State.Inventory.Get(lacking.Itemid) < lacking.Count)).ToList<InventoryItem>();
      if (list.Count > 0)
        Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(list);
      if (failureAction == null)
        return;
      failureAction();
    }
  }

  public static void TrainRequest(
    CombatUnitType unitType,
    ulong amount,
    ActionKind actionKind,
    Action callback)
  {
    BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateCombatUnitRequirement(unitType, amount, Game.TimeSource.Now);
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("TrainUnits", string.Format("{0}:{1}", unitType, amount));
    // callback goes to the send task's Then as its last argument and also serves as DoRequest's
    // failure action, so the caller hears back on the local-failure path too.
    DoRequest(actionKind, v, () => InputEventScript.SendTrainInfoToServer(unitType, amount, actionKind).Then(null, null, null, callback), callback, payload);
    // The analytics event is logged right after the local check, not after the server answers, so
    // a request the server rejects is still counted as started.
    if (actionKind == ActionKind.ForResources && v.AreRequirementsSatisfied || actionKind == ActionKind.ForGold && v.AreGoldRequirementsSatisfied)
      AnalyticsContext.LogTrainStartedEvent(unitType, amount, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Barracks), actionKind == ActionKind.ForGold);
    // A bank offer is registered only when paying with resources and the local check failed; gold
    // failures and successes return here.
    if (actionKind != ActionKind.ForResources || v.AreRequirementsSatisfied)
      return;
    Game.State.BankOffersManager.RegisterTriggeredOffer(unitType, amount);
  }

  /// <summary>
  /// Works like TrainRequest but validates beast requirements, logs the Menagerie level and tags
  /// the payload "TrainBeasts".
  /// </summary>
  public static void BeastTrainRequest(
    CombatUnitType unitType,
    ulong amount,
    ActionKind actionKind,
    System.Action callback)
  {
    BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateBeastsUnitRequirement(unitType, amount, Game.TimeSource.Now);
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("TrainBeasts", string.Format("{0}:{1}", unitType, amount));
    DoRequest(actionKind, v, () => InputEventScript.SendBeastTrainInfoToServer(unitType, amount, actionKind).Then(null, null, null, callback), callback, payload);
    if (actionKind == ActionKind.ForResources && v.AreRequirementsSatisfied || actionKind == ActionKind.ForGold && v.AreGoldRequirementsSatisfied)
      AnalyticsContext.LogBeastTrainStartedEvent(unitType, amount, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Menagerie), actionKind == ActionKind.ForGold);
    if (actionKind != ActionKind.ForResources || v.AreRequirementsSatisfied)
      return;
    Game.State.BankOffersManager.RegisterTriggeredOffer(unitType, amount);
  }

  public static void Build(BuildingType type, ActionKind actionKind, Action callback)
  {
    // Only resource builds are diverted to the task queue while the construction queue is busy;
    // gold builds skip this and are validated normally.
    if (actionKind == ActionKind.ForResources && InputEventScript.HaveBuildProcess())
    {
      Game.UI.GetTab(WindowId.TaskQueue, 0).Open(new CityCellId()
      {
        Id = Game.CityRoot.LastActivePlaceID
      });
      if (callback == null)
        return;
      callback();
    }
    else
    {
      // A new building is validated at level 1.
      BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateBuildingRequirements(type, 1, Game.TimeSource.Now);
      KeyValuePair<string, string> payload = new KeyValuePair<string, string>("Build", type.ToString());
      DoRequest(actionKind, v, () =>
      {
        // Outside a tutorial every window is closed before the build request is sent; during a
        // tutorial the UI is left open.
        if (!Game.TutorialManager.TutorialInProgress)
          Game.UI.Manager.CloseAll();
        InputEventScript.SendBuildInfoToServer(Game.CityRoot.LastActivePlaceID, type, actionKind).Then(null, null, null, callback);
      }, callback, payload);
      if (actionKind == ActionKind.ForResources && v.AreRequirementsSatisfied || actionKind == ActionKind.ForGold && v.AreGoldRequirementsSatisfied)
        AnalyticsContext.LogBuildStartedEvent(type, 1, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Citadel), Game.CityRoot.LastActivePlaceID, actionKind == ActionKind.ForGold);
      if (actionKind != ActionKind.ForResources || v.AreRequirementsSatisfied)
        return;
      Game.State.BankOffersManager.RegisterTriggeredOffer(new BuildRequest()
      {
        BuildingType = type,
        Cell = new CityCellId()
        {
          Id = Game.CityRoot.LastActivePlaceID
        }
      });
    }
  }

  /// <summary>
  /// No payload is passed and the failure action is empty, so a failed check only shows the gold
  /// popup or the purchase tab. The RPC's answer is not inspected here.
  /// </summary>
  public static void HealTroops(MultipleTroopsRequest request, ActionKind kind) => DoRequest(kind, Game.RequirementsManager.ValidateCombatUnitRequirementForHeal(request.Troops, Game.TimeSource.Now), () =>
{
  if (kind == ActionKind.ForGold)
    Game.Rpc.HealUnitsForGold(request);
  else
    Game.Rpc.HealUnits(request);
}, () => { }, null);

  public static void ResurectTroops(MultipleTroopsRequest request)
  {
    BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateCombatUnitRequirementForResurrect(request.Troops, Game.TimeSource.Now);
    // The beast cap is checked before DoRequest and reported as a plain error, so it never opens
    // the gold popup.
    if (v.FailedRequirements.Any<BelneVo.Flibustiers.Common.RequirementsSystem.IRequirement>(requirement => requirement is BelneVo.Flibustiers.Common.RequirementsSystem.BeastsMaximumAliveRequirement))
    {
      Game.UI.Manager.ShowError(ScriptLocalization.BeastsMaximumAliveReached);
    }
    else
    {
      string troopsStr = string.Empty;
      // Appends "Type:Amount;" for each troop. Two entries with amounts 5 and 2 give "A:5;B:2;",
      // where A and B are the unit type names.
      request.Troops.ForEach(t => troopsStr = troopsStr + t.CombatUnitType.ToString() + ":" + t.Amount.ToString() + ";");
      KeyValuePair<string, string> payload = new KeyValuePair<string, string>("ResurectTroops", troopsStr);
      // Resurrection is always validated as a gold purchase, whatever the request holds.
      DoRequest(ActionKind.ForGold, v, () => Game.Rpc.ResurrectDeadUnits(request).Then(serverAnswer =>
      {
        if (serverAnswer.Result)
          return;
        Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId);
      }), () => { }, payload);
    }
  }

  public static void UpgradeBuilding(CityCellId cellId, ActionKind actionKind, Action callback)
  {
    if (actionKind == ActionKind.ForResources && InputEventScript.HaveBuildProcess())
    {
      Game.UI.GetTab(WindowId.TaskQueue, 0).Open(cellId);
      if (callback == null)
        return;
      callback();
    }
    else
    {
      CityCell cell = Game.State.City.GetCell(cellId);
      // The check targets the next level, Level + 1; the same value is logged to analytics below.
      BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateBuildingRequirements(cell.Building.BuildingType, cell.Building.Level + 1, Game.TimeSource.Now);
      KeyValuePair<string, string> payload = new KeyValuePair<string, string>("BuildingUpgrade", cell.Building.ToString());
      DoRequest(actionKind, v, () => InputEventScript.SendUpgradeInfoToServer(cellId, actionKind).Then(null, null, null, callback), callback, payload);
      if (actionKind == ActionKind.ForResources && v.AreRequirementsSatisfied || actionKind == ActionKind.ForGold && v.AreGoldRequirementsSatisfied)
        AnalyticsContext.LogBuildStartedEvent(cell.Building.BuildingType, cell.Building.Level + 1, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Citadel), cellId.Id, actionKind == ActionKind.ForGold);
      if (actionKind != ActionKind.ForResources || v.AreRequirementsSatisfied)
        return;
      Game.State.BankOffersManager.RegisterTriggeredOffer(cellId);
    }
  }

  /// <summary>
  /// True whenever the city's construction queue is not empty.
  /// </summary>
  public static bool HaveBuildProcess() => !Game.State.City.CheckQueueIsEmpty();

  public static void StartResearch(string researchId, ActionKind actionKind, Action callback)
  {
    // Both a running research timer and a non-empty lab queue are needed before a resource
    // research is diverted to the queue tab (index 1).
    if (actionKind == ActionKind.ForResources && InputEventScript.HaveResearchProcess() && !Game.State.ResearchLab.CheckQueueIsEmpty())
    {
      Game.UI.Manager.GetTab(WindowId.TaskQueue, 1).Open();
      if (callback == null)
        return;
      callback();
    }
    else
    {
      ResearchInfo research = Game.State.ResearchLab.GetResearch(researchId);
      // Validates the research at its current level plus one.
      BelneVo.Flibustiers.Common.RequirementsSystem.ValidationResult v = Game.RequirementsManager.ValidateResearchRequirement(researchId, research.Research.Level + 1, Game.TimeSource.Now);
      KeyValuePair<string, string> payload = new KeyValuePair<string, string>("Research", researchId);
      DoRequest(actionKind, v, () => InputEventScript.SendResearchRequest(researchId, actionKind).Then(null, null, null, callback), callback, payload);
      if (actionKind == ActionKind.ForResources && v.AreRequirementsSatisfied || actionKind == ActionKind.ForGold && v.AreGoldRequirementsSatisfied)
        AnalyticsContext.LogResearchStartedEvent(researchId, research.Research.Level + 1, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Academy), actionKind == ActionKind.ForGold);
      if (actionKind != ActionKind.ForResources || v.AreRequirementsSatisfied)
        return;
      Game.State.BankOffersManager.RegisterTriggeredOffer(new ResearchId(researchId));
    }
  }

  /// <summary>
  /// For resource research, errors are shown without a payload; the gold path attaches a "Research"
  /// payload to the error.
  /// </summary>
  private static IUnityTask<BoolAck> SendResearchRequest(string researchId, ActionKind actionKind)
  {
    if (actionKind == ActionKind.ForResources)
      return Game.Rpc.StartResearch(new ResearchId(researchId)).Then(new Action<BoolAck>(InputEventScript.ParseServerAnswer));
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("Research", researchId);
    return Game.Rpc.ResearchForGold(new ResearchId(researchId)).Then(resp => InputEventScript.ParseServerAnswer(resp, payload));
  }

  /// <summary>
  /// Uses the close-UI variant of answer parsing, so a successful build closes all windows and
  /// fires the tutorial's closed callback.
  /// </summary>
  private static IUnityTask<BoolAck> SendBuildInfoToServer(
    int cellId,
    BuildingType buildingType,
    ActionKind actionKind)
  {
    BuildRequest request = new BuildRequest()
    {
      BuildingType = buildingType,
      Cell = new CityCellId()
      {
        Id = cellId
      }
    };
    if (actionKind == ActionKind.ForResources)
      return Game.Rpc.Build(request).Then(new Action<BoolAck>(InputEventScript.ParseServerAnswerAndCloseUI));
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("Build", buildingType.ToString());
    return Game.Rpc.BuildForGold(request).Then(resp => InputEventScript.ParseServerAnswerAndCloseUI(resp, payload));
  }

  /// <summary>
  /// Scans every active timer for one of research kind.
  /// </summary>
  public static bool HaveResearchProcess() => (Game.Timers.GetAllTimers()).Any<TimerInfo>(t => t.TimerKind == TimerKind.ResearchTimer);

  private static IUnityTask<BoolAck> SendUpgradeInfoToServer(
    CityCellId cityCellId,
    ActionKind actionKind)
  {
    // The gold path reads the cell again to build its payload from the current building.
    if (actionKind == ActionKind.ForResources)
      return Game.Rpc.Upgrade(cityCellId).Then(new Action<BoolAck>(InputEventScript.ParseServerAnswer));
    CityCell cell = Game.State.City.GetCell(cityCellId);
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("BuildingUpgrade", cell.Building.ToString());
    return Game.Rpc.UpgradeForGold(cityCellId).Then(resp => InputEventScript.ParseServerAnswer(resp, payload));
  }

  private static IUnityTask<BoolAck> SendDestroyInfoToServer(CityCellId cityCellId)
  {
    // Steps back one UI level before the destroy request is sent.
    Game.UI.Manager.Back(true);
    return Game.Rpc.DestroyBuildingImmediately(cityCellId).Then(resp => InputEventScript.ParseServerAnswer(resp));
  }

  private static IUnityTask<BoolAck> SendTrainInfoToServer(
    CombatUnitType unitType,
    ulong amount,
    ActionKind actionKind)
  {
    TrainRequest request = new TrainRequest()
    {
      Amount = amount,
      UnitType = unitType
    };
    // The second continuation navigates only after a successful resource training. It opens the
    // Troops tab 0 with argument 1 when a TroopsUnion window is in the history, otherwise the
    // Barracks tab 2. Gold training does not navigate.
    if (actionKind == ActionKind.ForResources)
      return Game.Rpc.TrainUnits(request).Then(new Action<BoolAck>(InputEventScript.ParseServerAnswer)).Then(response =>
      {
        if (!response.Result)
          return;
        if (Game.UI.Manager.HasWindowInHistory(TutorialWindowKind.TroopsUnion))
          Game.UI.GetTab(WindowId.Troops, 0).Open(1);
        else
          Game.UI.GetTab(WindowId.Barracks, 2).Open();
      });
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("TrainUnits", string.Format("{0}:{1}", unitType, amount));
    return Game.Rpc.TrainUnitsForGold(request).Then(resp => InputEventScript.ParseServerAnswer(resp, payload));
  }

  private static IUnityTask<BoolAck> SendBeastTrainInfoToServer(
    CombatUnitType unitType,
    ulong amount,
    ActionKind actionKind)
  {
    TrainRequest request = new TrainRequest()
    {
      Amount = amount,
      UnitType = unitType
    };
    // Same flow as SendTrainInfoToServer, but on success it opens the Troops tab 1, or the
    // Menagerie tab 2 when no TroopsUnion window is in the history.
    if (actionKind == ActionKind.ForResources)
      return Game.Rpc.TrainBeasts(request).Then(new Action<BoolAck>(InputEventScript.ParseServerAnswer)).Then(response =>
      {
        if (!response.Result)
          return;
        if (Game.UI.Manager.HasWindowInHistory(TutorialWindowKind.TroopsUnion))
          Game.UI.GetTab(WindowId.Troops, 1).Open(1);
        else
          Game.UI.GetTab(WindowId.Menagerie, 2).Open();
      });
    KeyValuePair<string, string> payload = new KeyValuePair<string, string>("TrainBeasts", string.Format("{0}:{1}", unitType, amount));
    return Game.Rpc.TrainBeastsForGold(request).Then(resp => InputEventScript.ParseServerAnswer(resp, payload));
  }

  /// <summary>
  /// Joins the ToString of each requirement, one per line under a fixed header. A null entry adds
  /// an empty line.
  /// </summary>
  private static void ShowFailedRequirement(List<BelneVo.Flibustiers.Common.RequirementsSystem.IRequirement> failedRequirements)
  {
    string str = "Local Requirements Not Pass";
    foreach (BelneVo.Flibustiers.Common.RequirementsSystem.IRequirement failedRequirement in failedRequirements)
      str = str + "\n" + failedRequirement?.ToString();
    Game.UI.Manager.ShowError(str);
  }

  private static void ParseServerAnswer(BoolAck responce) => InputEventScript.ParseServerAnswer(responce, null);

  /// <summary>
  /// Does nothing on success; on failure it shows the server's error id together with the optional
  /// payload.
  /// </summary>
  private static void ParseServerAnswer(BoolAck responce, object payload)
  {
    if (responce.Result)
      return;
    Game.UI.Manager.ShowError(responce.ErrorMessageId, payload);
  }

  private static void ParseServerAnswerAndCloseUI(BoolAck serverAnswer) => InputEventScript.ParseServerAnswerAndCloseUI(serverAnswer, null);

  /// <summary>
  /// On failure only the error is shown. On success all windows close and then the tutorial's
  /// closed callback runs, if one is set.
  /// </summary>
  private static void ParseServerAnswerAndCloseUI(BoolAck serverAnswer, object payload)
  {
    if (!serverAnswer.Result)
    {
      Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId, payload);
    }
    else
    {
      Game.UI.Manager.CloseAll();
      if (Game.TutorialManager.OnUIControllerClosedAction == null)
        return;
      Game.TutorialManager.OnUIControllerClosedAction();
    }
  }
}
