/*
 * One node in the hero talent tree: it shows a talent's icon, name, level out of max and progress,
 * and opens the upgrade tab on request. UpdateState needs TalentDescriptor to be set first. It
 * reads the current level, checks whether every talent prerequisite passes, passes that result to
 * the incoming connection line if one is chained, and rebinds.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Object = UnityEngine.Object;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using System.Linq;

public class HeroSkillsTreeCard : APropertyBindableBehaviour
{
    [Bindable]
    private AsyncSprite Icon
    {
        get
        {
            return IconPreloader.LoadIcon(TalentDescriptor);
        }
    }
    [Bindable]
    private string Name
    {
        get { return TalentDescriptor.GetLocalizedName(); }
    }
    [Bindable]
    private string Level
    {
        get { return string.Format(ScriptLocalization.LevelSlashMax, _level, TalentDescriptor.MaxLevel); }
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
            return TalentDescriptor.MaxLevel;
        }
    }

    [Bindable]
    private bool IsEnabled
    {
        // A talent at level 0 shows as disabled.
        get { return _level > 0; }
    }
    [Bindable]
    private bool IsHighlighted
    {
        // Highlighted when its prerequisites pass and upgrades remain.
        get { return _validationResult && (_level < TalentDescriptor.MaxLevel); }
    }

    [HideInInspector]
    public HeroTalentDescriptor TalentDescriptor;

    private int _level;

    private TreeConnectionView _inConnection;

    private bool _validationResult;

    public void ChainConnectionObject(TreeConnectionView connection)
    {
        _inConnection = connection;
    }

    public void UpdateState()
    {
        _level = Flibustiers.Client.Assets.System.Core.Game.State.HeroSkills.GetCurrentTalentLevel(TalentDescriptor.TalentId);
        // Only failed TalentRequirement entries count; other requirement kinds do not affect the
        // result.
        _validationResult = Flibustiers.Client.Assets.System.Core.Game.RequirementsManager.ValidateTalentRequirements(TalentDescriptor.TalentId, Flibustiers.Client.Assets.System.Core.Game.TimeSource.Now)
                                .FailedRequirements.Count(req => req is TalentRequirement) == 0;

        // Cards whose talent has no connection prefab never get a connection chained.
        if (_inConnection != null)
        {
            _inConnection.SetSatisfied(_validationResult);
        }

        RebindAll();
    }

    public void ShowTalentInformation()
    {
        // Opens by talent id, so the upgrade tab does not close itself on reaching any level.
        Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<Hero_SkillUpgradeTab>(WindowId.HeroSkillsUpgrade).Open(TalentDescriptor.TalentId);
    }
}
