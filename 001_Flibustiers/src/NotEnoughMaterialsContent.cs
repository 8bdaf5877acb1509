/*
 * Popup shown when the player lacks materials. Each button opens a different screen where
 * materials can be earned or bought: quests, watchtower farmlands or monsters, the treasure store
 * or the hero house.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class NotEnoughMaterialsContent : PopupContent
{
    public override void Open(object data = null)
    {
        base.Open(data);
    }

    public void GoToQuests()
    {
        Game.UI.GetTab(WindowId.Quests, 2).Open();
    }

    public void GoToWatchtower_Locations()
    {
        Game.UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open(ELocationType.Farmlands);
    }

    public void GoToShopItems()
    {
        // Opens the treasure category with the first material chest selected; First throws if
        // MaterialChestIds is empty.
        Game.UI.GetTab<HeroStoreInventoryTab>(WindowId.ItemsStore, 0).Open(HeroStoreInventoryTab.CategoryKind.Treasure, HeroStoreInventoryTab.MaterialChestIds.First());            
    }

    public void GoToWatchtower_Monsters()
    {
        Game.UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open(ELocationType.Invader);
    }
    
    public void GoToHeroHouse()
    {
        Game.UI.GetTab(WindowId.HeroHouseWide, 1).Open();
    }
}
