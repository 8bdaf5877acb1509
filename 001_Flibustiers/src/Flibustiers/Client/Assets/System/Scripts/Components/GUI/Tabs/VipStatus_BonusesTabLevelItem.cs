/*
 * Shows one VIP level: its number, the points still needed to reach it, the timer if it is the
 * player's current active level, and a collapsible list of its non-zero boosts. Setting VipLevel
 * stores the descriptor, marks the item active only while VIP status is on and the levels match,
 * and rebinds. ShowOrHideDetails flips the open state, creates or destroys the boost widgets, and
 * rebinds so the arrow rotation updates.
 */
using BelneVo.Flibustiers.Common.Api;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public class VipStatus_BonusesTabLevelItem : APropertyBindableBehaviour
  {
    [SerializeField] private Transform _itemsContainer;
    [SerializeField] private BoostItemWidget _itemBonusDescriptionPrefab;
    [SerializeField] private string localeLevel = string.Empty;
    [SerializeField] private string localeLevelRequirements = string.Empty;

    private VipLevelDescriptor _vipLevel;
    private bool _detailsIsOpened = false;

    [Bindable]
    private string Level => _vipLevel.Level.ToString();

    [Bindable]
    private string LevelDescription => string.Format(I2.Loc.ScriptLocalization.Get(localeLevel) + "{0}   {1}", _vipLevel.Level.ToCommaString(), GetNeededVipPoints());

    public VipLevelDescriptor VipLevel
    {
      set
      {
        // A null value is ignored, and the item keeps its previous level.
        if (value != null)
        {
          _vipLevel = value;
          // When VIP status is off, VipStatusIsActive is not touched and keeps its earlier value,
          // which is false on a freshly created item.
          if(Game.State.VipStatusManager.VipStatusIsActive)
          {
            VipStatusIsActive = value.Level == Game.State.VipStatusManager.GetState().VipLevel;
          }
          MakeBindReadyAndRebindAll();
        }
      }
    }

    [Bindable]
    private bool VipStatusIsActive { get; set; }

    [Bindable]
    private string VipStatusTimer
    {
      get
      {
        if (VipStatusIsActive)
        {
          return I2.Loc.ScriptLocalization.Active + ": " + Game.State.VipStatusManager.VipTimer;
        }

        return string.Empty;
      }
    }

    [Bindable]
    private Quaternion RotateOpenStatusIcon
    {
      get
      {
        Quaternion rotate = Quaternion.identity;
        // The arrow turns -90 degrees on Z while details are open and returns to 0 when they are
        // closed.
        rotate.eulerAngles = new Vector3(0, 0, _detailsIsOpened ? -90 : 0);
        return rotate;
      }
    }

    public void ShowOrHideDetails()
    {
      _detailsIsOpened = !_detailsIsOpened;

      if (_detailsIsOpened)
      {
        FillDescription();
      }
      else
      {
        ClearDescriptionContainer();
      }

      RebindAll();
    }

    private void ClearDescriptionContainer()
    {
      foreach (Transform child in _itemsContainer)
      {
        // The child is hidden right away because Destroy only takes effect at the end of the
        // frame.
        child.gameObject.SetActive(false);
        Destroy(child.gameObject);
      }
    }

    private void FillDescription()
    {
      if (_vipLevel == null)
        return;

      foreach(SimpleBoostValue boost in _vipLevel.Boosts)
      {
        // Zero-valued boosts are skipped, so a level only lists the bonuses it actually grants.
        if (boost.Value == 0)
          continue;

        var bonus = Instantiate(_itemBonusDescriptionPrefab);
        bonus.transform.SetParent(_itemsContainer, false);
        bonus.gameObject.SetActive(true);

        bonus.Initialize(boost);
      }
    }

    private string GetNeededVipPoints()
    {
      var vipPoints = Game.State.VipStatusManager.VipPoints;
      // Shows the shortfall only while the player is below the level's points. For example, a
      // level needing 1000 points with 400 earned shows 600 on a new line, inside a size-30 tag.
      if (vipPoints < _vipLevel.Points)
      {
        return $"\n" + string.Format("<size=30>" + I2.Loc.ScriptLocalization.Get(localeLevelRequirements) + "</size>", (_vipLevel.Points - vipPoints).ToCommaString());
      }

      return string.Empty;
    }
  }
}
