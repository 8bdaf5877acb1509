 /*
  * Guides a forge craft of the item named by TutorialSettingsHelper.TutorialCraftItemId, one
  * highlighted control at a time. CanStart gates the step, Start subscribes to tutorial and UI
  * actions, and StartAction handles a forge tab that is already open. Tab openings store the
  * equipment and craft tabs in _tab and _tabItem, which later anchor clicks depend on, so each tab
  * must open before its buttons are clicked. The expected click order is weapon list, item,
  * material slot, rarity, craft, free boost, then window exit. Any anchor, tab or closed UI
  * outside this path calls Finish, which re-enables the list scroll and marks ForgeCraft done.
  */
 using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialForgeCraft1 : MiniTutorialStep
    {
        private CraftRecipeDescriptor _recipe;

        private Forge_EquipmentTab _tab;
        private Forge_CraftItemTab _tabItem;
        /// <summary>
        /// Set once a material is chosen, or at once on PC, so that ProcessForge_CraftItemTab
        /// points at the craft button instead of the material slots.
        /// </summary>
        private bool _itemSelected;
        /// <summary>
        /// Set after the free boost click; it lets the exit anchor click pass without finishing and
        /// makes the following UIClosed count as a success.
        /// </summary>
        private bool _waitForExitButton;
        public bool SuccessFinished = false;
        /// <summary>
        /// Kept so Finish can re-enable the scroll that ScrollToItem disables.
        /// </summary>
        private InfiniteScroll _infiniteScroll;
        public MiniTutorialForgeCraft1(Lifetime lifetime) : base(lifetime) { }

        /// <summary>
        /// When the player already owns equipment, returns false and marks ForgeCraft done. When
        /// research "Tech101" is at level 0, returns false without marking, so the check can pass
        /// later. Otherwise every recipe ingredient must match the CroppedId of some inventory
        /// material; ingredients A and B with only A in stock give false.
        /// </summary>
        public static bool CanStart()
        {
            if (Game.State.Equipment.GetAllItems().Count > 0)
            {
                Game.TutorialManager.MiniTutorialManager.SetStepDone(MiniTutorialKind.ForgeCraft);
                return false;
            }
            if (Game.State.ResearchLab.GetResearch("Tech101").Research.Level == 0)
            {
                return false;
            }
            var recipe = Game.Data.GetCraftRecipeDescriptor(TutorialSettingsHelper.TutorialCraftItemId);
            foreach (var ingridient in recipe.CroppedIngredientIds)
            {
                if (!Game.State.Inventory.GetMaterials().Any(mat => mat.CroppedId.Equals(ingridient)))
                {
                    return false;
                }
            }

            return true;
        }

        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);

            StartAction();
        }

        #region IMiniTutorialStep

        public override void OnTutorialAction(object obj)
        {
            // Big popup clicks are ignored, so they neither advance nor end the step.
            if (obj is TutorialBigPopup)
            {
                return;
            }

            // Relies on _tab, which OnUIAction stores when the equipment tab opens.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeWeapon))
            {
                popup.Hide();
                ProcessListEquipmentTab(_tab);
                return;
            }

            // Ignored because the craft item tab opening, handled in OnUIAction, drives the next
            // step.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeItemCraft))
            {
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeMaterialSlot))
            {
                ChooseMaterial(_tabItem);
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeRaritySlot))
            {
                popup.Hide();
                utils.TryFindButton(_tabItem.transform, TutorialAnchorKind.ButtonForgeSelectRarity, ArrowDirection.ToDown);
                return;
            }

            // Goes back to ProcessForge_CraftItemTab, which now sees _itemSelected and points at
            // the craft button.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeSelectRarity))
            {
                ProcessForge_CraftItemTab(_tabItem);
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeCraft))
            {
                popup.Hide();
                // The arrow waits until FindButton finds the free boost button under the craft tab
                // before pointing at it.
                WaitForTrueThenAction(() => utils.FindButton(_tabItem.transform, TutorialAnchorKind.ButtonBoostFree) != null,
                    () =>
                    {
                        utils.TryFindButton(_tabItem.transform, TutorialAnchorKind.ButtonBoostFree, ArrowDirection.ToDown);
                    });
                return;
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree))
            {
                var res = utils.TryFindButton(Game.UI.Manager.transform,
                    TutorialAnchorKind.ButtonWndExit, ArrowDirection.ToUp);
                _waitForExitButton = true;
                return;
            }

            // Before the boost click this check fails, so an exit click at that point falls
            // through to Finish.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonWndExit) && _waitForExitButton)
            {

                return;
            }

            Finish();
        }
        #endregion

        #region UIActions
        /// <summary>
        /// A tab that was open before Start has already raised its TabOpened event, so the current
        /// tab is handled here; a materials tab only gets an arrow to the equipment tab.
        /// </summary>
        private void StartAction()
        {
            var tab = Game.UI.Manager.GetCurrentTab();

            if (tab is GeneralInfoTab)
            {
                OnUIAction(UIActionKind.TabOpened, tab);
            }
            if (tab is Forge_MaterialsTab)
            {
                ProcessMaterialsTab(tab as Forge_MaterialsTab);
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            // No return follows, but a UIClosed action never enters the TabOpened branch below.
            if (kind == UIActionKind.UIClosed)
            {
                if (_waitForExitButton)
                {
                    SuccessFinished = true;
                }
                Finish();
            }

            if (kind == UIActionKind.TabOpened)
            {
                if (obj is GeneralInfoTab)
                {
                    ProcessGeneralInfoTab(obj as GeneralInfoTab);
                    return;
                }
                if (obj is Forge_EquipmentTab)
                {
                    _tab = obj as Forge_EquipmentTab;
                    ProcessEquipmentTab(_tab);
                    return;
                }
                if (obj is Forge_CraftItemTab)
                {
                    _tabItem = obj as Forge_CraftItemTab;
                    ProcessForge_CraftItemTab(obj as Forge_CraftItemTab);
                    return;
                }

                // Any other tab ends the step.
                Finish();
            }
        }
        #endregion

        #region TabProcessing

        private void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            // Only the forge's info tab continues, with an arrow at the equipment tab header; any
            // other building ends the step.
            if (tab.BuildingType == BuildingType.Forge)
            {
                var wnd = tab.ParentWindow;
                utils.SetArrowToTarget(wnd.GetTabTransform(typeof(Forge_EquipmentTab)), null, false, ArrowDirection.ToUp);
                popup.ShowBigLocaleNoLock("TutorialText_ForgeCraft1");
            }
            else
            {
                Finish();
            }
        }

        private void ProcessEquipmentTab(Forge_EquipmentTab tab)
        {
            _infiniteScroll = tab.InfiniteScroll;
            utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonForgeWeapon, ArrowDirection.ToUp);
            popup.ShowSmallLocale("TutorialText_ForgeCraft2", PopupPosition.Upper);

        }

        private void ProcessMaterialsTab(Forge_MaterialsTab tab)
        {
            var wnd = tab.ParentWindow;
            utils.SetArrowToTarget(wnd.GetTabTransform(typeof(Forge_EquipmentTab)), null, false, ArrowDirection.ToUp);
            popup.ShowSmallLocale("TutorialText_ForgeCraft1", PopupPosition.Bottom);
        }

        /// <summary>
        /// Finds where the recipe's equipment sits in EquipmentData; if it is absent, no handlers
        /// are set. On the next refill the list scrolls to that index, for example 7, and the
        /// handler removes itself so it runs once, then the step waits for the item widget.
        /// Switching the filter to anything but weapons ends the step.
        /// </summary>
        private void ProcessListEquipmentTab(Forge_EquipmentTab tab)
        {
            _infiniteScroll = tab.InfiniteScroll;
            _recipe = Game.Data.GetCraftRecipeDescriptor(TutorialSettingsHelper.TutorialCraftItemId);
            if (tab.EquipmentData.Any(item => item.EquipmentDescriptorCroppedId == _recipe.EquipmentDescriptorCroppedId))
            {
                var index =
                    tab.EquipmentData.FindIndex(item =>
                        item.EquipmentDescriptorCroppedId == _recipe.EquipmentDescriptorCroppedId);

                tab.OnItemsRefilled = () =>
                {
                    Game.CoroutineProvider.StartCoroutine(ScrollToItem(tab.InfiniteScroll, index));
                    tab.OnItemsRefilled = null;
                    WaitForTrueThenAction(() => GetTargetItem(tab, _recipe) != null, null);
                };

                tab.OnFilterChanged = equipmentKind =>
                {
                    if (equipmentKind != (int)EquipmentKind.Weapon)
                    {
                        // stop tutorial
                        Finish();
                    }
                };
            }
        }

        /// <summary>
        /// Waits a frame for the scroll to set up, refreshes content at the index, waits another
        /// frame for items to refill, then disables the scroll so the target row stays put until
        /// Finish enables it.
        /// </summary>
        IEnumerator ScrollToItem(InfiniteScroll scroll, int index)
        {
            // wait for one frame to init scroll
            yield return null;

            scroll.RefreshContent(index);
            // wiat for one frame to get items refilled
            yield return null;

            scroll.enabled = false;
        }

        /// <summary>
        /// Searches the item widgets under ItemsContainer for one whose tutorial value equals the
        /// recipe and, when found, points at its craft button with autorotate on; returning null
        /// keeps the wait in ProcessListEquipmentTab going.
        /// </summary>
        private Transform GetTargetItem(Forge_EquipmentTab tab, CraftRecipeDescriptor recipe)
        {
            var itemTransforms = new List<Forge_EquipmentItem>();
            tab.ItemsContainer.GetComponentsInChildren(itemTransforms);

            if (itemTransforms.Count == 0)
            {
                return null;
            }

            foreach (var it in itemTransforms)
            {
                if (it.GetTutorialValue() == recipe)
                {
                    utils.TryFindButton(it.transform, tab.EquipmentContainer, TutorialAnchorKind.ButtonForgeItemCraft, ArrowDirection.ToUp, true);
                    return it.transform;
                }
            }

            return null;
        }

        /// <summary>
        /// On PC, material selection is skipped and the arrow points down at the craft button.
        /// Elsewhere the arrow points up at it once a material is chosen; before that, the material
        /// slots are set up.
        /// </summary>
        private void ProcessForge_CraftItemTab(Forge_CraftItemTab tab)
        {
            if (Game.IsPCVersion)
            {
                _itemSelected = true;
                popup.ShowSmallLocale("TutorialText_ForgeCraft5", PopupPosition.Upper);
                utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonForgeCraft, ArrowDirection.ToDown);

                return;
            }
            if (_itemSelected)
            {
                utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonForgeCraft, ArrowDirection.ToUp);
            }
            else
            {
                SelectMaterialSlot(tab);
            }
        }

        /// <summary>
        /// Expects _recipe to be set by ProcessListEquipmentTab and slot i to belong to ingredient
        /// i. A slot becomes a clickable anchor with an arrow only when the inventory holds more
        /// than one material with that CroppedId; with one or none there is nothing to choose, so
        /// its anchor kind is none.
        /// </summary>
        private void SelectMaterialSlot(Forge_CraftItemTab tab)
        {
            for (int i = 0; i < _recipe.CroppedIngredientIds.Count; i ++) {
                string ingrId = _recipe.CroppedIngredientIds[i];
                var variants = Game.State.Inventory.GetMaterials().Where(item => item.CroppedId == ingrId);
                Button slot = tab.MaterialsSlots[i];
                var slotAnchor = slot.gameObject.AddComponent<TutorialAnchor>();
                if (variants.Count() > 1)
                {
                    slotAnchor.anchorKind = TutorialAnchorKind.ButtonForgeMaterialSlot;
                    utils.SetArrowToTarget(slot.transform, null, false, ArrowDirection.ToUp);
                }
                else
                {
                    slotAnchor.anchorKind = TutorialAnchorKind.none;
                }
            }
        }

        /// <summary>
        /// Tags every rarity slot so its click reaches OnTutorialAction, then hides the arrow and
        /// shows the next hint.
        /// </summary>
        private void ChooseMaterial(Forge_CraftItemTab tab)
        {
            _itemSelected = true;
            foreach (var rarityButton in _tabItem.MaterialsRaritySlots)
            {
                var buttonAnchor = rarityButton.gameObject.AddComponent<TutorialAnchor>();
                buttonAnchor.anchorKind = TutorialAnchorKind.ButtonForgeRaritySlot;
            }
            arrow.Hide(false);
            popup.ShowSmallLocale("TutorialText_ForgeCraft5", PopupPosition.Bottom);
        }
        #endregion

        /// <summary>
        /// Re-enables the scroll before marking ForgeCraft done, since ScrollToItem may have left
        /// it disabled.
        /// </summary>
        public override void Finish()
        {
            if(_infiniteScroll != null)
            {
                _infiniteScroll.enabled = true;
            }
            SetStepDone(MiniTutorialKind.ForgeCraft);
            arrow.Hide();
            popup.Hide();
            base.Finish();
        }
    }
}
