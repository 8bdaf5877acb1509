/*
 * Builds one category item for each ResearchVisualGroup value and rebuilds the whole list whenever
 * the research lab reports a change, for as long as the tab's Lifetime lasts. Each item gets a
 * TutorialAnchor whose kind is chosen from its group. InitResearchVisualGroupForTutorial greys out
 * and disables the button of every item except the requested group's, and returns that group's
 * button transform for the tutorial to point at.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
public class ResearchCategoriesTab : AnItemsTab
{
    [SerializeField]
    private GameObject _effectPrefab;
    [SerializeField]
    private ResearchCategoriesTabItem _itemPrefab;


    protected override void ActivateCore(object data)
    {
        // The changed research passed to the listener is ignored, so any change in the lab
        // triggers a full rebuild of every category item.
        Flibustiers.Client.Assets.System.Core.Game.State.ResearchLab.ListenResearchesChange(Lifetime,
            item => FillCategoriesItems());
        FillCategoriesItems();
    }

    protected void FillCategoriesItems()
    {
        // Clearing first stops each rebuild from adding a second copy of every item.
        ClearContainer(_itemsContainer);
         List<ResearchVisualGroup> list = new List<ResearchVisualGroup>();
         // Enum.GetValues returns the values sorted by their numeric value, so items appear in
         // that order rather than in declaration order.
         foreach (ResearchVisualGroup item in Enum.GetValues(typeof(ResearchVisualGroup)))
         {
             list.Add(item);
         }

        FillItems(_itemPrefab, list, InitCategorieItem);
    }

    protected virtual void InitCategorieItem(ResearchCategoriesTabItem item, ResearchVisualGroup categorie)
    {
        item.Init(categorie);

        // Groups missing from the switch below still get an anchor, left with the default
        // anchorKind.
        var action = item.gameObject.AddComponent<TutorialAnchor>();

        switch (categorie){
            case ResearchVisualGroup.Economy:
                action.anchorKind = TutorialAnchorKind.AcademyEconomic;
                break;
            case ResearchVisualGroup.Espionage:
                action.anchorKind = TutorialAnchorKind.AcademySpy;
                break;
            case ResearchVisualGroup.Invaders:
                action.anchorKind = TutorialAnchorKind.AcademyInviders;
                break;
            case ResearchVisualGroup.Military:
                action.anchorKind = TutorialAnchorKind.AcademyMilitary;
                break;
            case ResearchVisualGroup.Research:
                action.anchorKind = TutorialAnchorKind.AcademyLearning;
                break;
            case ResearchVisualGroup.Beast:
                action.anchorKind = TutorialAnchorKind.AcademyBeasts;
                break;
        }            
    }
    
    /// <summary>
    /// With the default null argument, no item's group is equal to it, so every button is disabled
    /// and greyed and the method returns null.
    /// </summary>
    public Transform InitResearchVisualGroupForTutorial(ResearchVisualGroup? categorie = null)
    {
        Transform rtPlatform = null;
     
        var categorieItems = new List<ResearchCategoriesTabItem>();
        // Passing true includes inactive items, so hidden items are also greyed.
        _itemsContainer.gameObject.GetComponentsInChildren(true, categorieItems);
        foreach (var categorieItem in categorieItems)
        {

            var button = categorieItem.gameObject.GetComponentInChildren<Button>();
            if (button != null)
            {
                // Nothing here restores the color or interactable state of items greyed out
                // earlier.
                if (categorieItem.ResearchGroup != categorie)
                {
                    button.interactable = false;
                    var imgs = categorieItem.GetComponentsInChildren<Image>();
                    foreach (var img in imgs)
                    {
                        img.color = Color.gray;
                    }

                }
            }
                 

           
            if (button != null)
            {
                if (categorieItem.ResearchGroup == categorie)
                {
                    // If several items share the requested group, the last one found is returned.
                    rtPlatform = button.transform;
                }
            }
     
        }

       

        return rtPlatform;
    }

}
}
