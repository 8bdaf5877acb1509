/*
 * Builds the troop-loss block of a report. It writes a colored "lost/total" line and a loss
 * fraction slider, then creates one PersonalReportTroopItem per army troop from the template into
 * the container. Init sorts loss.Troops in place, so the caller's ArmyDelta is reordered. Hero
 * rows are paired with losses by list position, and all other rows by matching unit type.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportLossTroops : MonoBehaviour
{
    [SerializeField] private Color _colorNormal;
    [SerializeField] private Color _colorDefault;
    [SerializeField] private Color _colorLoss;
    [SerializeField] private Text _textLoss;
    [SerializeField] private Slider _sliderLoss;
    [SerializeField] private PersonalReportTroopItem _item;
    [SerializeField] private Transform _itemsContainer;
    [Space(5)]
    [SerializeField] private Transform _lossGroup;
    [SerializeField] private Transform _noLossGroup;

    public void Init(ArmyState army, ArmyDelta loss, bool showTotal = true)
    {
        // Absolute values are summed, so negative deltas count as losses: deltas -30 and -20 give
        // 50.
        ulong lossSum = (ulong)loss.Troops.Select(t => Mathf.Abs(t.Delta)).Sum();

        // The sort is descending by Delta, so -5 comes before -30. The hero branch below reads
        // this order by index.
        loss.Troops.Sort((d1, d2) => d2.Delta.CompareTo(d1.Delta));

        if (_lossGroup != null)
        {
            _lossGroup.gameObject.SetActive(lossSum != 0);
        }

        if (_noLossGroup != null)
        {
            _noLossGroup.gameObject.SetActive(lossSum == 0);
        }

        ulong totalSurvive = army.Count;

        // Survivors plus losses: an army count of 150 with 50 lost shows "50/200". With showTotal
        // false the total is "?", and the check on the next lines colors it with the default
        // color.
        string total = showTotal ? (totalSurvive + lossSum).ToCommaString() : "?";
        _textLoss.text = string.Format("<color={0}>{1}/</color><color={2}>{3}</color>",
            lossSum > 0 ? _colorLoss.ToRGBHex() : _colorDefault.ToRGBHex(),
            lossSum.ToCommaString(),
            total == "?" ? _colorDefault.ToRGBHex() : _colorNormal.ToRGBHex(),
            total);

        // With the numbers above the slider is 50 / 200 = 0.25, and it stays empty when totals are
        // hidden.
        _sliderLoss.value = showTotal ? ((float)lossSum / (totalSurvive + lossSum)) : 0f;

        // Заполняем юнитами
        for (int i = 0; i < army.Troops.Count; i++)
        {
            var surviveTroop = army.Troops[i];

            CombatUnitType unitType = surviveTroop.CombatUnitType;
            ulong survive = surviveTroop.Amount;
            ulong troopLoss = 0;

            // A hero row takes the loss entry at the same index, and the unit type shown comes
            // from that loss entry rather than from the survivor.
            if (surviveTroop.CombatUnitType.Kind == CombatUnitKind.Hero)
            {
                if (i < loss.Troops.Count)
                {
                    var lossTroop = loss.Troops[i];
                    unitType = lossTroop.CombatUnitType;
                    troopLoss = (ulong)Mathf.Abs(lossTroop.Delta);
                }
            }
            else
            {
                var lossTroop = loss.Troops.Find(l => l.CombatUnitType.Equals(unitType));

                if (lossTroop != null)
                {
                    troopLoss = (ulong)Mathf.Abs(lossTroop.Delta);
                }
            }

            if (showTotal)
            {
                // When totals are shown, a troop is skipped only if the whole army count is zero
                // and this troop lost nothing.
                if (army.Count == 0 && troopLoss == 0)
                    continue;
            }

            // Items are appended to whatever the container already holds.
            var item = Instantiate(_item, _itemsContainer, false);
            item.gameObject.SetActive(true);
            item.Init(unitType, survive, troopLoss, showTotal);
        }
    }
}
