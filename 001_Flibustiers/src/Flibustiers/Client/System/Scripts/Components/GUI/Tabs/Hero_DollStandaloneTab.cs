/*
 * A hero doll view that shows its sub-screens inside its own container instead of opening them as
 * separate windows. GetActiveTab is the single path for this. It hides everything already in the
 * container, fetches the requested tab from Game.UI, stores any tab data in the parent window's
 * history, reparents the tab into the container and activates it. _activeWindow remembers the last
 * sub-screen so that reactivation restores it. Closing resets it to the skills screen.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Hero_DollStandaloneTab : Hero_DollTab
    {
        [SerializeField] private RectTransform _windowContainer;

        /// <summary>
        /// Last sub-screen shown in the container; restored on activation and reset to
        /// HeroSkillsUnion on close.
        /// </summary>
        private WindowId _activeWindow = WindowId.HeroSkillsUnion;

        protected override void ActivateCore(object data)
        {
            base.ActivateCore(data);
            // The remembered sub-screen is reopened after the base doll activation, and bindings
            // are refreshed afterwards.
            GetActiveTab(_activeWindow);
            MakeBindReadyAndRebindAll();
        }

        protected override void OnClose()
        {
            _activeWindow = WindowId.HeroSkillsUnion;
            base.OnClose();
        }

        public ATab GetActiveTab(WindowId windowId, object tabData = null, int tabIndex = 0)
        {
            // Every child is hidden before the lookup, so if the tab cannot be found the container
            // is left empty and _activeWindow keeps its previous value.
            foreach (var t in _windowContainer.GetChildren())
            {
                t.gameObject.SetActive(false);
            }
            
            ATab tab = Game.UI.GetTab(windowId, tabIndex);

            if (tab == null)
                return null;

            // Data is written only when supplied, so a call without data leaves whatever the
            // history already holds; it is set before the tab is activated.
            if (tabData != null)
            {
                ParentWindow.HistoryData.Data = tabData;
            }

            tab.SetParentWindow(ParentWindow, _windowContainer, false);

            tab.Activate();

            _activeWindow = windowId;
            return tab;
        }

        public override void ChangeSkin()
        {
            GetActiveTab(WindowId.HeroChangeSkin);
        }

        public override void ChangeName()
        {
            Game.UI.OpenPopup(PopupId.HeroChangeNamePopup);
        }
        
        public override void OpenSkills()
        {
            GetActiveTab(WindowId.HeroSkillsUnion);
        }

        public override void OpenBonuses()
        {
            GetActiveTab(WindowId.HeroBonuses);
        }
        
        public override void OpenXp()
        {
            // At max level the XP shop is not opened and the click does nothing.
            if (_hero.IsMaxLevelReached())
                return;
            
            GetActiveTab(WindowId.PurchaseShopItems, ShopKind.Xp);
        }

        public override void OpenEnergy()
        {
            GetActiveTab(WindowId.PurchaseShopItems, ShopKind.Energy);
        }
        
        public override void EquipSlot(int slot)
        {
            EquipmentKind kind = SlotToEquipmentKind(slot);
            EquipmentSlot equipmentSlot = SlotIndexToEquipmentSlot(slot);

            // With items of that kind available, the player's own doll opens the item list, while
            // another player's doll shows info for that player's equipped item in this slot.
            if (GetEquipmentItems(kind).Any())
            {
                if (IsSelf)
                {
                    GetActiveTab(WindowId.EquipmentItems, kind);
                }
                else
                {
                    
                    // FirstOrDefault picks the first equipped item whose category matches the
                    // slot, taken from _userStats rather than the local inventory.
                    Game.UI.GetTab<Equipment_ItemInfoTab>(WindowId.EquipmentItemInfo).OpenInfo(_userStats.EquippedGear.EquipmentItem.FirstOrDefault(item => item.IsInCategory(equipmentSlot)));
                }
            }
            else
            {
                // With no items of that kind, only the player's own doll reacts, by offering the
                // forge; another player's doll does nothing.
                if (IsSelf)
                {
                    
                    // The kind's display name is looked up with the key kind + "_Name" and
                    // inserted into the no-equipment message.
                    string bodyText = string.Format(I2.Loc.ScriptLocalization.HeroNoEquipmentContent,
                        I2.Loc.ScriptLocalization.Get(kind + "_Name"));
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = bodyText,
                        Title = I2.Loc.ScriptLocalization.AttentionTitle,
                        AcceptEvent = () => Game.UI.GetTab<Forge_EquipmentTab>(WindowId.Forge, 2).Open(kind)
                    });
                }
            }
        }
        
    }
}
