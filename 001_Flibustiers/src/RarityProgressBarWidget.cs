/*
 * Sizes a horizontal bar of layout elements by rarity chances. Slot i-1 of the array is tied to
 * ItemRarityKind value i. A kind with a non-zero chance is shown with flexibleWidth equal to its
 * chance, so the visible slots split the width in proportion to their chances. Absent or zero
 * kinds are hidden.
 */
using Binding;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RarityProgressBarWidget : APropertyBindableBehaviour
{
    [SerializeField]
    private LayoutElement[] _rarityArray;

    public virtual void Init(Dictionary<ItemRarityKind, double> rarityChances)
    {
        if (rarityChances == null)
        {
            // For a null dictionary, each element is briefly activated so its width can be reset
            // to 0, and then hidden.
            _rarityArray.ToList().ForEach(elemnt => {
                elemnt.gameObject.SetActive(true);
                elemnt.flexibleWidth = 0f;
                elemnt.gameObject.SetActive(false);
            });

            return;
        }

        for (int i = 1; i < _rarityArray.Length + 1; i++)
            if (rarityChances.ContainsKey((ItemRarityKind)i) &&  rarityChances[(ItemRarityKind)i] != 0)
            {
                _rarityArray[i - 1].gameObject.SetActive(true);
                _rarityArray[i - 1].flexibleWidth = (float)rarityChances[(ItemRarityKind)i];
            }
            else
            { 
                _rarityArray[i - 1].gameObject.SetActive(false);
            }
    }
}
