/*
 * Keeps a client-side cache of alliance shop items, purchase history and prestige points, and
 * tells subscribers through signals when they change. The On* handlers update the cache and fire
 * signals at once. BuyItems and AddItemsToAllianceShop send an RPC and, on success, call
 * UpdateShopItems to reload the whole item list. Item and history signals fire only after the
 * asynchronous reply has replaced the stored list, so listeners should read ShopItems or History
 * inside the callback rather than right after a request. Loyalty points are read live from the
 * inventory, while prestige points are stored here and seeded by SetState.
 */
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using Void = BelneVo.Flibustiers.Common.Api.Void;


namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientAllianceShopManager : AClientManager 
    {

        /// <summary>
        /// One signal carries both help-reward amounts and prestige totals, so a listener cannot
        /// tell from the value alone which kind changed.
        /// </summary>
        private Utils.Signal<ulong> _onPoinsChanged;
        private Utils.Signal _onItemsListChanged;
        private Utils.Signal<List<AllianceShopEvent>> _onEventListChanged;
        private List<AllianceShopItem> _shopItems;
        private List<AllianceShopEvent> _shopEvent;
        public ClientAllianceShopManager(Lifetime lifetime) : base(lifetime)
        {
            _shopItems = new List<AllianceShopItem>();
            _shopEvent = new List<AllianceShopEvent>();
            _onPoinsChanged = new Utils.Signal<ulong>(lifetime);
            _onItemsListChanged = new Utils.Signal (lifetime);
            _onEventListChanged = new Utils.Signal<List<AllianceShopEvent>>(lifetime);
        }

        public ulong LoyaltyPoints => Game.State.Inventory.LoyaltyPoints.Count;
        public ulong PrestigePoints {get; private set;}

        /// <summary>
        /// Limited items drop out once their quantity reaches zero, while unlimited items stay at
        /// any quantity. For example, a limited item at 0 is excluded and an unlimited one at 0 is
        /// kept. StoreItems keeps every limited item, sold-out ones included.
        /// </summary>
        public List<AllianceShopItem> ShopItems => _shopItems.Where(item => item.Quantity > 0UL || !item.IsLimited).ToList();
        public List<AllianceShopItem> StoreItems => _shopItems.Where(item => item.IsLimited == true).ToList();
        /// <summary>
        /// Returns the stored list itself. GetHistory swaps in a new list, so a list a caller kept
        /// from an earlier read goes stale after a reload.
        /// </summary>
        public List<AllianceShopEvent> History => _shopEvent;

        public void ListenOnPointsChanged(Lifetime lifetime, Action<ulong> action)
        {
            _onPoinsChanged.Subscribe(lifetime, action);
        }

        public void ListenOnShopItemsChanged(Lifetime lifetime, Action action)
        {
            _onItemsListChanged.Subscribe(lifetime, action);
        }

        public void ListenOnShopHistoryChanged(Lifetime lifetime, Action<List<AllianceShopEvent>> action)
        {
            _onEventListChanged.Subscribe(lifetime, action);
        }

        public void OnPointsEarnedForHelp(DailyHelpLoyaltyPoints points)
        {
            // Fires with the amount just earned, not a running total, and LoyaltyPoints is not
            // touched here.
            _onPoinsChanged.Fire(points.Amount);
        }
        public void OnPrestigePointsChanged(PrestigePoints point)
        {
            PrestigePoints = point.Amount;
            _onPoinsChanged.Fire(point.Amount);
        }
        public void OnAllianceShopItemsQuantityChanged(AllianceShopItem newItem)
        {
            // Works as an upsert keyed by ItemId: an unknown id is appended and a known id is
            // replaced in place, so the existing order is kept.
            int index = _shopItems.FindIndex(i => i.ItemId == newItem.ItemId);

            if(index < 0)
            {
                _shopItems.Add(newItem);
            }
            else
            {
                _shopItems[index] = newItem;
            }

            _onItemsListChanged.Fire();
        }
        public void BuyItems(string itemId, ulong count)
        {
            var req = new AllianceShopItemBought { ItemId = itemId, Quantity = count};
            // On failure the cached list is left as it was and the server's message id is shown as
            // an error.
            Game.Rpc.BuyAllianceShopItems(req).Then(res => {
                if (res.Result)
                {
                    UpdateShopItems();
                }
                else
                {
                    Game.UI.Manager.ShowError(res.ErrorMessageId);
                }
            });
        }

        public void AddItemsToAllianceShop(string itemId, ulong count)
        {
            var data = new ItemAddedToAlianceShop {ItemId = itemId, Quantity = count};
            Game.Rpc.AddAllianceShopItems(data).Then(res => {
                if (res.Result)
                {
                    UpdateShopItems();
                }
                else
                {
                    Game.UI.Manager.ShowError(res.ErrorMessageId);
                }
            });
        }
        public void UpdateShopItems()
        {
            Game.Rpc.GetAllianceShopItems(Void.Instance).Then(res => {
                // Replaces the whole list, so items merged earlier by
                // OnAllianceShopItemsQuantityChanged survive only if the server returns them.
                _shopItems = res.Items;
                _onItemsListChanged.Fire();
            });
        }

        public AllianceShopItem GetShopItem(string id)
        {
            return _shopItems.Find(i => i.ItemId == id);
        }

        /// <summary>
        /// Any kind other than Shop or Store falls back to loyalty points.
        /// </summary>
        public ulong GetPoints(AllianceShopKind kind) 
        {
            if (kind == AllianceShopKind.Shop)
            {
                return LoyaltyPoints;
            }
            else if (kind == AllianceShopKind.Store)
            {
                return PrestigePoints;
            }
            else return LoyaltyPoints;
        }

        public void GetHistory()
        {
                Game.Rpc.GetAllianceShopHistory(Void.Instance).Then(res => {
                _shopEvent = res.Events;
                _onEventListChanged.Fire(_shopEvent);
            });
        }

        public void SetState(ulong stateAlliancePrestigePoints)
        {
            // Does not fire the points signal, so listeners are not told about this initial value.
            PrestigePoints = stateAlliancePrestigePoints;
        }
    }
}
