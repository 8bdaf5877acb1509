/*
 * Draws the chance wheel as filled copies of a template image, one per rarity, laid out by
 * decreasing angle from _startAngle. Each slice's start and end angle is recorded by rarity.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusChanceWheel : MonoBehaviour
{
    [SerializeField] private Image _rarityItemBlank;

    [SerializeField] private Transform _arrow;

    private Dictionary<ItemRarityKind, float[]> _rarityAngles =
        new Dictionary<ItemRarityKind, float[]>();

    private float _startAngle;

    private ItemRarityKind _currentRarity;

    public void Init(List<ChestSpinProbability> chances)
    {
        _rarityAngles = new Dictionary<ItemRarityKind, float[]>();
        var startAngle = _startAngle;
        foreach (var prob in chances)
        {
            var rarityItemBlank = Instantiate(
                _rarityItemBlank,
                _rarityItemBlank.transform.parent,
                false
            );
            rarityItemBlank.gameObject.SetActive(true);

            // For example, a probability of 0.25 gives 0.25 × 100 × 3.6 = 90 degrees and a fill of
            // 0.25. Starting at 0, that slice spans 0 to -90 and the next slice starts at -90.
            // Probabilities that sum to 1 close the circle.
            var part = (float)prob.Probability * 100 * 3.6f;
            rarityItemBlank.color = Game.UI.GetRarityColor(
                (ItemRarityKind)prob.RarityLevel
            );
            rarityItemBlank.fillAmount = part / 360f;
            rarityItemBlank.transform.localEulerAngles = new Vector3(0, 0, startAngle);
            _rarityAngles[(ItemRarityKind)prob.RarityLevel] =
                new float[] { startAngle, startAngle - part };
            startAngle -= part;
        }
    }
}
