/*
 * Builds the troop figures for one side of a battle report: how many troops that side lost, how
 * many survived, and one row per unit type for a bound list. Init must run first, because it pulls
 * the survived army and the loss deltas for this side (chosen by IsInitiator) out of the report.
 * Every other property is then computed from those two fields each time it is read. SetupLossTroop
 * is the per-row callback that pairs each loss row with that type's survivor count.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class ReportLossesInfo : AReportSideContent
  {
    /// <summary>
    /// Treats two deltas as equal when they have the same unit type, whatever their amounts, so a
    /// Union keeps only one row per type.
    /// </summary>
    private class TroopDeltaTypeComparer : global::System.Collections.Generic.IEqualityComparer<global::BelneVo.Flibustiers.Common.Api.TroopDelta>
    {
      public bool Equals(global::BelneVo.Flibustiers.Common.Api.TroopDelta x, global::BelneVo.Flibustiers.Common.Api.TroopDelta y)
      {
        return x.CombatUnitType == y.CombatUnitType;
      }
      public int GetHashCode(global::BelneVo.Flibustiers.Common.Api.TroopDelta delta)
      {
        return delta.CombatUnitType.GetHashCode();
      }
    }
    /// <summary>
    /// True only for a capital spy report where this side is neither the player nor a clanmate and
    /// this side won; the counts are then shown as "?".
    /// </summary>
    private bool IsHiddenCount
    {
      get
      {
        return _report.ReportKind == (int)global::BelneVo.Flibustiers.Common.Api.ReportKind.EspionageReportKind &&
               !_report.IsMeOrSameClan(IsInitiator) && _report.IsWinner(IsInitiator);
      }
    }
    private ArmyState _armySurvived;
    private ArmyDelta _armyLosses;
    public ReportLossesInfo()
    {
    }
    public override void Init(ReportWrapper report)
    {
      _report = report;
      if (_report != null)
      {
        _armySurvived = _report.GetArmySurvived(IsInitiator);
        _armyLosses = _report.GetArmyLosses(IsInitiator);
      }
      base.Init(_report);
    }
    [Bindable]
    public Binding.Collection Losses
    {
      get
      {
        // Unlike Troops, this lists only the loss rows.
        return _armyLosses == null ? Binding.Collection.Default : new Binding.Collection(_armyLosses.Troops);
      }
    }
    [Bindable]
    public bool HasLosses
    {
      get
      {
        return LossesCount != 0;
      }
    }
    [Bindable]
    public string LossesCountText
    {
      get
      {
        return LossesCount.ToString();
      }
    }
    [Bindable]
    public string ArmyCountText
    {
      get
      {
        return IsHiddenCount ? "?" : ArmyCount.ToString();
      }
    }
    [Bindable]
    public ulong ArmyCount
    {
      get
      {
        // Example: 30 survived plus 10 lost gives 40.
        return ArmySurvivedCount + (ulong)LossesCount;
      }
    }
    [Bindable]
    public long LossesCount
    {
      get
      {
        // Loss deltas are summed and the sign is dropped, so deltas of -5 and -3 give 8.
        return _armyLosses == null ? 0 : Math.Abs(_armyLosses.Troops.Sum(troop => troop.Delta));
      }
    }
    [Bindable]
    public float ArmyChangeProgress
    {
      get
      {
        // Fraction of the army lost, with an empty army shown as 0 to avoid dividing by zero; 10
        // lost of 40 gives 0.25.
        return ArmyCount == 0 ? 0 : LossesCount / (float)ArmyCount;
      }
    }
    [Bindable]
    public ulong ArmySurvivedCount
    {
      get
      {
        return _armySurvived == null ? 0 : _armySurvived.Count;
      }
    }
    [Bindable]
    public Binding.Collection Troops
    {
      get
      {
        if (_armyLosses == null)
        {
          if (_armySurvived == null)
          {
            return Binding.Collection.Default;
          }
          // With no losses, each surviving type still gets a row, with a delta of 0.
          return new Binding.Collection(_armySurvived.Troops.Select(troop => new global::BelneVo.Flibustiers.Common.Api.TroopDelta{ CombatUnitType = troop.CombatUnitType, Delta = 0 }));
        }
        if (_armySurvived == null)
        {
          return new Binding.Collection(_armyLosses.Troops);
        }
        // Union yields the loss rows first and then skips any survivor row of a type already seen,
        // so a real delta wins over the zero filler. Example: losses {A:-5} and survivors {A:10,
        // B:3} give {A:-5, B:0}.
        return new Binding.Collection(
          _armyLosses.Troops.Union(
            _armySurvived.Troops.Select(troop => new global::BelneVo.Flibustiers.Common.Api.TroopDelta { CombatUnitType = troop.CombatUnitType, Delta = 0 }),
            new TroopDeltaTypeComparer())
        );
      }
    }
    public void SetupLossTroop(GameObject obj, object data, bool isNew)
    {
      TroopDelta delta = (TroopDelta)data;
      // Survivors are matched to the row by unit type; a type that had losses but no survivors
      // gives null.
      Troop survivedTroop = _armySurvived == null ? null : _armySurvived.Troops.FirstOrDefault(t => t.CombatUnitType.Equals(delta.CombatUnitType));
      obj
        .GetComponent<LossTroopItem>()
        .Initialize(
          loss: delta,
          survived: survivedTroop == null || IsHiddenCount ? null : survivedTroop.Amount,
          isPlayerTroop: Game.State.IsPlayer(_report.GetUserId(IsInitiator)));
    }
  }
}
