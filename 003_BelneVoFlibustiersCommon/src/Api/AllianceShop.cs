/*
 * Holds an alliance's shop state: a prestige point balance, the stocked items and a log of add and
 * purchase events kept to the last AllianceShopHistoryDays days. The game-data constructor fills
 * the stock from a DeepClone of the initial item list. The parameterless constructor leaves both
 * collections empty and the day window at 0. Adding or removing items changes stock only for
 * limited-quantity entries. Both then drop expired events before appending a new one, so the
 * history is pruned lazily on every read or write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class AllianceShop : IExtensible
	{
		private IExtension extensionData;

		public AllianceShop(IGameDataStorage gameDataStorage)
		{
			PrestigePoints = 0;
			AllianceShopItems = OurSerializer.DeepClone(gameDataStorage.GetInitialAllianceShopItems());
			AllianceShopHistory = new List<AllianceShopEvent>();
			AllianceShopHistoryDays = gameDataStorage.GetGameConsts().AlianceShopHistoryDays;
		}

		public AllianceShop()
		{
			AllianceShopHistory = new List<AllianceShopEvent>();
			AllianceShopItems = new List<ItemPresentInTheAllianceShop>();
		}

		public List<AllianceShopEvent> GetAllianceShopHistory()
		{
			RemoveOutdatedAllianceShopEvents();
			return AllianceShopHistory;
		}

		void RemoveOutdatedAllianceShopEvents()
		{
			// An event is dropped once its age in ticks exceeds the window. With
			// AllianceShopHistoryDays = 7, an event 8 days old is removed and one exactly 7 days
			// old stays. With a window of 0, any event older than the current tick is removed.
			AllianceShopHistory.RemoveAll(x => DateTime.UtcNow.Ticks - x.TimeOfEventTicks > AllianceShopHistoryDays*TimeSpan.TicksPerDay);
		}

		public AllianceShopItems GetAllianceShopItems(IGameDataStorage gameDataStorage)
		{
			// Builds one view entry per stocked item, reading prices from game data at call time
			// rather than from the shop itself.
			var res = new AllianceShopItems();
			foreach (var x in AllianceShopItems)
			{
				res.Items.Add(new AllianceShopItem
				{
					IsLimited = x.LimitedQuantity.IsLimited,
					ItemId = x.ItemId,
					LoyaltyPointsPrice = gameDataStorage.GetLoyaltyPointsPriceForTheItem(new ItemId(x.ItemId)),
					PrestigePointsPrice = gameDataStorage.GetLoyaltyPointsPriceForTheItem(new ItemId(x.ItemId)),
					Quantity = x.LimitedQuantity.Quantity
				});
			}
			return res;
		}

		public void RemoveItemsFromAllianceShop(string itemId, ulong quantity, UserInfoCropped userInfoCropped)
		{
			var item = AllianceShopItems.FirstOrDefault(x => x.ItemId.Equals(itemId));
			// Only limited items track stock. An unknown item id or an unlimited item leaves the
			// stock untouched, but the event is still logged below.
			if (item != null && item.LimitedQuantity.IsLimited)
			{
				item.LimitedQuantity.Quantity -= quantity;
			}
			RemoveOutdatedAllianceShopEvents();
			AllianceShopHistory.Add(new AllianceShopEvent
			{
				IsAddedOrBought = false,
				ItemId = itemId,
				Quantity = quantity,
				User = userInfoCropped,
				TimeOfEventTicks = DateTime.UtcNow.Ticks
			});
		}

		public void AddItemsToAllianceShop(string itemId, ulong quantity, ulong prestigePointsCost, UserInfoCropped userInfoCropped)
		{
			var item = AllianceShopItems.FirstOrDefault(x => x.ItemId.Equals(itemId));
			if (item != null && item.LimitedQuantity.IsLimited)
			{
				item.LimitedQuantity.Quantity += quantity;
			}
			// The cost is subtracted whether or not the item was found in the stock list.
			PrestigePoints -= prestigePointsCost;
			RemoveOutdatedAllianceShopEvents();
			AllianceShopHistory.Add(new AllianceShopEvent
			{
				IsAddedOrBought = true,
				ItemId = itemId,
				Quantity = quantity,
				User = userInfoCropped,
				TimeOfEventTicks = DateTime.UtcNow.Ticks
			});
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public ulong PrestigePoints { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public int AllianceShopHistoryDays { get; set; }

		[ProtoMember(3)]
		public List<AllianceShopEvent> AllianceShopHistory { get; set; }

		[ProtoMember(4)]
		public List<ItemPresentInTheAllianceShop> AllianceShopItems { get; set; }
	}
}
