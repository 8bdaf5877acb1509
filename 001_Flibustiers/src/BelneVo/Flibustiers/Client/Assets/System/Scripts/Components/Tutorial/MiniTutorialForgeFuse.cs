/*
 * Teaches fusing materials in the forge when the inventory holds at least four of one material.
 * Start only subscribes, so nothing shows until a forge tab opens. The info tab points at the
 * materials tab, and the materials tab waits for FindItemForFuse to highlight a widget. Clicking
 * that widget moves the arrow to the fuse button, clicking any other widget ends the step, and the
 * fuse click finishes it as a success. Closing a UI or opening any other tab also calls Finish,
 * which marks ForgeFuse done and clears targetItem.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialForgeFuse : MiniTutorialStep
    {
        /// <summary>
        /// Widget picked by FindItemForFuse; Finish clears it so that widget's click handler does
        /// nothing afterwards.
        /// </summary>
        private GenericItemWidget targetItem = null;
        public bool SuccessFinished;
        public MiniTutorialForgeFuse(Lifetime lifetime) : base(lifetime) { }

        /// <summary>
        /// True when any material has a Count of 4 or more, so counts 3 and 5 give true; when none
        /// does, ForgeFuse is marked done.
        /// </summary>
        public static bool CanStart()
        {
            bool res = Game.State.Inventory.GetMaterials().Any(item => item.Count >= 4);
            if (!res)
            {
                Game.TutorialManager.MiniTutorialManager.SetStepDone(MiniTutorialKind.ForgeFuse);
            }
            return res;
        }

        public override void Start()
        {
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
        }

        #region IMiniTutorialStep

        /// <summary>
        /// Only the fuse button matters here; other anchor clicks are ignored rather than ending
        /// the step.
        /// </summary>
        public override void OnTutorialAction(object obj)
        {

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonForgeFuse))
            {
                SuccessFinished = true;
                arrow.Hide(false);
                popup.Hide();
                Finish();
                return;
            }
        }
        #endregion

        #region UIActions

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
                    return;
                }
                if (obj is Forge_MaterialsTab)
                {
                    ProcessMaterialsTab(obj as Forge_MaterialsTab);
                    return;
                }

                Finish();
            }

           
        }
        #endregion

        #region TabProcessing

        private void ProcessGeneralInfoTab(GeneralInfoTab tab)
        {
            if(tab.BuildingType == BuildingType.Forge)
            {
                var wnd = tab.ParentWindow;
                // The PC build points at the standalone materials tab type instead.
                if (Game.IsPCVersion) {
                    utils.SetArrowToTarget(wnd.GetTabTransform(typeof(Forge_MaterialsStandaloneTab)), null, false, ArrowDirection.ToUp);
                }
                else
                {
                    utils.SetArrowToTarget(wnd.GetTabTransform(typeof(Forge_MaterialsTab)), null, false, ArrowDirection.ToUp);
                }
                popup.ShowBigLocaleNoLock("TutorialText_FuseItems1");
            }
            else
            {
                Finish();
            }
        }
        private void ProcessMaterialsTab(Forge_MaterialsTab tab)
        {
            popup.Hide();
            // Hides the info tab's popup, then waits until FindItemForFuse returns a widget.
            WaitForTrueThenAction(() => FindItemForFuse(tab) != null, null);
            popup.ShowSmallLocale("TutorialText_FuseItems2", PopupPosition.Upper);
        }
        #endregion

        /// <summary>
        /// For each material widget, looks up the inventory entry whose Itemid equals the widget's
        /// tutorial value as a string, and picks the first with a Count of 4 or more. That widget
        /// gets the arrow, with the materials viewport passed along, and a click handler that
        /// points at the fuse button while targetItem is still set.
        /// </summary>
        private GenericItemWidget FindItemForFuse(Forge_MaterialsTab materialsTab)
        {
            var widgets = new List<GenericItemWidget>();
            materialsTab.GetComponentsInChildren<GenericItemWidget>(widgets);
            foreach (var item in widgets)
            {
                var itemData = Game.State.Inventory.GetMaterials().Find(i => i.Itemid == item.GetTutorialValue().ToString());
                if (itemData.Count >= 4)
                {
                    utils.SetArrowToTarget(item.transform, materialsTab.MaterialsViewport, false, ArrowDirection.ToUp);
                    item.Click += () =>
                    {
                        if (targetItem == null)
                        {
                            return;
                        }
                        utils.TryFindButton(materialsTab.transform, TutorialAnchorKind.ButtonForgeFuse, ArrowDirection.ToUp);
                    };
                    targetItem = item;
                    break;
                }
            }

            // set finish on click for other items
            if (targetItem != null)
            {
                widgets.ForEach(i =>
                {
                    if (i != targetItem)
                    {
                        i.Click += Finish;
                    }
                });
            }
            return targetItem;
        }

        /// <summary>
        /// Clearing targetItem turns the fuse-button click handler from FindItemForFuse into a
        /// no-op.
        /// </summary>
        public override void Finish()
        {
            SetStepDone(MiniTutorialKind.ForgeFuse);
            targetItem = null;
            arrow.Hide(false);
            popup.Hide();
            base.Finish();
        }
    }
}
