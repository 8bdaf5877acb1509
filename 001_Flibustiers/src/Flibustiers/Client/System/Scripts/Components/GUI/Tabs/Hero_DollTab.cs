/*
 * Shows one hero's doll screen: name, level, XP and energy bars, skill points, skin and six
 * equipment slots. The hero is either the local player's, read live from Game.State, or another
 * user's, taken from UserStats that are passed in or fetched over RPC. ActivateCore resolves
 * _userId, _userStats and _hero from its data argument, and IsSelf (a comparison with _userId)
 * then decides which source every helper reads. For the local player, hero, inventory and
 * equipment change events are subscribed for the tab Lifetime, and each one rebinds the bindable
 * properties. SetActiveSets groups equipped items into sets for the slot widgets, and the skin
 * panel toggle shares IsChangeSkinActive with the UI manager's back callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	public class Hero_DollTab : ATab
	{
		/// <summary>
		/// Slot widgets addressed by index 0..5, mapped through SlotIndexToEquipmentSlot;
		/// SetActiveSets initialises each one with its set group.
		/// </summary>
		[SerializeField]
		protected EquipmentButtonWidget[] _equipmentSlots;

		[SerializeField]
		private HeroChangeSkinPanel _changeSkinPanel;

		/// <summary>
		/// Null until a hero is resolved; the bindable getters return null, false or a full bar
		/// while it is null.
		/// </summary>
		protected HeroInfo _hero;

		/// <summary>
		/// Filled when the data argument is a UserStats or after an RPC fetch; TotalXp and the
		/// equipment helpers read it for any user who is not the player.
		/// </summary>
		protected UserStats _userStats;

		/// <summary>
		/// Decides IsSelf, so it must be set before any getter or helper that branches on IsSelf
		/// runs.
		/// </summary>
		protected UserId _userId;

		/// <summary>
		/// Created anew in every ActivateCore call; SetActiveSets clears and refills it, so it must
		/// not run before activation.
		/// </summary>
		protected List<EquippedSet> _activeSets;

		[Bindable]
		protected string Name
		{
			get
			{
				return this._hero != null ? this._hero.NameInfo.Name : null;
			}
		}

		[Bindable]
		protected string Level
		{
			get
			{
				return this._hero != null ? this._hero.Level.ToString() : null;
			}
		}

		[Bindable]
		protected string NextLevel
		{
			get
			{
				// At max level this gives an empty string, otherwise the level plus one (level 7
				// gives "8").
				return this._hero != null ? (this._hero.IsMaxLevelReached() ? string.Empty : (this._hero.Level + 1u).ToString()) : null;
			}
		}

		[Bindable]
		protected string XpCurrent
		{
			get
			{
				return this._hero != null ? this._hero.GetXpOnLevel(this.TotalXp).ToCommaString() : null;
			}
		}

		[Bindable]
		protected string XpToNextLevel
		{
			get
			{
				if (this._hero == null)
				{
					return null;
				}
				ulong xpToNextLevel = this._hero.GetXpToNextLevel();
				// GetXpToNextLevel returning ulong.MaxValue is treated as the max-level marker and
				// shown as "MAX".
				return (xpToNextLevel != ulong.MaxValue) ? xpToNextLevel.ToCommaString() : "MAX";
			}
		}

		[Bindable]
		protected string XpProgressInfo
		{
			get
			{
				if (this._hero == null)
				{
					return null;
				}
				ulong xpOnLevel = this._hero.GetXpOnLevel(this.TotalXp);
				ulong xpToNextLevel = this._hero.GetXpToNextLevel();
				// Example: 450 XP on the level with 1,000 to the next gives "45%". Both MaxValue
				// and zero fall back to the localized max-level text, which also keeps the
				// division off a zero divisor.
				return (xpToNextLevel != ulong.MaxValue && xpToNextLevel != 0uL) ? string.Format("{0}%", Math.Round(100.0 * (double)xpOnLevel / xpToNextLevel)) : ScriptLocalization.MaxLevel;
			}
		}

		[Bindable]
		protected float XpProgress
		{
			get
			{
				// A missing hero or a max-level hero shows a full bar (1).
				return (this._hero == null || this._hero.IsMaxLevelReached()) ? 1f : this._hero.GetXpProgress(this.TotalXp);
			}
		}

		[Bindable]
		protected float XpShaderProgress
		{
			get
			{
				return this.ShaderProgress(this.XpProgress);
			}
		}

		[Bindable]
		protected bool IsMaxLevelReached
		{
			get
			{
				return this._hero != null && this._hero.IsMaxLevelReached();
			}
		}

		[Bindable]
		protected string EnergyCurrent
		{
			get
			{
				return Game.State.Inventory.Energy.Count.ToCommaString();
			}
		}

		[Bindable]
		protected string EnergyMax
		{
			get
			{
				return Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue).ToCommaString();
			}
		}

		[Bindable]
		protected float EnergyProgress
		{
			get
			{
				return Game.State.Inventory.EnergyFillProgress;
			}
		}

		[Bindable]
		protected float EnergyShaderProgress
		{
			get
			{
				return this.ShaderProgress(this.EnergyProgress);
			}
		}

		[Bindable]
		protected bool ShowSkillPoints
		{
			get
			{
				return Game.State.Inventory.HeroSkillPoints.Count != 0uL;
			}
		}

		[Bindable]
		protected bool ShowSkillPointsInvaders
		{
			get
			{
				return Game.State.Inventory.HeroSkillPointsInvaders.Count != 0uL;
			}
		}

		[Bindable]
		protected string SkillPointsMain
		{
			get
			{
				return Game.State.Inventory.HeroSkillPoints.Count.ToString();
			}
		}

		[Bindable]
		protected string SkillPointsInvaders
		{
			get
			{
				return Game.State.Inventory.HeroSkillPointsInvaders.Count.ToString();
			}
		}

		[Bindable]
		protected AsyncSprite Skin
		{
			get
			{
				// The picture comes from the skin panel's current selection, not from the hero
				// info.
				return (this._hero != null) ? this._changeSkinPanel.SelectedSkin : null;
			}
		}

		[Bindable]
		protected AsyncSprite WeaponIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Melee);
			}
		}

		[Bindable]
		protected bool IsWeaponInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Melee);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum WeaponRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Melee);
			}
		}

		/// <summary>
		/// Reset to false in RebindOnHeroInfoChanged and set to true only in GetEquippedItem, when
		/// Melee or Shield falls back to a two-handed item.
		/// </summary>
		[Bindable]
		protected bool IsTwoHendWeapon
		{
			get;
			set;
		}

		[Bindable]
		protected AsyncSprite AmuletsIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Amulet);
			}
		}

		[Bindable]
		protected bool IsAmuletInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Amulet);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum AmuletsRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Amulet);
			}
		}

		[Bindable]
		protected AsyncSprite HelmetIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Helmet);
			}
		}

		[Bindable]
		protected bool IsHelmetInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Helmet);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum HelmetRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Helmet);
			}
		}

		[Bindable]
		protected AsyncSprite ArmorIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Armor);
			}
		}

		[Bindable]
		protected bool IsArmorInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Armor);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum ArmorRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Armor);
			}
		}

		[Bindable]
		protected AsyncSprite ShieldIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Shield);
			}
		}

		[Bindable]
		protected bool IsShieldInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Shield);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum ShieldRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Shield);
			}
		}

		[Bindable]
		protected AsyncSprite BootsIcon
		{
			get
			{
				return this.GetSlotIcon(EquipmentSlot.Boots);
			}
		}

		[Bindable]
		protected bool IsBootsInSet
		{
			get
			{
				return this.IsItemInSet(EquipmentSlot.Boots);
			}
		}

		[Bindable(ReturnType = typeof(ItemRarityKind))]
		protected Enum BootsRarity
		{
			get
			{
				return this.GetRarity(EquipmentSlot.Boots);
			}
		}

		[Bindable]
		protected bool IsSelf
		{
			get
			{
				return Game.State.IsPlayer(this._userId);
			}
		}

		[Bindable]
		private bool IsChangeSkinActive
		{
			get;
			set;
		}

		/// <summary>
		/// Maps progress 0..1 linearly onto an offset from 0.38 down to -0.45 (0.38 - 0.83),
		/// clamped to that range; for example, 0.5 gives 0.38 - 0.415 = -0.035.
		/// </summary>
		protected float ShaderProgress(float percentProgress)
		{
			float shaderOffset = 0.38f - percentProgress * 0.83f;
			if (shaderOffset < -0.45f)
			{
				shaderOffset = -0.45f;
			}
			if (shaderOffset > 0.38f)
			{
				shaderOffset = 0.38f;
			}
			return shaderOffset;
		}

		protected ulong TotalXp
		{
			get
			{
				// The player's XP comes from the live inventory, anyone else's from _userStats,
				// which must then be non-null.
				return this.IsSelf ? Game.State.Inventory.XP.Count : this._userStats.TotalXp;
			}
		}

		public override void Open()
		{
			// Opens the tab's window on the city cell that holds the hero house.
			CityCellId cellId = Game.State.City.GetCellId(BuildingType.HeroHouse);
			this.OpenWindow(cellId);
		}

		protected override void ActivateCore(object data)
		{
			Game.Audio.Play(AudioId.WavesTheme, true);
			this._activeSets = new List<EquippedSet>();
			// The skin panel is initialised and its CloseAction wired only on the first
			// activation.
			if (base.IsFirstTimeOpened)
			{
				this._changeSkinPanel.Init(base.Lifetime);
				// While the panel is active, closing it reinstalls the back handler, and a true
				// result also performs a UI back; the hero skin is reloaded in every case.
				this._changeSkinPanel.CloseAction = delegate(bool rezalt)
				{
					if (this.IsChangeSkinActive)
					{
						Game.UI.Manager.SetBackCallback(BackForPanel);
						if (rezalt)
						{
							Game.UI.Manager.Back(true);
						}
					}
					this._changeSkinPanel.LoadHeroSkin();
				};
				this.IsChangeSkinActive = false;
			}
			// Puts the back callback back in line with whether the skin panel is open.
			if (this.IsChangeSkinActive)
			{
				Game.UI.Manager.SetBackCallback(BackForPanel);
			}
			else
			{
				Game.UI.Manager.SetBackCallback(null);
			}
			// A re-activation with a hero already loaded keeps the earlier user and ignores data;
			// for the player, the hero is re-read and the subscriptions are registered again.
			if (!base.IsFirstTimeOpened && this._hero != null)
			{
				if (this.IsSelf)
				{
					this._hero = Game.State.Hero.HeroInfo;
					this.SubscribeToMyHeroChanged();
				}
				this.RebindOnHeroInfoChanged(this._hero);
				if (this._userStats != null)
				{
					base.ParentWindow.SetLocalizedTitle(this._userStats.UserInfo.UserName);
				}
				return;
			}
			// Resets the state, then resolves the user: a UserStats supplies both stats and id, a
			// UserId supplies the id, and anything else falls back to the start user.
			this._userStats = null;
			this._hero = null;
			this._userId = null;
			if (data is UserStats)
			{
				this._userStats = (UserStats)data;
				this._userId = this._userStats.UserInfo.UserId;
			}
			else
			{
				this._userId = (data as UserId) ?? Game.State.StartUserInfo.UserId;
			}
			if (this.IsSelf)
			{
				this._hero = Game.State.Hero.HeroInfo;
				this.SubscribeToMyHeroChanged();
				this.RebindOnHeroInfoChanged(this._hero);
			}
			else if (this._userStats != null)
			{
				this.ApplyUserStats(this._userStats);
			}
			else
			{
				// Remote fetch: Loading stays on until ApplyUserStats binds the results. The
				// return skips the title, the mini tutorial and the IsFirstTimeOpened reset here,
				// and ApplyUserStats performs that reset itself.
				base.Loading = true;
				Game.Rpc.GetUserInfoEx(this._userId).Then(delegate(UserStats userProfileInfo)
				{
					this.ApplyUserStats(userProfileInfo);
				}, null, null);
				return;
			}
			// The first successful activation makes bindings ready; later ones only rebind.
			if (base.IsFirstTimeOpened)
			{
				base.MakeBindReadyAndRebindAll();
			}
			else
			{
				base.RebindAll();
			}
			// The skills mini tutorial is attempted only on the player's own hero and only while
			// no main tutorial runs.
			if (Game.State.IsPlayer(this._userId) && !Game.TutorialManager.TutorialInProgress)
			{
				Game.TutorialManager.MiniTutorialManager.TryStartMiniTutorial(MiniTutorialKind.UpgradeHeroSkills);
			}
			base.IsFirstTimeOpened = false;
			if (this._userStats != null)
			{
				base.ParentWindow.SetLocalizedTitle(this._userStats.UserInfo.UserName);
			}
		}

		/// <summary>
		/// Completes a load for another user: clears Loading, derives the hero from the stats and
		/// binds, as ActivateCore does.
		/// </summary>
		protected void ApplyUserStats(UserStats userStats)
		{
			base.Loading = false;
			this._userStats = userStats;
			this._hero = this._userStats.GetHeroInfo();
			if (base.IsFirstTimeOpened)
			{
				base.MakeBindReadyAndRebindAll();
			}
			else
			{
				base.RebindAll();
			}
			base.IsFirstTimeOpened = false;
		}

		/// <summary>
		/// Back press while the skin panel is open: toggles the panel closed, removes this handler
		/// and returns true.
		/// </summary>
		private bool BackForPanel()
		{
			this.ShowHideSkinPanel();
			Game.UI.Manager.SetBackCallback(null);
			return true;
		}

		/// <summary>
		/// Every listener is bound to the tab Lifetime; the equipment listener is added only when
		/// IsSelf holds.
		/// </summary>
		protected void SubscribeToMyHeroChanged()
		{
			Game.State.Hero.ListenHeroChange(base.Lifetime, new Action<HeroInfo>(this.RebindOnHeroInfoChanged));
			Game.State.Inventory.OnListenInventoryChanged(base.Lifetime, new Action<InventoryItems>(this.OnInventoryChanged));
			if (this.IsSelf)
			{
				Game.State.Equipment.ListenForChange(base.Lifetime, delegate(EquipmentInventoryDelta inventoryDelta)
				{
					base.RebindAll();
				});
			}
		}

		protected void OnInventoryChanged(InventoryItems list)
		{
			// Any resource item in the change set skips the rebind; only changes without a
			// resource item refresh the view.
			if (list.Items.Any(new Func<InventoryItem, bool>(InventoryItemEx.IsResource)))
			{
				return;
			}
			base.RebindAll();
		}

		/// <summary>
		/// IsTwoHendWeapon must be reset before SetActiveSets, because that method's
		/// GetEquippedItem calls can set it to true again.
		/// </summary>
		protected void RebindOnHeroInfoChanged(HeroInfo hero)
		{
			this._hero = hero;
			this.IsTwoHendWeapon = false;
			this.SetActiveSets();
			base.RebindAll();
		}

		/// <summary>
		/// Walks every EquipmentSlot enum value, not only the six widget slots.
		/// </summary>
		protected void SetActiveSets()
		{
			this._activeSets.Clear();
			Array values = Enum.GetValues(typeof(EquipmentSlot));
			foreach (EquipmentSlot equipmentSlot in values)
			{
				EquipmentItem equippedItem = this.GetEquippedItem(equipmentSlot);
				if (this.IsItemInSet(equipmentSlot))
				{
					// The set is found through the item's descriptor, looked up by the cropped id
					// of its levelled descriptor id.
					ItemId itemId = new ItemId(equippedItem.EquipmentDescriptorWithLevelCroppedId);
					string croppedSetId = Game.Data.GetEquipmentItemDescriptor(itemId.CroppedId).CroppedSetId;
					bool setAlreadyGrouped = false;
					// An existing group for the set gains this slot only if the item is not listed
					// yet and is a component of that set; otherwise a new group starts. Example: a
					// helmet and armor of one set end up in one group with two slots.
					foreach (EquippedSet activeSet in this._activeSets)
					{
						if (activeSet.CroppedId == croppedSetId)
						{
							setAlreadyGrouped = true;
							if (!activeSet.equippedItems.Contains(itemId.CroppedId) && activeSet.EquipmentComponentsCroppedIds.Contains(itemId.CroppedId))
							{
								activeSet.equippedItemSlots.Add(equipmentSlot);
								activeSet.equippedItems.Add(itemId.CroppedId);
							}
						}
					}
					if (!setAlreadyGrouped)
					{
						this._activeSets.Add(new EquippedSet(croppedSetId)
						{
							equippedItemSlots = new List<EquipmentSlot>
							{
								equipmentSlot
							},
							equippedItems = new List<string>
							{
								itemId.CroppedId
							}
						});
					}
				}
			}
			// Each widget gets its slot's group and that group's index, or null and -1 when the
			// slot's item belongs to no active group.
			for (int i = 0; i < this._equipmentSlots.Length; i++)
			{
				EquipmentSlot slot = this.SlotIndexToEquipmentSlot(i);
				EquippedSet slotSet = this.GetSlotSet(slot);
				this._equipmentSlots[i].Init(slotSet, this._activeSets.IndexOf(slotSet));
			}
		}

		protected EquippedSet GetSlotSet(EquipmentSlot slot)
		{
			// Returns the first group listing this slot, or null.
			return this._activeSets.Find((EquippedSet set) => set.equippedItemSlots.Contains(slot));
		}

		/// <summary>
		/// Toggles the skin panel and installs BackForPanel as the back callback.
		/// </summary>
		public virtual void ChangeSkin()
		{
			this.ShowHideSkinPanel();
			Game.UI.Manager.SetBackCallback(BackForPanel);
		}

		/// <summary>
		/// Leaving the tab drops the back handler and stops the theme started in ActivateCore.
		/// </summary>
		protected override void DeactivateCore()
		{
			Game.UI.Manager.SetBackCallback(null);
			Game.Audio.Stop(AudioId.WavesTheme);
		}

		/// <summary>
		/// A popup takes over the back key, so the panel's handler is removed while the panel is
		/// open, and the theme stops.
		/// </summary>
		public override void PopupWillShown()
		{
			if (this.IsChangeSkinActive)
			{
				Game.UI.Manager.SetBackCallback(null);
			}
			Game.Audio.Stop(AudioId.WavesTheme);
		}

		/// <summary>
		/// Opening re-initialises the panel for this Lifetime. Closing calls CloseAction(false)
		/// with the flag already false, so only its skin reload runs.
		/// </summary>
		private void ShowHideSkinPanel()
		{
			this.IsChangeSkinActive = !this.IsChangeSkinActive;
			if (this.IsChangeSkinActive)
			{
				this._changeSkinPanel.Init(base.Lifetime);
			}
			else if (this._changeSkinPanel.CloseAction != null)
			{
				this._changeSkinPanel.CloseAction(false);
			}
			base.RebindAll();
		}

		public virtual void ChangeName()
		{
			Game.UI.OpenPopup(PopupId.HeroChangeNamePopup, null);
		}

		public virtual void OpenSkills()
		{
			Game.UI.GetTab<HeroSkillsTreeTab>(WindowId.HeroSkills, 0).Open();
		}

		public virtual void OpenBonuses()
		{
			Game.UI.GetTab<Hero_BonusesTab>(WindowId.HeroBonuses, 0).Open();
		}

		/// <summary>
		/// Does nothing at max level; expects _hero to be loaded.
		/// </summary>
		public virtual void OpenXp()
		{
			if (this._hero.IsMaxLevelReached())
			{
				return;
			}
			Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(ShopKind.Xp);
		}

		public virtual void OpenEnergy()
		{
			Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0).Open(ShopKind.Energy);
		}

		public void ShowComingSoon()
		{
			Game.UI.Popups.PopupsTemplate.ShowComingSoonPopup();
		}

		/// <summary>
		/// The widget index gives both an equipment kind and a slot. When items of that kind exist,
		/// the player gets the item list, while another user's first equipped gear item in that
		/// slot is shown in the info tab. With none, only the player is offered a dialog leading to
		/// forge tab 2 for that kind.
		/// </summary>
		public virtual void EquipSlot(int slot)
		{
			EquipmentKind kind = this.SlotToEquipmentKind(slot);
			EquipmentSlot equipmentSlot = this.SlotIndexToEquipmentSlot(slot);
			if (this.GetEquipmentItems(kind).Any<EquipmentItem>())
			{
				if (this.IsSelf)
				{
					Game.UI.GetTab<Equipment_ItemsTab>(WindowId.EquipmentItems, 0).Open(kind);
				}
				else
				{
					Game.UI.GetTab<Equipment_ItemInfoTab>(WindowId.EquipmentItemInfo, 0).OpenInfo(this._userStats.EquippedGear.EquipmentItem.FirstOrDefault((EquipmentItem item) => item.IsInCategory(equipmentSlot)));
				}
			}
			else if (this.IsSelf)
			{
				// The localization key is built from the kind's enum name plus "_Name".
				string content = string.Format(ScriptLocalization.HeroNoEquipmentContent, ScriptLocalization.Get(kind + "_Name"));
				Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
				{
					Content = content,
					Title = ScriptLocalization.AttentionTitle,
					AcceptEvent = delegate
					{
						Game.UI.GetTab<Forge_EquipmentTab>(WindowId.Forge, 2).Open(kind);
					}
				});
			}
		}

		protected AsyncSprite GetSlotIcon(EquipmentSlot slot)
		{
			EquipmentItem equippedItem = this.GetEquippedItem(slot);
			// Null when the slot is empty.
			return (equippedItem != null) ? IconPreloader.LoadIcon(new ItemId(equippedItem.EquipmentDescriptorWithLevelCroppedId), false) : null;
		}

		protected bool IsItemInSet(EquipmentSlot slot)
		{
			EquipmentItem equippedItem = this.GetEquippedItem(slot);
			return equippedItem != null && Game.State.Inventory.IsItemInSet(new ItemId(equippedItem.EquipmentDescriptorWithLevelCroppedId).CroppedId);
		}

		protected bool IsItemInSet(EquipmentItem item)
		{
			return item != null && Game.State.Inventory.IsItemInSet(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId);
		}

		protected ItemRarityKind GetRarity(EquipmentSlot slot)
		{
			EquipmentItem equippedItem = this.GetEquippedItem(slot);
			// An empty slot reports Common.
			return (this.GetEquippedItem(slot) != null) ? new ItemId(equippedItem.EquipmentDescriptorWithLevelCroppedId).Rarity : ItemRarityKind.Common;
		}

		protected EquipmentItem GetEquippedItem(EquipmentSlot slot)
		{
			// First equipped item for the slot; Melee and Shield fall back to an equipped
			// two-handed item. The change notification for IsTwoHendWeapon is raised on every
			// call.
			EquipmentItem equipmentItem = this.GetEquipmentItems(slot).FirstOrDefault((EquipmentItem item) => item.IsEquipped);
			if (equipmentItem == null && (slot == EquipmentSlot.Melee || slot == EquipmentSlot.Shield))
			{
				equipmentItem = this.GetEquipmentItems(EquipmentSlot.TwoHanded).FirstOrDefault((EquipmentItem item) => item.IsEquipped);
				if (equipmentItem != null)
				{
					this.IsTwoHendWeapon = true;
				}
			}
			this.RaisePropertyChanged("IsTwoHendWeapon");
			return equipmentItem;
		}

		protected IEnumerable<EquipmentItem> GetEquipmentItems(EquipmentKind kind)
		{
			// The player's own items come from all owned equipment, while another user's come only
			// from their equipped gear.
			return this.IsSelf ? Game.State.Equipment.GetAllItems().Where((EquipmentItem item) => item.IsInCategory(kind)) : this._userStats.EquippedGear.EquipmentItem.Where((EquipmentItem item) => item.IsInCategory(kind));
		}

		protected IEnumerable<EquipmentItem> GetEquippedItems()
		{
			return this.IsSelf ? Game.State.Equipment.GetAllItems().Where((EquipmentItem item) => item.IsEquipped) : this._userStats.EquippedGear.EquipmentItem.Where((EquipmentItem item) => item.IsEquipped);
		}

		protected IEnumerable<EquipmentItem> GetEquipmentItems(EquipmentSlot slot)
		{
			// For another user, each item's slot is resolved through its descriptor and compared
			// with the requested one.
			return this.IsSelf ? Game.State.Inventory.GetEquipmentItems(slot) : this._userStats.EquippedGear.EquipmentItem.Where(delegate(EquipmentItem item)
			{
				EquipmentSlot equipmentSlot = Game.Data.GetEquipmentItemDescriptor(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId).EquipmentSlot;
				return equipmentSlot == slot;
			});
		}

		protected AsyncSprite GetEquipmentSlotSprite(EquipmentSlot slot)
		{
			// Empty-slot placeholder icons; Shield uses the weapon icon with the second flag set,
			// and slots not listed get null.
			switch (slot)
			{
			case EquipmentSlot.Melee:
				return IconPreloader.LoadIcon(EquipmentKind.Weapon, false);
			case EquipmentSlot.Shield:
				return IconPreloader.LoadIcon(EquipmentKind.Weapon, true);
			case EquipmentSlot.Boots:
				return IconPreloader.LoadIcon(EquipmentKind.Boots, false);
			case EquipmentSlot.Amulet:
				return IconPreloader.LoadIcon(EquipmentKind.Amulets, false);
			case EquipmentSlot.Helmet:
				return IconPreloader.LoadIcon(EquipmentKind.Helmets, false);
			case EquipmentSlot.Armor:
				return IconPreloader.LoadIcon(EquipmentKind.Armor, false);
			default:
				return null;
			}
		}

		/// <summary>
		/// Indices 0 and 4 (the Melee and Shield positions) both map to Weapon; any index outside
		/// 0..5 maps to Sets.
		/// </summary>
		protected EquipmentKind SlotToEquipmentKind(int slot)
		{
			switch (slot)
			{
			case 0:
			case 4:
				return EquipmentKind.Weapon;
			case 1:
				return EquipmentKind.Amulets;
			case 2:
				return EquipmentKind.Helmets;
			case 3:
				return EquipmentKind.Armor;
			case 5:
				return EquipmentKind.Boots;
			default:
				return EquipmentKind.Sets;
			}
		}

		/// <summary>
		/// Any index outside 0..5 yields the default EquipmentSlot value.
		/// </summary>
		protected EquipmentSlot SlotIndexToEquipmentSlot(int index)
		{
			switch (index)
			{
			case 0:
				return EquipmentSlot.Melee;
			case 1:
				return EquipmentSlot.Amulet;
			case 2:
				return EquipmentSlot.Helmet;
			case 3:
				return EquipmentSlot.Armor;
			case 4:
				return EquipmentSlot.Shield;
			case 5:
				return EquipmentSlot.Boots;
			default:
				return default(EquipmentSlot);
			}
		}
	}
}
