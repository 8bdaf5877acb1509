/*
 * Shows one alliance shop's items in an InfiniteScroll, filtered by a category and optionally by
 * what the player holds. Opening the tab asks the shop to update its items, listens for points and
 * item changes tied to the tab's Lifetime, and builds the list. Clicking a loot container inserts
 * a null entry right after it in _data. The scroll renders that entry as a panel listing the
 * container's slots, and a second click removes it again. FillItemsList rebuilds _data on every
 * filter or shop change and restores the expanded panel if the selected item is still listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;

namespace BelneVo.Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class AllianceStoreTab : ATab, IContentFiller
    {
        [SerializeField]
        private InfiniteScroll _infiniteScroll;
        [SerializeField]
        private GenericItemWidget _itemPrefab;
        [SerializeField]
        private WidgetContentPanel _contentPanelPrefab;
        [SerializeField]
        private GoToggleGroup _toggleGroup;
        [SerializeField]
        private AllianceShopKind _shopKind;

        public static readonly List<string> MaterialChestIds = new List<string>
        {
            "Loot101175",
            "Loot101176",
            "Loot101177",
            "Loot101178",
        };

        public enum CategoryKind
        {
            Treasure = 1,
            Resources = 2,
            Boosts = 3,
            Bonuses = 4,
            Military = 5
        }

        /// <summary>
        /// The bound index is zero-based while CategoryKind starts at 1, so 0 maps to Treasure and
        /// 4 to Military. Only a real change refills the list, and it scrolls back to the start.
        /// </summary>
        [Binding.Bindable]
        public int Filter
        {
            get { return (int)_filter - 1 ; }
            set
            {
                var filter = (CategoryKind) (value + 1);
                if (_filter != filter)
                {
                    _filter = filter;
                    FillItemsList(true);
                }
            }
        }

        private CategoryKind _filter = CategoryKind.Treasure;

        [Binding.Bindable]
        private bool ShowOnlyExistsItems 
        { 
            get { return _showOnlyExistsItems; }
            // Refills on every set, even when the value is unchanged.
            set
            {
                _showOnlyExistsItems = value;
                FillItemsList();
            }
        }

        [Binding.Bindable]
        private string Points
        {
            get { return _shopKind.GetUserPoints().ToCommaString(); }
        }

        [Binding.Bindable(ReturnType = typeof(AllianceShopKind))]
        private Enum TabKind => _shopKind;

        /// <summary>
        /// Counts the null panel entry too, so an expanded panel alone keeps this false.
        /// </summary>
        [Binding.Bindable]
        private bool NoItems => _data.Count == 0;

        [Binding.Bindable]
        private string PointName
        {
            get { return  $"{_shopKind.PointName()}:"; }
        }

        /// <summary>
        /// Shop items in display order. At most one null entry appears, right after _selectedItem,
        /// standing for its expanded contents panel.
        /// </summary>
        private List<AllianceShopItem> _data = new List<AllianceShopItem>();
        private bool _showOnlyExistsItems;
        private bool _needScrollToMaterialsChest;

        public void Open()
        {
            OpenWindow();
        }

        /// <summary>
        /// Sets the backing field rather than the property, so nothing is refilled until
        /// ActivateCore builds the list with held-item filtering off.
        /// </summary>
        public void OpenOnMaterialsChest()
        {
            _needScrollToMaterialsChest = true;
            _showOnlyExistsItems = false;
            OpenWindow();
        }

        protected override void ActivateCore(object data)
        {
            Game.State.AllianceShop.UpdateShopItems();
            // Both subscriptions are tied to Lifetime, so their handlers belong to this activation
            // of the tab.
            Game.State.AllianceShop.ListenOnPointsChanged(Lifetime, _ =>
            {
                RaisePropertyChanged(nameof(Points));
            });
            Game.State.AllianceShop.ListenOnShopItemsChanged(Lifetime, OnShopItemsChanged);

            // Rebuilds the list with the filter and the selected chest's panel entry.
            FillItemsList();
            MakeBindReadyAndRebindAll();

            if (_needScrollToMaterialsChest)
            {
                _toggleGroup.SwitchToDelayed(0);
                // FindIndex returns -1 when the first materials chest is not in the current list;
                // the list position is then left as it is.
                var index = _data.FindIndex(item => item != null && item.ItemId == MaterialChestIds[0]);

                if (index >= 0)
                    _infiniteScroll.RefreshContent(index);
                // The flag is cleared so later activations open at the normal position.
                _needScrollToMaterialsChest = false;
            }
        }

        public override bool AvailableToShow(object data)
        {
            // Options is always shown. Every other shop kind needs the Newbie or AllianceWarrior
            // role among the user's roles.
            if (_shopKind == AllianceShopKind.Options) return true;

            var roles = Game.State.StartUserInfo.AllianceMemberRoles;
            return roles.Contains((int)AllianceMemberRole.Newbie) ||
                   roles.Contains((int)AllianceMemberRole.AllianceWarrior);
        }

        public void SwitchExistsFilterState()
        {
            ShowOnlyExistsItems = !ShowOnlyExistsItems;
        }

        private void OnShopItemsChanged()
        {
            FillItemsList();
        }

        private void FillItemsList(bool resetListPosition = false)
        {
            // The token always uses the Misc shop kind with the category number, such as Misc's
            // value followed by "_3" for Boosts. It must match one whole ';'-separated entry of
            // the item's Shop string, with empty entries ignored.
            var filter = $"{(int) AllianceShopKind.Misc}_{(int)_filter}";
            _data.Clear();
            _data = _shopKind
                .GetItems()
                .Where(item =>
                {
                    var shopData = Game.Data.GetShopItemById(item.ItemId);
                    // Items with no shop data are left out rather than failing. With the toggle on,
                    // only the items the player holds are listed.
                    return shopData != null && shopData.Shop
                               .Split(';')
                               .Where(i=>!string.IsNullOrEmpty(i))
                               .Contains(filter)
                           && (!_showOnlyExistsItems || Game.State.Inventory.Get(item.ItemId) != 0);
                })
                .ToList();

            // Re-adds the panel slot after the selection. If the selected item was filtered out,
            // no slot is added, and the next WidgetOnClick clears the selection when it cannot
            // find it.
            if (_selectedItem != null)
            {
                var index = _data.FindIndex(item => item.ItemId == _selectedItem.ItemId);
                if (index >= 0)
                    _data.Insert(index+1,null);
            }

            // Index 0 is passed after a category change. Other refreshes call RefreshContent
            // without an index.
            if (resetListPosition)
                _infiniteScroll.RefreshContent(0);
            else 
                _infiniteScroll.RefreshContent();
            RebindAll();
        }

        private void SetupInventoryItem(AllianceItemWidget widget, AllianceShopItem shopItem)
        {
            var itemId = new ItemId(shopItem.ItemId);
            widget.Init(shopItem, _shopKind, itemId.CanApplyFromShop());
            widget.BuyVisible = true;
            // Only loot containers get a click handler, so only they can expand a contents panel.
            if (itemId.Kind == ItemKind.LootContainer)
                widget.Click += () => WidgetOnClick(shopItem);
            widget.MakeBindReadyAndRebindAll();
        }

        private AllianceShopItem _selectedItem;
        private void WidgetOnClick(AllianceShopItem item)
        {
            // Chests in ItemStoreTab's materials list never expand.
            if (ItemStoreTab.MaterialChestIds.Any(id => id == item.ItemId)) return;

            // Example: from [A,B,C], clicking B gives [A,B,null,C]. Clicking A then removes that
            // slot and gives [A,null,B,C]. Clicking A again gives [A,B,C].
            if (_selectedItem != item)
            {
                if (_selectedItem != null)
                {
                    var index = _data.FindIndex(i => i.ItemId == _selectedItem.ItemId);
                    if (index >= 0)
                    {
                        _data.RemoveAt(index + 1);
                    }
                    else
                        _selectedItem = null;
                }

                var indexItem = _data.FindIndex(i => i.ItemId == item.ItemId) + 1;
                // The slot is inserted only if one is not already there, such as one FillItemsList
                // put back, so there is never a double slot.
                if(indexItem>=_data.Count || _data[indexItem] != null)
                    _data.Insert(indexItem, null);
                _selectedItem = item;
            }
            else
            {
                _data.RemoveAt(_data.IndexOf(_selectedItem) + 1);
                _selectedItem = null;
            }

            _infiniteScroll.RefreshContent();
        }

        private void SetupLootContainer(WidgetContentPanel widget, AllianceShopItem shopItem)
        {
            widget.Init(Game.Data.GetLootContainer(shopItem.ItemId));
            var rt = widget.GetComponent<RectTransform>();
            // Height grows with the slot count: 3 slots give 3*110+100 = 430.
            rt.sizeDelta = new Vector2 (rt.sizeDelta.x, Game.Data.GetLootContainer(shopItem.ItemId).Slots.Count * 110+100);
        }

        #region implementation of ContentFiller

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // The scroll may pass a recycled object of the same type, which is reused and only set
            // up again. Otherwise a new one is instantiated.
            if (itemType == 0) //AllianceStoreItem
                obj = obj ?? Instantiate(_itemPrefab.gameObject);
            if (itemType == 1) // LootContainer
                obj = obj ?? Instantiate(_contentPanelPrefab.gameObject);

            if (itemType == 0) SetupInventoryItem(obj.GetComponent<AllianceItemWidget>(), _data[index]);
            // The only null entry follows the selected item, so its panel always shows the
            // selected container's contents.
            if (itemType == 1) SetupLootContainer(obj.GetComponent<WidgetContentPanel>(), _selectedItem);//_selectedItem в данном случае не null

            return obj;
        }

        public int GetItemCount()
        {
            return _data.Count;
        }

        public int GetItemType(int index)
        {
            return _data[index] == null ? 1 : 0; //если айтем нул - значит LootContainer иначе AllianceStoreItem 
        }

        #endregion
    }
}
