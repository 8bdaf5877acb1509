/*
 * City rename popup. Show stores the optional Data and listens for inventory changes for the
 * popup's lifetime. It builds the rename-card widget and seeds NameInput with the current city
 * name. Applying the card runs Rename. An unchanged name just closes. A length outside 4 to 15
 * shows an error. Otherwise the ChangeCityName RPC runs, and on success the local city name is
 * updated and the popup closes. Both closing paths call Data.OnCloseEvent after CloseSelf when one
 * was given. The random-name button fills the input from server-provided first and last names.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Binding;

public class CityChangeNameContent : PopupContent
{
  [SerializeField]
  private RectTransform _genericItemContainer;
  [SerializeField]
  private GenericItemWidget RenameCityItem;
  private InventoryItem _item;
  private Data _data;

  [Bindable]
  public string NameInput { get; set; }

  protected override void Show(object data)
  {
    this._data = data as Data;
    Game.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime, new Action<InventoryItems>(this.OnInventoryChanged_UpdateState));
    this.InitCard();
    this.NameInput = Game.StartUserInfo.CityName;
    this.MakeBindReadyAndRebindAll();
    base.Show(data);
  }

  private void InitCard()
  {
    this._item = Game.Inventory.GetEx(ItemKind.CardChangeCityName.ToString());
    foreach (Transform transform in this._genericItemContainer.transform)
      UnityEngine.Object.Destroy(transform.gameObject);
    GenericItemWidget cardInstance = UnityEngine.Object.Instantiate<GenericItemWidget>(this.RenameCityItem, this._genericItemContainer);
    RectTransform rectTransform = cardInstance.GetComponent<RectTransform>();
    // Anchors and zero offsets stretch the card to fill the container exactly.
    rectTransform.anchorMin = Vector2.zero;
    rectTransform.anchorMax = Vector2.one;
    rectTransform.offsetMin = Vector2.zero;
    rectTransform.offsetMax = Vector2.zero;
    cardInstance.gameObject.SetActive(true);
    GenericItemWidget cardWidget = cardInstance.GetComponent<GenericItemWidget>();
    cardWidget.Init(this._item, false, false);
    cardWidget.ApplyAction = itemId => this.Rename();
    // The buy button shows only when the player owns none of the rename cards.
    cardWidget.BuyVisible = this._item.Count == 0UL;
    cardWidget.MakeBindReadyAndRebindAll();
  }

  private void OnInventoryChanged_UpdateState(InventoryItems items)
  {
    // The card is rebuilt only when the change includes a ChangeUserNameCard or CardChangeCityName
    // item; other inventory changes are ignored.
    if (!items.Items.Any<InventoryItem>(item =>
    {
      if (item.Kind != ItemKind.ChangeUserNameCard)
        return item.Kind == ItemKind.CardChangeCityName;
      return true;
    }))
      return;
    this.InitCard();
  }

  public void ButtonClick_RandomName()
  {
    Game.Rpc.GetRandomNameData(new GetRandomNameDataRequest()
    {
      ApplyChangesTo = ApplyNameChangesTo.CityName
    }).Then(res =>
    {
      string randomName = string.Format("{0} {1}", res.FirstName.Content, res.LastName.Content);
      // Cut to the 15-character limit that Rename enforces; "Admiral Grimwater" (17) becomes
      // "Admiral Grimwat". Trim runs after cutting, so a cut landing just after the space drops
      // it.
      this.NameInput = randomName.Substring(0, Mathf.Min(randomName.Length, 15)).Trim();
      // NameInput is a plain auto-property, so the binding is notified explicitly.
      this.RaisePropertyChanged("NameInput");
    });
  }

  private void Rename()
  {
    // Trim(' ') strips only spaces; the comparison below trims all whitespace on both sides.
    this.NameInput = this.NameInput.Trim(' ');
    if (this.NameInput.Trim() == Game.StartUserInfo.CityName.Trim())
    {
      this.CloseSelf();
      UnityAction onCloseEvent = this._data?.OnCloseEvent;
      if (onCloseEvent == null)
        return;
      onCloseEvent();
    }
    else if (this.NameInput.Length < 4 || this.NameInput.Length > 15)
    {
      Game.UI.Manager.ShowError(ScriptLocalization.Error_length_name);
    }
    else
    {
      // Captured so the callback stores the name actually sent, even if the input changes before
      // the reply.
      string sentName = this.NameInput;
      Game.Rpc.ChangeCityName(new ChangeNameRequest()
      {
        Name = sentName
      }).Then(ans =>
      {
        if (ans.Result)
        {
          Game.StartUserInfo.CityName = sentName;
          this.CloseSelf();
          UnityAction onCloseEvent = this._data?.OnCloseEvent;
          if (onCloseEvent == null)
            return;
          onCloseEvent();
        }
        else
          Game.UI.Manager.ShowError(ans.ErrorMessageId);
      });
    }
  }

  public class Data
  {
    public UnityAction OnCloseEvent;
  }
}
