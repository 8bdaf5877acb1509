/*
 * Lists every item of every compensation in the CompensationsData passed to Show and lets the
 * player claim them all at once. Each item gets a widget whose click opens a hint. Claim sends one
 * ClaimCompensation RPC per compensation, with its id and personal flag, without waiting for
 * replies, then closes.
 */
using System.Collections.Generic;

using BelneVo.Flibustiers.Common;

using UnityEngine;
using UnityEngine.UI;

using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;

public class CompensationContent : PopupContent
{
  [SerializeField]
  private Transform _itemsContent;
  [SerializeField]
  private GenericItemWidget _itemPrefab;
  [SerializeField]
  private GenericItemHint _hintPrefab;
  private CompensationsData _data;

  protected override void Show(object data)
  {
    // Other data leaves the previously stored compensations in place.
    if (data is CompensationsData)
      this._data = data as CompensationsData;
    base.Show(data);
    this.ShowReward();
    // Forces the layout now so the newly added widgets are sized and placed this frame instead of
    // on the next layout pass.
    LayoutRebuilder.ForceRebuildLayoutImmediate(this._itemsContent.GetComponent<RectTransform>());
  }

  private void ShowReward()
  {
    this._itemsContent.ClearChilds();
    foreach (AddCompensationNotification compensation in this._data.CompensationList)
    {
      foreach (InventoryItem inventoryItem in compensation.CompensationLootBag.Items)
      {
        InventoryItem item = inventoryItem;
        GenericItemWidget itemIcon = Object.Instantiate<GenericItemWidget>(this._itemPrefab);
        itemIcon.transform.SetParent(this._itemsContent, false);
        itemIcon.Init(item);
        itemIcon.MakeBindReadyAndRebindAll();
        itemIcon.gameObject.SetActive(true);
        itemIcon.Click += () =>
        {
          // Each click creates a new hint anchored to that icon's transform.
          GenericItemHint genericItemHint = Object.Instantiate<GenericItemHint>(this._hintPrefab);
          genericItemHint.Show(item, itemIcon.transform);
        };
      }
    }
  }

  public void Claim()
  {
    foreach (AddCompensationNotification compensation in this._data.CompensationList)
      Game.Rpc.ClaimCompensation(new ClaimCompensationRequest()
      {
        CompensationId = compensation.CompensationId,
        IsPersonal = compensation.IsPersonal
      });
    CloseSelf();
  }
}
