/*
 * A single card in a research tree. Its bindable icon, name, "level/max" text, slider values and
 * enabled and highlighted flags are all computed from ResearchDescriptor and the cached _level.
 * UpdateState refreshes _level from the given ResearchInfo or from the lab, and switches the
 * upgrade animation according to the state. It marks the incoming connection as satisfied once the
 * research requirements for level 1 pass, then rebinds everything. ResearchDescriptor must be set
 * before UpdateState or any binding runs.
 */
using System.Linq;
using UnityEngine;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class ResearchTreeCard : APropertyBindableBehaviour, ITutorialValueObject
{
    [SerializeField]
    private GameObject _animatedObject;
    [SerializeField]
    private GameObject _effectTargetObject;
    /// <summary>
    /// Cached current level, changed only by UpdateState.
    /// </summary>
    private int _level;
    public GameObject EffectContainer { get { return _effectTargetObject; } }

    [Bindable]
    private AsyncSprite Icon
    {
        get
        {
            return IconPreloader.LoadPreviewIcon(ResearchDescriptor);
        }
    }

    [Bindable]
    private string Name
    {
        get
        {
            return ResearchDescriptor.GetLocalizedName();
        }
    }
    [Bindable]
    private string Level
    {
        get
        {
            return string.Format(I2.Loc.ScriptLocalization.LevelSlashMax, _level, ResearchDescriptor.MaxLevel);
        }
    }
    [Bindable]
    private float SliderLevel
    {
        get
        {
            return _level;
        }
    }
    [Bindable]
    private float SliderMaxLevel
    {
        get
        {
            return ResearchDescriptor.MaxLevel;
        } 
    }
    [Bindable]
    private bool IsEnabled
    {
        // A research at level 0 is shown as disabled.
        get { return _level > 0; }
    }
    [Bindable]
    private bool IsHighlighted
    {
        get
        {
            // No highlight once the next level would exceed the maximum. Example: at level 5 with
            // max 5, 6 > 5 gives false.
            if (_level + 1 > Game.Data.GetMaxLevel(ResearchDescriptor.ResearchId))
            {
                return false;
            }

            var result = Game.RequirementsManager.ValidateResearchRequirement(ResearchDescriptor.ResearchId,
                        _level + 1, Game.TimeSource.Now);

            // Failures of other requirement types still leave the card highlighted; only research
            // or building requirement failures block it.
            return result.AreRequirementsSatisfied ||
                   !result.FailedRequirements.Any(
                       req => req is ResearchRequirement || req is BuildingRequirement);
        }
    }

    [HideInInspector]
    public ResearchDescriptor ResearchDescriptor;
    public GameObject Effect;
    private TreeConnectionView _inConnection;

    public void ChainConnectionObject(TreeConnectionView connection)
    {
        _inConnection = connection;
    }

    public void UpdateState(ResearchInfo researchInfo = null)
    {
        // Info passed in by the caller takes priority over a lookup in the lab.
        var info = researchInfo ?? Game.State.ResearchLab.GetResearch(ResearchDescriptor.ResearchId);
        _level = info.Research.Level;

        // States other than Idle and InProgress leave the animation as it was.
        switch(info.State)
        {
            case ResearchState.Idle:
                StopUpgradeAnimation();
                break;
            case ResearchState.InProgress:
                StartUpgradeAnimation();
                break;
        }

        // The connection is only ever switched to satisfied here, never back.
        if (_inConnection != null && !_inConnection.IsSatisfied)
        {
            var result = Game.RequirementsManager.ValidateResearchRequirement(ResearchDescriptor.ResearchId, 1,
                        Game.TimeSource.Now);
            // Unlike IsHighlighted, only research requirements matter here, so a failed building
            // requirement does not block the connection.
            var explicitlysatisfied = result.AreRequirementsSatisfied ||
                   !result.FailedRequirements.Any(req => req is ResearchRequirement);
                   if (explicitlysatisfied)
                   {
                       _inConnection.SetSatisfied(true);
                   }
        }

        RebindAll();
    }

    private void StartUpgradeAnimation()
    {
        if(_animatedObject == null)
        {
            return;
        }

        _animatedObject.SetActive(true);
    }

    private void StopUpgradeAnimation()
    {
        if (_animatedObject == null)
        {
            return;
        }

        _animatedObject.SetActive(false);
    }

    public void ShowInformation()
    {
        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(ResearchDescriptor.ResearchId);
    }

    public object GetTutorialValue()
    {
        return this.ResearchDescriptor.ResearchId;
    }
}
