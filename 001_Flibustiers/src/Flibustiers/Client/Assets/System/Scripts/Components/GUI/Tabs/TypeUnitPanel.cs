/*
 * Shows a set of combat units of one kind, with that kind's icon and localized name. Init stores
 * the caller's list as is, without copying it, takes the kind from the first unit, and rebinds.
 * SetupTroops then fills each row with the unit, the player's total amount of that unit, and
 * whether it matches the active unit passed to Init.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using GameObject = UnityEngine.GameObject;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public class TypeUnitPanel : APropertyBindableBehaviour
  {
    private CombatUnitKind _unitType;
    private CombatUnitType _activeCell;
    private List<CombatUnitType> _unitList = new List<CombatUnitType>();

    [Bindable]
    private AsyncSprite Image { get;  set; }

    [Bindable]
    public Binding.Collection Troops
    {
      get
      {
        return _unitList.Count == 0 ? Binding.Collection.Default : new Binding.Collection(_unitList);
      }
    }

    [Bindable]
    private string TypeName
    {
      get
      {
        // The localization key is the enum name plus "_name", for example "HeavyCavalry_name".
        return I2.Loc.ScriptLocalization.Get($"{_unitType}_name");
      }
    }
    public void Init(List<CombatUnitType> units, CombatUnitType activeCell)
    {
      _activeCell = activeCell;
      // An empty list, or a null first entry, falls back to HeavyCavalry, so the name and icon
      // still resolve.
      _unitType = units.FirstOrDefault()?.Kind ?? CombatUnitKind.HeavyCavalry;
      _unitList = units;
      Image = _unitType.LoadIcon(); 
      MakeBindReadyAndRebindAll();
    }

    public void SetupTroops(GameObject obj, object data, bool isNew)
    {
      var unit = data as CombatUnitType;
      var troop = obj.GetComponent<TroopItemSmall>();
      if (unit != null && troop != null)
      {
        var button = troop.GetComponent<Button>();
        // Each row's button is re-enabled when it is set up, because row objects can be reused.
        button.interactable = true;
        ulong? amount = Game.State.UserArmy.GetTotalAmount(unit);

        // object.Equals handles a null _activeCell without throwing; in that case no row is
        // marked.
        troop.Initialize(unit, amount, object.Equals(unit, _activeCell));
      }
    }
  }
}
