/*
 * Keeps the client's item counts in a dictionary keyed by item id and projects each item forward
 * in time whenever it is read, using its stored count, per-second rate and last update tick.
 * Server changes arrive through ApplyChange, which first tells resource listeners how far each new
 * count is from the projected one, then stores the items and tells inventory listeners. A timeline
 * action registered by Init recomputes rate-driven items and tells inventory listeners about those
 * whose rounded count moved. Equipment queries read the game's equipment state and data
 * descriptors rather than this dictionary. GetSnapshot and SetState copy the stored items out and
 * back in without projection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;

namespace Flibustiers.Client.Assets.System.Core
{
    /// <summary>
    /// Projected counts are never written back; each read works them out again from the stored
    /// item, so the stored Count and LastUpdate stay the base of the calculation.
    /// </summary>
    public class ClientInventory : IInventory
    {
        /// <summary>
        /// Bounds every listener subscription, so no listener outlives this inventory.
        /// </summary>
        private readonly Lifetime _lifetime;

        public ClientInventory(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        private readonly List<Action<InventoryItems>> _listeners = new List<Action<InventoryItems>>();
        private readonly List<Action<List<InventoryItem>>> _resourcesListeners = new List<Action<List<InventoryItem>>>();
        /// <summary>
        /// Holds the last value received per item id; a later item with the same id replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<string, InventoryItem> _items = new Dictionary<string, InventoryItem>();

        /// <summary>
        /// Must be called before the timeline can report rate-driven changes; without it, listeners
        /// only hear about ApplyChange.
        /// </summary>
        public void Init()
        {
            Game.Timeline.AddAction(UpdateAllDeltasInternal, 1, 1);
        }

        #region Resource Items

        /// <summary>
        /// Each property does a fresh projected lookup; a missing id yields an empty item rather
        /// than null.
        /// </summary>
        public InventoryItem Food => GetEx("Food");
        public InventoryItem Stone => GetEx("Stone");
        public InventoryItem Iron => GetEx("Iron");
        public InventoryItem Wood => GetEx("Wood");
        public InventoryItem Silver => GetEx("Silver");
        public InventoryItem Gold => GetEx("Gold");
        public InventoryItem XP => GetEx("XP");
        public InventoryItem Energy => GetEx("Energy");
        public InventoryItem Influence => GetEx("Influence");
        public InventoryItem VipPoints => GetEx("VipPoints");
        public InventoryItem HeroSkillPoints => GetEx("HeroSkillPoints");
        public InventoryItem HeroSkillPointsInvaders => GetEx("HeroSkillPointsInvaders");
        public InventoryItem LoyaltyPoints => GetEx("LoyaltyPoints");

        public ulong XpOnLevel => Game.State.Hero.HeroInfo.GetXpOnLevel(XP.Count);
        public float XpProgress => (float)XpOnLevel / XpToNextLevel;
        public ulong XpToNextLevel => Game.State.Hero.HeroInfo.GetXpToNextLevel();
        /// <summary>
        /// Divides the projected energy by the current boosted maximum, so raising that boost
        /// lowers the fraction without changing the count.
        /// </summary>
        public float EnergyFillProgress => (float)Energy.Count / Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue);

        #endregion

        #region Equipment

        public List<EquipmentItem> GetEquipmentItems(EquipmentKind kind) => Game.State.Equipment.GetAllItems().Where(item => item.IsInCategory(kind)).ToList();
        public List<EquipmentItem> GetEquipmentItems(EquipmentSlot slot) => Game.State.Equipment.GetAllItems().Where(item => Game.Data.GetEquipmentItemDescriptor(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId).EquipmentSlot == slot).ToList();
        public List<EquipmentItem> GetEquipmentSetItems() => Game.State.Equipment.GetAllItems().Where(item => !String.IsNullOrEmpty(Game.Data.GetEquipmentItemDescriptor(item.CroppedId()).CroppedSetId)).ToList();
        public List<EquipmentItem> GetEquippedItems() => Game.State.Equipment.GetAllItems().Where(item => item.IsEquipped).ToList();
        public List<EquipmentItem> GetEquippedSetItems() => Game.State.Equipment.GetAllItems().Where(item => item.IsEquipped).Where(item => !String.IsNullOrEmpty(Game.Data.GetEquipmentItemDescriptor(item.CroppedId()).CroppedSetId)).ToList();

        /// <summary>
        /// A set counts as equipped only when each of its component ids matches at least one
        /// equipped set item; for a three-piece set with two pieces worn, All fails and the set is
        /// skipped.
        /// </summary>
        public List<SetDescriptor> GetEquippedSets()
        {
            List<SetDescriptor> res = new List<SetDescriptor>();
            var equippedSetItems = GetEquippedSetItems();
            foreach (var equipmentItem in equippedSetItems)
            {
                var equipmentDesc = Game.Data.GetEquipmentItemDescriptor(equipmentItem.CroppedId());
                var setDesc = Game.Data.GetEquipmentSetDescriptor(equipmentDesc.CroppedSetId);
                bool allItemsPresent = setDesc.EquipmentComponentsCroppedIds.All(id => equippedSetItems.Count(setItem => setItem.CroppedId() == id) != 0);
                // Several worn pieces of one set resolve to the same descriptor, and the Contains
                // check adds it once.
                if (allItemsPresent && !res.Contains(setDesc))
                {
                    res.Add(setDesc);
                }
            }
            return res;
        }

        public EquipmentItem GetEquipmentItem(EquipmentDescriptor descriptor) => Game.State.Equipment.GetAllItems().Find(item => descriptor.CroppedId == item.CroppedId());
        public EquipmentItem GetEquipmentItem(string equipmentDescriptorWithLevelCroppedId) => Game.State.Equipment.GetAllItems().Find(item => equipmentDescriptorWithLevelCroppedId == item.EquipmentDescriptorWithLevelCroppedId);
        public List<EquipmentItem> GetEquipmentItems(string EquipmentCroppedId) => Game.State.Equipment.GetAllItems().FindAll(item => EquipmentCroppedId == item.CroppedId());
        public bool IsItemPresentInInventory(string croppedId) => Game.State.Equipment.GetAllItems().Any(item => item.CroppedId() == croppedId);
        public bool IsItemInSet(string croppedId) => !String.IsNullOrEmpty(Game.Data.GetEquipmentItemDescriptor(croppedId).CroppedSetId);
        #endregion

        /// <summary>
        /// Uses projected counts from AllItems and drops entries whose count is zero.
        /// </summary>
        public List<InventoryItem> GetMaterials() => AllItems().Where(i => i.Kind == ItemKind.Material && i.Count != 0).ToList();
        public List<InventoryItem> GetGems() => AllItems().Where(i => i.Kind == ItemKind.Gem && i.Count != 0).ToList();

        #region Internal

        private void CheckItemKind(string itemId)
        {
        }

        private InventoryItem UpdateItemInternal(InventoryItem item, out bool wasUpdated)
        {
            CheckItemKind(item.Itemid);
            wasUpdated = false;
            // Items with no rate keep their stored value unchanged.
            if (Math.Abs(item.Delta) > Double.Epsilon)
            {
                // A draining item already at zero or a filling item already at capacity needs no
                // time maths.
                if (item.Delta < 0 && item.Count == 0) return item;
                if (item.Delta > 0 && item.Count >= item.Capacity && item.MaxValue != 0) return item;
                var currentTicks = Game.TimeSource.Now;
                // Elapsed time is measured from the stored LastUpdate, so repeated reads all start
                // from the same base.
                long ticksElapsed = currentTicks.Subtract(new LocalTicks(item.LastUpdate)).TotalSeconds;
                if (ticksElapsed <= 0) return item;
                if (Math.Abs(item.Delta * ticksElapsed) < Double.Epsilon) return item;
                double newDelta;
                double deltaChange;
                // For example, a rate of 0.5 over 40 seconds adds 20.
                deltaChange = item.Delta * ticksElapsed; 
                // Growth stops at Capacity, but a count already above Capacity is kept: count 90
                // plus 20 against capacity 100 gives 100, while count 120 stays 120.
                if (item.Count + deltaChange > item.Capacity)
                {
                    newDelta = Math.Max(item.Count, item.Capacity);
                }
                else
                {
                    newDelta = item.Count + deltaChange;
                }
                // Draining cannot go negative: count 10 at rate -1 over 15 seconds gives -5,
                // clamped to 0.
                if (newDelta < 0)
                {
                    newDelta = 0;
                }
                // A MaxValue of zero means no upper clamp.
                if ((item.MaxValue != 0) && (newDelta>item.MaxValue))
                {
                    newDelta = item.MaxValue;
                }
                // Convert.ToUInt64 rounds the double to the nearest integer, so a change of less
                // than half a unit does not count as an update.
                wasUpdated = Convert.ToUInt64(newDelta) != item.Count;
                // Returns a new item, leaving the stored one as the base for later projections.
                return new InventoryItem
                {
                    Itemid = item.Itemid, Count = Convert.ToUInt64(newDelta), Delta = (double) item.Delta,
                    MaxValue = item.MaxValue, Capacity = item.Capacity, LastUpdate = item.LastUpdate
                };
            }
            return item;
        }

        private InventoryItem SetInternal(string itemId, ulong count)
        {
            CheckItemKind(itemId);
            return SetInternal(new InventoryItem { Itemid = itemId, Count = count});
        }
        private InventoryItem SetInternal(InventoryItem item)
        {
            CheckItemKind(item.Itemid);
            _items[item.Itemid] = item;
            return item;
        }
        
        
        public List<InventoryItem> AllItems()
        {
            // Projects every stored item to the current time; the result is a new list, not a view
            // of the dictionary.
            return _items.Values.Select(i => { bool updated; return UpdateItemInternal(i, out updated); }).ToList();
        }

        private void UpdateAllDeltasInternal()
        {
            var inventoryDelta = new InventoryItems();
            // Filters to rate-driven items first and copies them into an array before iterating.
            var pairsToProcess = _items.Where(pair => Math.Abs(pair.Value.Delta) > Double.Epsilon).ToArray();
            foreach (var pair in pairsToProcess)
            {
                bool updated;
                var newItem = UpdateItemInternal(pair.Value, out updated);
                if (updated) inventoryDelta.Items.Add(newItem);
            }
            // Listeners hear nothing on a tick where no rounded count moved.
            if (inventoryDelta.Items.Count <= 0) return;
            FireInventoryChanged(inventoryDelta);
        }

        public List<InventoryItem> GetSnapshot()
        {
            return _items.Values.ToList();
        }

        /// <summary>
        /// Replaces the whole inventory; if the snapshot repeats an id, the last entry wins.
        /// </summary>
        public void SetState(List<InventoryItem> snapshot)
        {
            _items.Clear();

            foreach (var item in snapshot)
            {
                _items[item.Itemid] = item;
            }
        }

        public ulong Get(string itemId)
        {
            bool updated;
            if (_items.TryGetValue(itemId, out var item))
            {
                item = UpdateItemInternal(item, out updated);
                return item.Count;
            }
            // Unknown ids read as zero rather than throwing.
            return 0;
        }

        public InventoryItem GetEx(string itemId)
        {
            if (_items.TryGetValue(itemId, out var item))
            {
                bool updated;
                item = UpdateItemInternal(item, out updated);
                return item;
            }

            return new InventoryItem { Itemid = itemId};
        }

        public void ApplyChange(InventoryItems delta)
        {
            var inventoryDelta = new InventoryItems();
            // Runs before the new items are stored, so Get inside it still returns the old
            // projected count the change is measured against.
            FireResourcesChanged(delta);
            foreach (var item in delta.Items)
            {
                // Items without an id are neither stamped nor stored.
                if (item.Itemid == null) continue;
                // Stamping the receive time makes the new count the base for future rate
                // projection.
                item.LastUpdate = Game.TimeSource.Now.Ticks;
                inventoryDelta.Items.Add(SetInternal(item));
            }
            // Inventory listeners receive the incoming delta object itself, including the
            // LastUpdate values just stamped on its items.
            FireInventoryChanged(delta);
        }

        public void SubsribeResourcesDeltaChanged(Lifetime lifetime, Action<List<InventoryItem>> action)
        {
            // The listener is registered against the intersection of this inventory's lifetime and
            // the caller's, so whichever ends first ends the subscription.
            var defLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            LifetimeUtls.Add(_resourcesListeners, defLifetime, action);
        }

        public void OnListenInventoryChanged(Lifetime lifetime, Action<InventoryItems> action)
        {
            var defLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            LifetimeUtls.Add(_listeners, defLifetime, action);
        }

        private void FireResourcesChanged(InventoryItems inventoryDelta)
        {
            if (inventoryDelta.Items.Count == 0) return;
            var delta = new List<InventoryItem>();
            foreach (var item in inventoryDelta.Items.ToList())
            {
                // Only resources and stockpile-limit boosters are reported to resource listeners.
                if (item.IsResource() || item.Kind == ItemKind.StockpileLimitIncreasingBooster)
                {
                    // The change is the new count minus the projected current one; for example, an
                    // incoming Gold of 500 against a projected 320 gives a Delta of 180. Both
                    // values are cast to int before subtracting.
                    var change = (int)item.Count - (int)Get(item.Itemid, new LocalTicks(item.LastUpdate));
                    if (change == 0) continue;
                    // The reported item carries only the id and the signed change in Delta, not a
                    // count.
                    delta.Add(new InventoryItem() { Delta = change, Itemid = item.Itemid });
                }
            }

            if (delta.Count == 0) return;
            
            foreach (var listener in _resourcesListeners)
            {
                var capturedListener = listener;
                // Each listener is called through Catch.Error with a message naming this method.
                Catch.Error(() => { capturedListener(delta); }, "Exception while firing event in ClientInventory->FireResourcesChanged: {0}");
            }
        }

        private void FireInventoryChanged(InventoryItems inventoryDelta)
        {
            if (inventoryDelta.Items.Count == 0) return;
            foreach (var listener in _listeners)
            {
                var capturedListener = listener;
                Catch.Error(() => { capturedListener(inventoryDelta); }, "Exception while firing event in ClientInventory->FireInventoryChanged: {0}");
            }
        }

        #endregion
        #region IInventory

        public ulong GetResource(ResourceType resourceType)
        {
            return Get(resourceType.ToItemId());
        }

        public ulong Get(string itemId, LocalTicks currentTicks)
        {
            return Get(itemId);
        }

        public InventoryItem GetEx(string itemId, LocalTicks currentTicks)
        {
            return GetEx(itemId);
        }
        
        #endregion

        /// <summary>
        /// Returns stored, unprojected items lazily, so the result reflects the dictionary when it
        /// is enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<InventoryItem> GetItemsByKind(ItemKind kind)
        {
            return _items.Values.Where(i => i.Kind == kind);
        }

        public ulong GetBoostsCountByKind(BoostKind boostKind)
        {
            // Matches ids beginning with "Booster" and looks up each one's booster data to compare
            // its kind; counts are summed from stored values, not projected ones.
            List<InventoryItem> boostItems = _items.Values.ToList().FindAll(item => item.Itemid.StartsWith("Booster")
                && Game.Data.GetBooster(item.Itemid).Value.Kind == boostKind);
            ulong count = 0;
            boostItems.ForEach(i => count += i.Count);
            return count;
        }

        public ulong GetTotalBoostsCount()
        {
            // Sums the stored counts of every item whose id starts with "Booster", regardless of
            // kind.
            List<InventoryItem> boostItems = _items.Values.ToList().FindAll(item => item.Itemid.StartsWith("Booster"));
            ulong count = 0;
            boostItems.ForEach(i => count += i.Count);
            return count;
        }
    }
}
