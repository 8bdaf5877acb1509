/*
 * Shows one forge recipe row: the crafted item's icon, name, set membership, silver and hero-level
 * requirements, ingredients and per-level bonuses, all exposed to bindings. Assigning RecipeDesc
 * rebuilds everything in order: the set widget, then the ingredient widgets, which also record the
 * best owned rarity per ingredient, then the boost tables. The recorded rarities feed
 * EquipmentRarityCalculator to produce the per-rarity craft percentages read by
 * GetRarityCraftPercent. Equipment ownership checks go through a static list shared by all rows
 * and refreshed at most once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs {
  public class Forge_EquipmentItem : AnItemsPanel, ITutorialValueObject {
    [SerializeField] private Transform               _requirementsContainer;
    [SerializeField] private GenericBindableWidget   _requirementPrefab;
    [SerializeField] private Transform               _bonusesContainer;
    [SerializeField] private Transform               _setBonusesContainer;
    [SerializeField] private GenericBindableWidget   _bonusItemPrefab;
    [SerializeField] private GenericBindableWidget   _setBonusItemPrefab;
    [SerializeField] private EquipmentButtonWidget   _setItemWidget;
    /// <summary>
    /// Filled by SetupRequirement with one entry per equipment or material ingredient, in
    /// ingredient order, including None for ingredients not owned.
    /// </summary>
    private readonly         List<ItemRarityKind>    _bestCraftIngredientsPresented = new();
    private                  CraftRecipeDescriptor   _recipeDesc;
    /// <summary>
    /// Null when fewer than four owned ingredients were found, which makes every percentage read as
    /// zero.
    /// </summary>
    private                  Dictionary<ItemRarityKind, double> _craftingPercents = new();


    [Bindable]
    private AsyncSprite Icon => IconPreloader.LoadIcon(new ItemId(_recipeDesc.EquipmentDescriptorCroppedId));

    [Bindable]
    private string Name => new ItemId(_recipeDesc.EquipmentDescriptorCroppedId).GetLocalizedName();

    [Bindable]
    private SetDescriptor Set { get; set; }

    [Bindable]
    private bool IsSetItem => Set != null;

    [Bindable]
    private string SetName => Set == null ? string.Empty : new ItemId(Set.CroppedId).GetLocalizedName();

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum SetRarity => (ItemRarityKind)(Set == null ? Enum.GetValues(typeof(ItemRarityKind)).Length : Set.Tier);

    [Bindable]
    private string ItemCount => Game.State.Inventory.GetEquipmentItems(_recipeDesc.EquipmentDescriptorCroppedId).Count.ToString();

    [Bindable]
    private string SilverRequirement => _recipeDesc.SilverAmountRequirement.ToCommaString();

    [Bindable]
    private string LevelRequirement => _recipeDesc.HeroLevelRequirement.ToString();

    [Bindable]
    private bool SilverRequirementMeet => Game.State.Inventory.Silver.Count >= (ulong)_recipeDesc.SilverAmountRequirement;

    [Bindable]
    private bool LevelRequirementMeet =>
      Game.State.Hero.HeroInfo.Level >= (ulong)_recipeDesc.HeroLevelRequirement;

    /// <summary>
    /// Missing rarities and a null table both yield 0 percent.
    /// </summary>
    [Bindable]
    private string GetRarityCraftPercent(int rarity) {
      if (_craftingPercents != null && _craftingPercents.TryGetValue((ItemRarityKind)rarity, out double value))
        return ((float)value).ToPersentString();
      return 0f.ToPersentString();
    }

    private static int _framesCount;
    private static List<EquipmentItem> _allItems;

    /// <summary>
    /// Many rows built in the same frame share one GetAllItems call; a new frame triggers a fresh
    /// query.
    /// </summary>
    private static List<EquipmentItem> AllItems {
      get {
        if (_framesCount == Time.frameCount)
          return _allItems;

        _framesCount = Time.frameCount;
        _allItems = Game.State.Equipment.GetAllItems();
        return _allItems;
      }
    }

    public CraftRecipeDescriptor RecipeDesc {
      get { return _recipeDesc; }
      set {
        _recipeDesc = value;

        // The list is cleared after FillSetItem and before FillRequirements, because
        // SetupRequirement only appends; without the clear, entries from a previous recipe would
        // skew the probabilities.
        FillSetItem();

        _bestCraftIngredientsPresented.Clear();
        FillRequirements();
        FillBoosts();
      }
    }

    public void Craft() {
      // The back callback is cleared before the craft tab opens.
      Game.UI.Manager.SetBackCallback(null);
      Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(_recipeDesc);
    }

    private void FillSetItem() {
      var setCroppedId = Game.Data.GetEquipmentItemDescriptor(_recipeDesc.EquipmentDescriptorCroppedId).CroppedSetId;
      Set = StringUtil.IsNullOrEmpty(setCroppedId) ? null : Game.Data.GetEquipmentSetDescriptor(setCroppedId);
      if (Set == null)
        return;

      // Owned set pieces are reduced to distinct cropped ids, so two copies of one component count
      // once.
      var items = Game.State.Inventory.GetEquipmentSetItems().Where(item
        => Set.EquipmentComponentsCroppedIds.Contains(item.CroppedId()))
        .ToList();
      var cropedIdsList = new List<string>();
      items.ForEach(item => {
          if (!cropedIdsList.Contains(item.CroppedId()))
            cropedIdsList.Add(item.CroppedId());
        }
      );

      if (_setItemWidget != null) {
        _setItemWidget.gameObject.SetActive(true);
        var equippedSet = new EquippedSet(setCroppedId) { equippedItems = cropedIdsList };
        // The widget receives the set tier minus one.
        _setItemWidget.Init(equippedSet, Set.Tier - 1);
      }
    }

    private void FillRequirements() {
      _requirementPrefab.gameObject.SetActive(false);
      ResetItems(_requirementsContainer, _requirementPrefab, _recipeDesc.CroppedIngredientIds, SetupRequirement);

      var presentedEquipments = _bestCraftIngredientsPresented.Where(i => i != ItemRarityKind.None).ToList();
      // Example: with five ingredients of which three are owned, only three non-None rarities
      // remain, so percentages stay null.
      _craftingPercents = presentedEquipments.Count < 4
        ? null
        : EquipmentRarityCalculator.GetCraftProbabilities(presentedEquipments);
    }

    private void SetupRequirement(GenericBindableWidget widget, string ingredientId) {
      var itemId = new ItemId(ingredientId);
      widget.SetValue("Icon", IconPreloader.LoadIcon(itemId));
      widget.SetValue("Name", itemId.GetLocalizedName());

      // Ingredients of other kinds get only an icon and name, no Meet flag, and add nothing to the
      // rarity list.
      if (itemId.Kind == ItemKind.Equipment) {
        var bestRarity = HaveEquipment(AllItems, itemId);
        widget.SetValue("Meet", bestRarity != ItemRarityKind.None);

        // The click handler captures bestRarity, so only a missing equipment ingredient opens its
        // own recipe in the craft tab.
        widget.Click = () => {
          if (bestRarity == ItemRarityKind.None) {
            Game.UI.Manager.SetBackCallback(null);
            Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem)
                .Open(Game.Data.GetCraftRecipeDescriptor(itemId.CroppedId));
          }
        };
        
        _bestCraftIngredientsPresented.Add(bestRarity);
      }

      if (itemId.Kind == ItemKind.Material) {
        var bestRarity = HaveMaterial(itemId);
        widget.SetValue("Meet", bestRarity != ItemRarityKind.None);
        _bestCraftIngredientsPresented.Add(bestRarity);
      }
    }

    private void FillBoosts() {
      var desc = Game.Data.GetEquipmentItemDescriptor(RecipeDesc.EquipmentDescriptorCroppedId);

      // Counts callback calls so each widget reads the boost at the same position in every level's
      // list.
      var boost = 0;
      ResetItems(_bonusesContainer, _bonusItemPrefab, desc.Levels[0].ProvidedBoosts, (widget, item) => {
        widget.SetValue("Name", item.GetLocalizedName());

        var isPercent = item.Kind.ToString().EndsWith("Percent");
        // Reads the first six levels of the descriptor, filling Val1 to Val6.
        for (var i = 0; i < 6; i++) {
          var cur = (float)desc.Levels[i].ProvidedBoosts[boost].Value;
          // Percent kinds are stored in tenths: a value of 25 shows as 2.5%.
          widget.SetValue($"Val{i + 1}", isPercent ? $"{cur / 10}%" : $"{cur}");
        }

        ++boost;
      });

      // Rows without a set, or prefabs lacking a set container, stop after the item's own bonuses.
      if (string.IsNullOrEmpty(desc.CroppedSetId) || _setBonusesContainer == null)
        return;

      var set = Game.Data.GetEquipmentSetDescriptor(desc.CroppedSetId);

      // Reset because the same counter was advanced by the item-bonus pass.
      boost = 0;
      ResetItems(_setBonusesContainer, _setBonusItemPrefab, set.Levels[0].ProvidedBoosts, (widget, item) => {
        widget.SetValue("Name", item.GetLocalizedName());
        widget.SetValue("Back", true);
        widget.SetValue("Line", false);

        var isPercent = item.Kind.ToString().EndsWith("Percent");
        for (var i = 0; i < 6; i++) {
          var cur = (float)set.Levels[i].ProvidedBoosts[boost].Value;
          // Set bonuses add a leading plus to percentages, e.g. +2.5%.
          widget.SetValue($"Val{i + 1}", isPercent ? $"+{cur / 10}%" : $"{cur}");
        }

        ++boost;
      });
    }

    /// <summary>
    /// Checks rarities in a fixed order, Legendary first, then Mythic, Epic, Rare, Uncommon,
    /// Common, returning the first with a positive count.
    /// </summary>
    private ItemRarityKind HaveMaterial(ItemId croppedId) {
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Legendary).Str) > 0)
        return ItemRarityKind.Legendary;
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Mythic).Str) > 0)
        return ItemRarityKind.Mythic;
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Epic).Str) > 0)
        return ItemRarityKind.Epic;
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Rare).Str) > 0)
        return ItemRarityKind.Rare;
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Uncommon).Str) > 0)
        return ItemRarityKind.Uncommon;
      if (Game.State.Inventory.Get(croppedId.GetWithRarity(ItemRarityKind.Common).Str) > 0)
        return ItemRarityKind.Common;
      return ItemRarityKind.None;
    }

    /// <summary>
    /// Returns the rarity of the first unequipped matching item in list order; equipped copies are
    /// ignored.
    /// </summary>
    private ItemRarityKind HaveEquipment(IEnumerable<EquipmentItem> items, ItemId croppedId) {
      foreach (var item in items) {
        var cur = new ItemId(item.EquipmentDescriptorWithLevelCroppedId);
        if (cur.CroppedId == croppedId.Str && !item.IsEquipped)
          return cur.Rarity;
      }
      return ItemRarityKind.None;
    }

    /// <summary>
    /// Exposes the current recipe to tutorial code.
    /// </summary>
    public object GetTutorialValue() {
      return _recipeDesc;
    }
  }
}
