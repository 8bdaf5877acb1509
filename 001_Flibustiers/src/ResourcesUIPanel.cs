/*
 * Fills the resource bar with one widget for every resource type except None and refreshes it
 * whenever the inventory changes. Start builds the collection, subscribes to inventory changes for
 * the game's lifetime, and binds. SetupResource is the per-item callback: new widgets get a full
 * Init and existing ones only an amount update.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesUIPanel : Binding.APropertyBindableBehaviour
{
  private Lifetime _lifeTime;
  private Binding.Collection _resourceCollection;
	public ResourcesUIPanel()
	{
	}
  [Binding.Bindable]
  public Binding.Collection Resources
  {
    get
    {
      return _resourceCollection;
    }
  }
  private void Start()
  {
    _lifeTime = Game.Lifetime;
    _resourceCollection = new Binding.Collection(
      Enum.GetValues(typeof(ResourceType))
        .Cast<ResourceType>()
        .Where(type => type != ResourceType.UnknownResource));
    // The subscription is tied to the game lifetime, not to this component.
    Game.State.Inventory.OnListenInventoryChanged(_lifeTime, OnListenResourceChange);
    MakeBindReadyAndRebindAll();
  }
  public void SetupResource(GameObject gObj, object data, bool isNew)
  {
    // Returns without touching the widget when game state or inventory is missing.
    if (Game.State == null || Game.State.Inventory == null)
    {
      return;
    }
    ResourceType type = (ResourceType)data;
    ulong drawingResource = Game.State.Inventory.GetResource(type);
    if (isNew)
    {
      // A new widget needs the full Init, which reads the inventory itself and sets type, amount
      // and width.
      gObj
        .GetComponent<ResourceItemWidget>()
        .Init(type);
    }
    else
    {
      gObj
        .GetComponent<ResourceItemWidget>()
        .SetupAmount(drawingResource);
    }
  }
  private void OnListenResourceChange(InventoryItems changedItems)
  {
    // Any inventory change rebinds every entry, not only the items that changed.
    RebindAll();
  }
}
