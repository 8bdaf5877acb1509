using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  /// <summary>
  /// The troops tab of the wide barracks window: the troop list with the unit panel beside it,
  /// so a unit's info, training or dismissal opens in this tab instead of the unit info window.
  /// </summary>
  public class TroopsStandaloneTab : TroopsTab
  {
    [SerializeField]
    private CombatUnitInfo _unitInfo;

    public void OpenInfo(CombatUnitType unitType)
    {
      Open();
      _unitInfo.ShowInfo(unitType);
    }

    public void OpenForDismiss(CombatUnitType unitType)
    {
      Open();
      _unitInfo.ShowForDismiss(unitType);
    }

    public void OpenForTrain(CombatUnitType unitType)
    {
      Open();
      _unitInfo.ShowForTrain(unitType);
    }
  }
}
