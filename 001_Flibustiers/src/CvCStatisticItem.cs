/*
 * One score-category row comparing the player's alliance with the enemy alliance: the category
 * icon and description, both totals with commas, and a slider for the player's share. Init sets
 * the values, activates the row and rebinds.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class CvCStatisticItem : APropertyBindableBehaviour
{
    ulong _myAllianceTotalPoints;
    ulong _enemyAllianceTotalPoints;
    CvcPointsKind _currentPointsKind;


    [Bindable]
    float SliderValue
    {
        get
        {
            // This is the share of the combined points, so 300 against 100 gives 0.75. When both
            // are 0, 0/0 is NaN and the slider sits at 0.5.
            float myShare = _myAllianceTotalPoints / (float)(_myAllianceTotalPoints + _enemyAllianceTotalPoints);
            return float.IsNaN(myShare) ? 0.5f : myShare;
        }
    }

    [Bindable]
    string Description => _currentPointsKind.GetLocalizedDescription();

    [Bindable]
    AsyncSprite Icon => IconPreloader.LoadCvCCategoryIcon(_currentPointsKind);

    [Bindable]
    string AlliancePoints => _myAllianceTotalPoints.ToCommaString();

    [Bindable]
    string EnemyPoints => _enemyAllianceTotalPoints.ToCommaString();

    public void Init(CvcPointsKind pointsKind, ulong myAlliancePoints, ulong enemyAlliancePoints)
    {
        _myAllianceTotalPoints = myAlliancePoints;
        _enemyAllianceTotalPoints = enemyAlliancePoints;
        _currentPointsKind = pointsKind;
        // The object is activated before rebinding, so the row is visible once its values are
        // bound.
        gameObject.SetActive(true);
        MakeBindReadyAndRebindAll();
    }
}
