using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the army section of a personal report: one PersonalReportTroopItem per troop, each showing
/// unit type, amount and loss. army.Count chooses between the troop container and the no-army
/// placeholder. Losses come from the optional ArmyDelta, and are matched differently for heroes and
/// for other units.
/// </summary>
public class PersonalReportArmyInfo : MonoBehaviour
{
    [SerializeField] private Text _textTitle;
    [SerializeField] private Transform _container;
    [SerializeField] private PersonalReportTroopItem _item;
    [SerializeField] private Transform _noArmyTransform;
    
    public void Init(ArmyState army, ArmyDelta loss)
    {
        _noArmyTransform.gameObject.SetActive(army.Count == 0);
        _container.gameObject.SetActive(army.Count != 0);

        for (int i = 0; i < army.Troops.Count; i++)
        {
            Troop troop = army.Troops[i];

            CombatUnitType unitType = troop.CombatUnitType;
            ulong amount = troop.Amount;
            ulong lossAmount = 0;

            // Hero troops take the loss entry at the same index, and also take that entry's unit
            // type. This happens only when that index exists in loss.Troops.
            if (troop.CombatUnitType.Kind == CombatUnitKind.Hero)
            {
                if (loss != null && i < loss.Troops.Count)
                {
                    TroopDelta troopLoss = loss.Troops[i];
                    unitType = troopLoss.CombatUnitType;
                    lossAmount = (ulong) Mathf.Abs(troopLoss.Delta);
                }
            }
            else
            {
                // Other units look up the first loss entry with an equal CombatUnitType. With no
                // loss data, or no match, the loss stays 0.
                TroopDelta troopLoss = loss?.Troops.Find(l => l.CombatUnitType.Equals(unitType));
                if (troopLoss != null)
                {
                    // The delta's absolute value is used, so a delta of -35 shows a loss of 35.
                    lossAmount = (ulong) Mathf.Abs(troopLoss.Delta);
                }
            }

            // The template is cloned into the container and activated, so the template itself can
            // stay inactive. Each call adds one new item per troop.
            PersonalReportTroopItem resultUnitItem = Instantiate(_item, _container, false);
            resultUnitItem.gameObject.SetActive(true);
            resultUnitItem.Init(unitType, amount, lossAmount);
        }
    }
}
