/*
 * Binds one equipment item and its gem slots to the UI. Init assigns Item, which derives the item
 * id and slot count, then looks up the item's set descriptor and rebinds. Slot queries take
 * one-based slot numbers, while inserted gems store zero-based SlotNumber values, so each lookup
 * subtracts 1. Inserting a gem is a two-step flow: OpenInsertWindow stores the chosen slot and
 * hands over InsertGem as a callback. InsertGem then sends the EmbedGem request for that stored
 * slot.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class Equipment_ItemWidget : APropertyBindableBehaviour,ITutorialValueObject
	{

		[Bindable] protected string Name => _itemId.GetLocalizedName();
		[Bindable] protected string Description => _itemId.GetLocalizedDescription();
		[Bindable] protected AsyncSprite ItemIcon => IconPreloader.LoadIcon(_itemId);
		[Bindable] protected bool IsWearing => _item.IsEquipped;
		[Bindable] protected string Rarity => _itemId.GetLocalizedRarity();
		[Bindable] protected SetDescriptor Set { get; set; }

		[Bindable]
		protected string SetName
		{
			get
			{
				// Items without a set show their own rarity text instead.
				if (Set == null) return _itemId.GetLocalizedRarity();
				return new ItemId(Set.CroppedId).GetLocalizedName();
			}
		}

		[Bindable(typeof(ItemRarityKind))]
		protected global::System.Enum SetRarity => (ItemRarityKind)(Set == null ? typeof(ItemRarityKind).GetEnumValues().Length : Set.Tier);

		[Bindable]
		protected string MaxGemRarity => ScriptLocalization.Get("Rarity_" + _itemId.GetMaxGemRarity());

		[Bindable(typeof(ItemRarityKind))]
		protected global::System.Enum SlotRarity => _itemId.GetMaxGemRarity();

		[Bindable] protected string NumberOfSlots => _numberOfSlots.ToString();

		protected EquipmentItem _item;
		protected ItemId _itemId;
		protected int _numberOfSlots;
		protected int _selectedSlot;

		[Bindable]
		protected AsyncSprite GemIcon(int slotNumber)
		{
			// Slot 1 matches a gem whose SlotNumber is 0.
			var gemSlot = _item.InsertedGems.FirstOrDefault(gem => gem.SlotNumber == slotNumber - 1);
			return gemSlot == null ? null : IconPreloader.LoadIcon(new ItemId(gemSlot.GemId.Id));
		}

		[Bindable]
		protected ItemRarityKind GemRarity(int slotNumber)
		{
			var gemSlot = _item.InsertedGems.FirstOrDefault(gem => gem.SlotNumber == slotNumber - 1);
			return gemSlot == null ? default(ItemRarityKind) : new ItemId(gemSlot.GemId.Id).Rarity;
		}

		[Bindable]
		protected bool IsGemInserted(int slotNumber)
		{
			return _item.InsertedGems.Any(gem => gem.SlotNumber == slotNumber - 1);
		}

		[Bindable]
		protected bool IsSlotUnlocked(int slotNumber)
		{
			// Slots 1 to _numberOfSlots are unlocked; for example, 2 slots unlock only slots 1 and
			// 2.
			return slotNumber <= _numberOfSlots;
		}

		[Bindable(typeof(ItemRarityKind))]
		public global::System.Enum ItemRarity => _itemId.Rarity;

		[Bindable(typeof(SlotState))]
		public global::System.Enum SlotState(int slotNumber)
		{
			// A slot is Locked unless a Workshop exists and the slot is unlocked; in that case it
			// is Inserted or Unlocked depending on whether a gem is present.
			return Game.CityRoot.IsBuildingAlreadyExist(BuildingType.Workshop) && IsSlotUnlocked(slotNumber) ? IsGemInserted(slotNumber) ? global::SlotState.Inserted : global::SlotState.Unlocked : global::SlotState.Locked;
		}

		public EquipmentItem Item
		{
			get { return _item; }
			set
			{
				_item = value;
				// Every bindable member reads these derived values, so Item must be set before any
				// rebind.
				_itemId = new ItemId(value.EquipmentDescriptorWithLevelCroppedId);
				_numberOfSlots = _itemId.KindToSlotsAmount();
			}
		}

		public ItemId ItemId => _itemId;

		public virtual void Init(EquipmentItem item)
		{
			Item = item;

			var data = Game.Data.GetEquipmentItemDescriptor(_itemId.CroppedId);

			var croppedSetId = data.CroppedSetId;
			// An empty set id means the item belongs to no set.
			Set = croppedSetId.IsNullOrEmpty() ? null : Game.Data.GetEquipmentSetDescriptor(croppedSetId);

			MakeBindReadyAndRebindAll();
			
		}

		public virtual void OpenEquipmentInfo()
		{
			var tab =  (Equipment_ItemInfoTab)Game.UI.GetTab(WindowId.EquipmentItemInfoWide, 0);
			tab.Open(_item.UID);
		}

		public void OpenGemInfo(int slotNumber)
		{
			var gemItem = new InventoryItem(_item.InsertedGems.FirstOrDefault(gem => gem.SlotNumber == slotNumber - 1)
				.GemId.Id);
			Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp,
				new GemInfoContent.GemInfoData() { Gem = gemItem });
		}

		public void OpenInsertWindow(int slotNum)
		{
			if (!IsSlotUnlocked(slotNum)) return;
			// Stored zero-based and read later by InsertGem, so opening another slot before
			// inserting changes the target slot.
			_selectedSlot = slotNum - 1;
			
			var data = new Workshop_CacheTab.Data
			           {
				           InsertAction = InsertGem,
				           MaxGemRarity = _itemId.GetMaxGemRarity(),
				           InsertionTargetItem = _item
			           };

			var tab = Game.UI.GetTab<Workshop_CacheTab>(WindowId.GemsCache, 0);
			tab.OpenForInsert(data);
		}

		public void OpenGemHelp(int slotNum)
		{
			string content;
			// Slot 3 names Epic, slot 4 uses its own text naming Demigod, and every other slot
			// names Rare.
			switch (slotNum)
			{
				case 3:
					content = string.Format(ScriptLocalization.GemSlotInfoContent, ItemRarityKind.Epic.GetLocalizedNameColored());
					break;
				case 4:
					content = string.Format(ScriptLocalization.GemSlot4InfoContent, ItemRarityKind.Demigod.GetLocalizedNameColored());
					break;
				default:
					content = string.Format(ScriptLocalization.GemSlotInfoContent, ItemRarityKind.Rare.GetLocalizedNameColored());
					break;
			}
			
			Game.UI.OpenPopup(PopupId.OkDialogPopUp,
				new OkContent.Data()
				{
					Content = content,
					Title = ScriptLocalization.AttentionTitle
				});
		}

		public void RemoveGem(int slot)
		{
			// Gem removal is refused while the hero is marching and the item is worn.
			if (Game.State.Hero.InMarch && _item.IsEquipped)
			{
				return;
			}

			Game.UI.OpenPopup(PopupId.GemExtractPopup,
				new GemExtractContent.Data() { Item = _item, GemSlot = slot - 1 });
		}

		protected void InsertGem(GemId gemId)
		{
			var request = new EmbedGemRequest
						  {
							  EquipmentItemUid = _item.UID,
							  GemId = gemId,
							  GemSlot = _selectedSlot
						  };
			Game.Rpc.EmbedGem(request);
		}
		
		public object GetTutorialValue()
        {
            return _itemId.CroppedId;
        }
	}
}
