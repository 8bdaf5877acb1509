/*
 * Guides the player to the gem inlay tab of the workshop. The step may start only when some
 * equipment exists and no gem is inserted anywhere. It then reacts to tab-open events by pointing
 * the tutorial arrow at the inlay tab, then at the category button matching the first equipment
 * item, then at that category's first item, and finally by showing a locked popup on the item info
 * tab. The category button is tagged with a tutorial anchor, and its click arrives through
 * OnTutorialAction, which replays the open items tab as a TabOpened event. Closing any UI, an
 * unexpected tab, a second general info tab or any other tutorial action finishes the step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    internal class MiniTutorialWorkshop : MiniTutorialStep
    {
        /// <summary>
        /// Remembers the first general info tab seen; a second TabOpened for one finishes the step.
        /// </summary>
        GeneralInfoTab _generalInfoTab;

        public MiniTutorialWorkshop(Lifetime lifetime) : base(lifetime)
        {
        }

        public static bool CanStart()
        {
            // Returns false with no equipment at all, and false as soon as any inserted-gem entry
            // has a GemId; items whose InsertedGems is null count as gem-free.
            var equipments = Game.State.Equipment.GetAllItems();
            if (equipments.Count == 0)
            {
                return false;
            }
            foreach (var equipment in equipments)
            {
                if (equipment.InsertedGems == null)
                    continue;
                foreach(var gemId in equipment.InsertedGems)
                {
                    if(gemId.GemId != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
        }

        public override void OnTutorialAction(object obj)
        {
            // The big popup reports itself as a tutorial action from its own Hide, so that event
            // is ignored here instead of ending the step.
            if (obj is TutorialBigPopup)
            {
                return;
            }
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonEquipmentCategory))
            {
                var tab = UnityEngine.Object.FindObjectOfType<Equipment_ItemsTab>();
                if (tab != null)
                {
                    OnUIAction(UIActionKind.TabOpened, tab);
                }
                return;
            }
            Finish();
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            if (kind == UIActionKind.UIClosed)
            {
                Finish();
            }

            if (kind == UIActionKind.TabOpened)
            {
                if (obj is GeneralInfoTab)
                {
                    ProcessGeneralInfoTab(obj as GeneralInfoTab);
                }
                else if (obj is Workshop_InlayTab)
                {
                    popup.Hide();
                    Game.CoroutineProvider.StartCoroutine(ProcessWorkshop_InlayTab(obj as Workshop_InlayTab));
                }
                else if (obj is Equipment_ItemsTab)
                {
                    popup.Hide();
                    ProcessEquipment_ItemsTab(obj as Equipment_ItemsTab);
                }
                else if (obj is Equipment_ItemInfoTab)
                {
                    popup.Hide();
                    ProcessEquipment_ItemInfoTab(obj as Equipment_ItemInfoTab);
                }
                else
                {
                    popup.Hide();
                    Finish();
                }
            }
        }

        void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            if (_generalInfoTab != null)
            {
                Finish();
                return;
            }
            _generalInfoTab = tab;
            var window = tab.ParentWindow;
            popup.ShowBigLocaleNoLock("TutorialText_WorkshopCraft1");

            utils.SetArrowToTarget(window.GetTabTransform(typeof(Workshop_InlayTab)), null, false, ArrowDirection.ToUp);
        }

        IEnumerator ProcessWorkshop_InlayTab(Workshop_InlayTab tab)
        {
            yield return null;
            yield return null;

            // First() throws on an empty list; CanStart returns false in that case.
            var item = Game.State.Equipment.GetAllItems().First();
            var descriptor = Game.Data.GetEquipmentItemDescriptor(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId);
            var kind = descriptor.EquipmentSlot.ToEquipmentKind();
            // Other category buttons get a none anchor and only the matching one is tagged
            // ButtonEquipmentCategory, the kind OnTutorialAction checks for; a null button is
            // skipped.
            foreach (EquipmentKind category in Enum.GetValues(typeof(EquipmentKind)))
            {
                if (category == kind)
                    continue;
                var otherCategoryButton = tab.GetCategoryButton(category);
                if (otherCategoryButton == null)
                    continue;
                SetTutorialAnchor(otherCategoryButton, TutorialAnchorKind.none);
            }

            var targetButton = tab.GetCategoryButton(kind);
            SetTutorialAnchor(targetButton, TutorialAnchorKind.ButtonEquipmentCategory);

            utils.SetArrowToTarget(targetButton, null, false, ArrowDirection.ToUp);
        }

        void SetTutorialAnchor(Transform target, TutorialAnchorKind kind)
        {
            // Adds a new TutorialAnchor component on each call rather than reusing an existing
            // one.
            var anchor = target.gameObject.AddComponent<TutorialAnchor>();
            anchor.anchorKind = kind;
        }

        void ProcessEquipment_ItemsTab(Equipment_ItemsTab tab)
        {
            // Takes the first item widget found under the container; with none, the arrow is not
            // moved.
            var item = tab.ItemsContainer.GetComponentInChildren<Equipment_ItemWidget>();
            if (item != null)
            {
                var icon = item.GetComponentInChildren<AsyncImage>();
                utils.SetArrowToTarget(icon.transform, tab.ItemsContainer.parent, false, ArrowDirection.ToUp);
            }
        }

        void ProcessEquipment_ItemInfoTab(Equipment_ItemInfoTab tab)
        {
            arrow.Hide(false);
            popup.ShowSmallLocale("TutorialText_ForgeCraft4", PopupPosition.Bottom);
            lockImage.Lock();
            // The step ends on the next click anywhere on the lock image.
            lockImage.OnClickLictener = (data) =>
            {
                lockImage.Hide();
                Finish();
            };
        }

        public override void Finish()
        {
            // Marks the step done before hiding the arrow and popup and handing over to the base
            // Finish.
            SetStepDone(MiniTutorialKind.WorkshopInsertGem);
            arrow.Hide(false);
            popup.Hide();
            base.Finish();
        }
    }
}
