/*
 * Drives one alliance help row for a building upgrade or a research, taken either from a help
 * request or from the player's own running timer. The help-entry Init covers requests from the
 * player or from another member, and the timer Init covers the player's own job before any request
 * exists. Both fill in the building or research, build the localized title and description, and
 * rebind. The bindable flags then pick one button: help for others, ask-help for the player's own
 * job without a request, and boost for the player's own job with a request.
 */
using I2.Loc;
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class Alliance_HelpUpgradeItem : APropertyBindableBehaviour
{
    private string _title = string.Empty;
    private string _descr = string.Empty;
    /// <summary>
    /// Chooses between _building and _research; only the matching one is read when the texts are
    /// built.
    /// </summary>
    private bool isBuilding = true;
    private bool _isMy = false;
    private bool _buttonIsEnable = true;


    private AllianceHelpEntry _help;
    private TimerInfo _timerInfo;
    private BuildingWithLevel _building = null;
    private ResearchWithLevel _research = null;

    [Bindable]
    private string Name => _title;

    [Bindable]
    private string Description => _descr;

    /// <summary>
    /// Fraction of helps received; for example, 3 of 5 gives 0.6. It is 0 when there is no help
    /// entry.
    /// </summary>
    [Bindable]
    private float HelpProgress => _help == null ? 0.0f : ((float)_help.CurrentAmountOfHelps / _help.MaxNumberOfHelps);

    [Bindable]
    private string ProgressText => _help == null ? ScriptLocalization.Al_WaitForHelp : $"{_help.CurrentAmountOfHelps}/{_help.MaxNumberOfHelps}";

    [Bindable]
    private bool ShowBoostButton => _isMy && (_help != null);

    [Bindable]
    private bool ShowHelpButton => !_isMy;

    [Bindable]
    private bool ShowAskHelpButton => _isMy && (_help == null);

    [Bindable]
    private bool ButtonIsEnable => _buttonIsEnable;
    
    /// <summary>
    /// Copied from the entry by the help-entry Init; the timer Init leaves it as it is.
    /// </summary>
    public AllianceHelpId HelpId;

    public Action<AllianceHelpEntry, Action> OnHelpClickAction { get; set; }

    public void Init(AllianceHelpEntry help, TimerId timerId = null)
    {
        // Ownership is decided by comparing the request's user id with the signed-in user's id.
        _isMy = CheckIsMy(help);

        _help = help;
        HelpId = help.HelpId;
        isBuilding = _help.Building != null;
        _building = _help.Building;
        _research = _help.Research;

        // Without a timer id, _timerInfo is left unchanged.
        if (timerId != null)
        {
            _timerInfo = Game.Timers.GetTimerInfo(timerId);
        }
        SetLocalizedText();
        MakeBindReadyAndRebindAll();
    }

    public void Init(TimerInfo timerInfo)
    {
        _isMy = true;
        _help = null;
        _timerInfo = timerInfo;
        isBuilding = timerInfo.TimerKind == TimerKind.BuildTimer;
        if (isBuilding)
        {
            // A build timer is matched to the city cell that holds it; any other timer kind is
            // taken as the lab's active research.
            var cellWithBuilding = Game.State.City.GetCellWithTimer(timerInfo.Id);
            _building = cellWithBuilding.Building;
        }
        else
        {
            var activeResearch = Game.State.ResearchLab.ActiveResearch;
            _research = activeResearch.Research;
        }

        SetLocalizedText();
        MakeBindReadyAndRebindAll();
    }

    private void SetLocalizedText()
    {
        if (_isMy)
        {
            _title = isBuilding
                ? ScriptLocalization.Al_Help_Building_Process_Title
                : ScriptLocalization.Al_Help_Research_Process_Title;
            _descr = isBuilding
                ? ScriptLocalization.Al_Help_Building_Process
                : ScriptLocalization.Al_Help_Research_Process;
            if (isBuilding)
            {
                // The level shown is the next one; for example, level 4 is formatted as 5.
                _descr = string.Format(_descr,
                    _building.BuildingType.GetLocalizedName(),
                    _building.Level + 1);
            }
            else
            {
                var researchDescriptor = Game.Data.GetDescriptorForResearch(_research.ResearchId);
                _descr = string.Format(_descr,
                    researchDescriptor.GetLocalizedName(),
                    _research.Level + 1);
            }
        }
        else
        {
            // Another member's request uses that member's user name as the title.
            _title = _help.UserName;
            _descr = isBuilding ? ScriptLocalization.Al_Help_Building : ScriptLocalization.Al_Help_Research;
            if (isBuilding)
            {
                _descr = string.Format(_descr,
                    _building.BuildingType.GetLocalizedName(),
                    _building.Level + 1);
            }
            else
            {
                var researchDescriptor = Game.Data.GetDescriptorForResearch(_research.ResearchId);
                _descr = string.Format(_descr,
                    researchDescriptor.GetLocalizedName(),
                    _research.Level + 1);
            }
        }
    }

    public void AskHelpClick()
    {
        if (_isMy)
        {
            // Reads _timerInfo, so this applies to rows that were given a timer.
            Game.Rpc.RequestAllianceHelp(_timerInfo.Id);
        }
    }

    public void HelpClick()
    {
        if (_help == null || _help.HelpId == null)
            return;
        // The button is disabled before the callback runs, so repeated taps do nothing until the
        // callback finishes.
        _buttonIsEnable = false;
        RaisePropertyChanged(nameof(ButtonIsEnable));
        // OnHelpClickAction must be set by the owner. Its completion callback removes this row
        // unless it has already been destroyed, which OnDestroy records in _destroyed.
        OnHelpClickAction.Invoke(_help, () =>
        {
            if (!_destroyed)
                Destroy(gameObject);
        });
    }

    public void BoostClick()
    {
        // _timerInfo may be null here, in which case a null id is passed.
        Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, index: 0)
            .Open(_timerInfo?.Id);
    }

    private bool CheckIsMy(AllianceHelpEntry help)
    {
        return help.HelpId.UserId.Id == Game.State.StartUserInfo.UserId.Id;
    }

    private bool _destroyed = false;
    private void OnDestroy()
    {
        _destroyed = true;
    }
}
