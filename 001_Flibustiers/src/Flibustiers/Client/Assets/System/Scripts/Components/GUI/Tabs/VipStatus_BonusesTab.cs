/*
 * Lists every VIP level from 1 up to the maximum as an expandable item. Each activation resets the
 * scroll, clears the container and instantiates one item per level. Closing clears the container
 * again, so items are rebuilt on every open. A maximum level of 0 produces no items.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public class VipStatus_BonusesTab : AnItemsTab
  {
    [SerializeField] private VipStatus_BonusesTabLevelItem _itemPrefab;

    protected override void ActivateCore(object data)
    {
      ResetScrollPosition(true);

      FillVipLevels();
    }

    private void FillVipLevels()
    {
      ClearContainer(_itemsContainer);

      uint maxLevel = Game.Data.GetMaxVipLevel();
      for(int level = 1; level <= maxLevel; level++)
      {
        var vipLevel = Game.Data.GetVipDescriptorByLevel((uint)level);
        var bonusTabItem = Object.Instantiate(_itemPrefab);
        // Passing false makes each item take the container's local layout instead of keeping its
        // world position.
        bonusTabItem.transform.SetParent(_itemsContainer, false);
        // VipLevel is assigned before the item is activated, so its bindings are already populated
        // when it appears.
        bonusTabItem.VipLevel = vipLevel;
        bonusTabItem.gameObject.SetActive(true);
      }
    }

    protected override void OnClose()
    {
      ClearContainer(_itemsContainer);
    }
  }
}
