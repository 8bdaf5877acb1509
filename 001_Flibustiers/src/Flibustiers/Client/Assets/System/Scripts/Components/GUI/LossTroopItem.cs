/*
 * Troop list entry that shows losses against a total. Initialize stores the loss delta and passes
 * its unit type and surviving count to the base item. The bindables derive the total as survivors
 * plus the absolute loss.
 */
using System;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class LossTroopItem : TroopItem
  {
    private TroopDelta _loss;
    [SerializeField]
    private Color _lossColor;
    [SerializeField]
    private Color _totalColor;

    [Bindable]
    public ulong TotalCount => !this._count.HasValue ? 0UL : (ulong) ((long) this._count.Value + this.LossCount);

    [Bindable]
    public long LossCount => Math.Abs(this._loss.Delta);

    [Bindable]
    public override string Count => string.Format("<color={0}>{1}/</color><color={2}>{3}</color>", new object[4]
    {
      this._lossColor.ToRGBHex(),
      this.LossCount,
      this._totalColor.ToRGBHex(),
      this._count.HasValue ? this.TotalCount.ToString() : "?"
    });

    [Bindable]
    public float CountProgress => !this._count.HasValue || (long) this.TotalCount == 0L ? 0.0f : (float) this.LossCount / this.TotalCount;

    public void Initialize(TroopDelta loss, ulong? survived, bool isPlayerTroop)
    {
      this._loss = loss;
      this.Initialize(this._loss.CombatUnitType, survived, isPlayerTroop);
    }
  }
}
