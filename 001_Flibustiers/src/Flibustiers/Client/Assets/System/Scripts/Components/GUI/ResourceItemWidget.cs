/*
 * Binds one resource entry in the resource bar: its type, its formatted amount and whether its
 * inventory delta is not negative. It also opens the matching shop when tapped. Init reads the
 * inventory item, sets the amount and the layout width, then rebinds. SetupAmount refreshes only
 * the amount when the count changes.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class ResourceItemWidget : GenericItemWidget
	{
    [SerializeField]
    private LayoutElement _layoutElement;
    private ResourceType _resourceType;
		public ResourceItemWidget()
		{
		}
    [Bindable(ReturnType = typeof(ResourceType))]
    public Enum ResType
    {
      get
      {
        return _resourceType;
      }
    }
    [Bindable]
    public bool PositiveDelta
    {
      get
      {
        // Read from the inventory on every call rather than cached.
        return Game.State.Inventory.GetEx(_resourceType.ToItemId()).Delta >= 0;
      }
    }
    public ResourceType Item
    {
      get
      {
        return _resourceType;
      }
    }
    public void Init(ResourceType resourceType)
    {
      var item = Game.State.Inventory.GetEx(resourceType.ToItemId());
      Init(item);
      // Must be set before SetupAmount, which raises PositiveDelta, and PositiveDelta reads this
      // type.
      _resourceType = resourceType;
      SetupAmount(item.Count);
      // Gold gets a slightly larger share of the row width than the other resources.
      _layoutElement.flexibleWidth = _resourceType == ResourceType.Gold ? 1.2f : 1f;
      MakeBindReadyAndRebindAll();
    }
    public void SetupAmount(ulong amount)
    {
      _haveCount = amount.ToResourceString();
      // The text field is written directly, so these notifications are what make bound views
      // update.
      RaisePropertyChanged("HaveCount");
      RaisePropertyChanged("PositiveDelta");
    }
    public void OpenBuy()
    {
      if (_resourceType == ResourceType.Gold)
      {
        // Gold opens the bank offers window at tab index 1 instead of the purchase shop.
        Game.UI.GetTab(WindowId.BankOffers, 1).Open();
        return;
      }
      Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(_resourceType);
    }
	}
}
