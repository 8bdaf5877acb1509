/*
 * Round variant of the rarity bar, driven by filled images instead of layout widths. Each visible
 * image gets the running total of the chances up to and including its rarity, so stacked images
 * draw consecutive arcs. For example, chances 0.5, 0.3 and 0.2 give fill amounts 0.5, 0.8 and 1.0.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RarityRoundProgressBarWidget : RarityProgressBarWidget
{
    [SerializeField]
    private Image[] _imagesArray;

    public override void Init(Dictionary<ItemRarityKind, double> rarityChances)
    {
        if (rarityChances == null)
        {
            // For a null dictionary, every image stays active with an empty fill.
            _imagesArray.ToList().ForEach(elemnt => {
                elemnt.gameObject.SetActive(true);
                elemnt.fillAmount = 0f;
            });

            return;
        }

        double lastFillAmount = 0;
        for (int i = 1; i < _imagesArray.Length + 1; i++)
            if (rarityChances.ContainsKey((ItemRarityKind)i) &&  rarityChances[(ItemRarityKind)i] != 0)
            {
                // The running total only grows on non-zero kinds, so a hidden slot adds nothing to
                // the fills after it.
                lastFillAmount += rarityChances[(ItemRarityKind)i];
                _imagesArray[i - 1].gameObject.SetActive(true);
                _imagesArray[i - 1].fillAmount = (float)lastFillAmount;
            }
            else
            { 
                _imagesArray[i - 1].gameObject.SetActive(false);
            }
    }
}
