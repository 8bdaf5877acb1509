/*
 * Shows a short-lived tooltip with an item's name and, for a valid rarity, a colored rarity line
 * beneath it. The three public Show overloads all funnel into the private one. That method sets
 * the text, moves the hint under the given parent and starts a tween. The tween scales and fades
 * the hint in, holds it, fades it out and then destroys the hint's own game object, so each
 * instance is used once.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

using DG.Tweening;

public class GenericItemHint : MonoBehaviour
{
    [SerializeField] private Text _textHint;
    [SerializeField] private CanvasGroup _canvasGroup;

    public void Show(InventoryItem item, Transform parent, float time = 1f)
    {
        Show(item.GetLocalizedName(), item.Rarity, parent, time);
    }

    public void Show(ItemId item, Transform parent, float time = 1f)
    {
        Show(item.GetLocalizedName(), item.Rarity, parent, time);
    }

    public void Show(string localizedName, Transform parent, float time = 1f, ItemRarityKind itemRarity = ItemRarityKind.None)
    {
        Show(localizedName, itemRarity, parent, time);
    }

    private void Show(string itemName, ItemRarityKind itemRarity, Transform parent, float time = 1f)
    {
        _textHint.text = itemName;
        // Rarity None, or any value past Legendary in enum order, gets no second line.
        if (itemRarity != ItemRarityKind.None && itemRarity <= ItemRarityKind.Legendary)
            _textHint.text += $"\n{itemRarity.GetRarityColoredText($"({LocalizationExt.GetLocalizedName(itemRarity)})")}";

        // Passing false keeps the hint's local position and scale relative to the new parent
        // instead of preserving its world placement.
        transform.SetParent(parent, false);

        gameObject.SetActive(true);

        // Starting from zero scale and full transparency lets the tween grow and fade in from
        // nothing.
        transform.localScale = Vector3.zero;
        _canvasGroup.alpha = 0;

        // Scale-up and fade-in run together for 0.15 s, the fade-out waits time seconds and then
        // takes 0.15 s. With time = 1, the object is destroyed about 1.3 s after Show.
        DOTween.Sequence()
            .Append(transform.DOScale(1, 0.15f))
            .Join(_canvasGroup.DOFade(1,  0.15f))
            .Append(_canvasGroup.DOFade(0,  0.15f).SetDelay(time))
            .AppendCallback(() => Destroy(gameObject));
    }
}
