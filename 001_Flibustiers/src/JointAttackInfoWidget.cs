/*
 * Shows a summary of one joint attack: a timer and state through bindings, the attacker and
 * defender through two child widgets, and member and army totals as plain text. Init stores the
 * attack and can wire the info button to open JointAttackInfo_Tab. It then writes the static texts
 * and rebinds. The count texts are set directly rather than bound, so they change only when Init
 * is called again.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;



public class JointAttackInfoWidget : Binding.APropertyBindableBehaviour
{
    #region bindable properties

    [Binding.Bindable]
    private float TimerProgress
    {
        get
        {
            // Progress of the attack timer against the game time source, cast to float for the
            // bound slider.
            return (float)_attackInfo.TimerInfo.Progress(Game.TimeSource);
        }
    }

    [Binding.Bindable]
    private string TimerText
    {
        get
        {
            // Remaining seconds are measured from the game clock's Now and formatted as timer
            // text.
            return _attackInfo.TimerInfo.SecondsToFinish(Game.TimeSource.Now).ToTimerStr();
        }
    }

    /// <summary>
    /// Typed as Enum, with ReturnType telling the binding system the concrete JointAttackState.
    /// </summary>
    [Binding.Bindable(ReturnType = typeof(JointAttackState))]
    private Enum AttackState { get { return _attackInfo.AttackState; } }

    #endregion

    #region variables

    /// <summary>
    /// Set by Init and read by every bindable getter and by InitInfo.
    /// </summary>
    private JointAttackInfo _attackInfo;

    #endregion

    #region unity attributes

    /// <summary>
    /// Both target widgets are optional, and InitInfo skips any that is unassigned.
    /// </summary>
    [SerializeField]
    private JointAttackTargetInfoWidget _infoAttackerWidget;
    [SerializeField]
    private JointAttackTargetInfoWidget _infoDefencerWidget;
    [SerializeField]
    private UnityEngine.UI.Text _textMembersCount;
    [SerializeField]
    private UnityEngine.UI.Text _textArmyCount;
    [SerializeField]
    private UnityEngine.UI.Slider _sliderTimer;
    [SerializeField]
    private UnityEngine.UI.Text _textTimer;
    [SerializeField]
    private UnityEngine.UI.Button _buttonInfo;

    #endregion

    #region public methods

    public void Init(JointAttackInfo attackInfo, bool canShowInfo = false)
    {
        _attackInfo = attackInfo;

        if (canShowInfo)
        {
            // Clearing first keeps repeated Init calls from stacking handlers; when canShowInfo is
            // false, the existing listeners stay as they are.
            _buttonInfo.onClick.RemoveAllListeners();
            _buttonInfo.onClick.AddListener(OnClick_ShowAttackFullInfo);
        }

        // The texts and child widgets are filled before the rebind, so one call refreshes the
        // whole widget.
        InitInfo();
        MakeBindReadyAndRebindAll();
    }

    #endregion

    #region private methods

    private void InitInfo()
    {
        if (_infoAttackerWidget != null)
        {
            _infoAttackerWidget.Init(_attackInfo.InitiatorInfo);
        }
        if (_infoDefencerWidget != null)
        {
            _infoDefencerWidget.Init(_attackInfo.TargetInfo);
        }

        // Written as current/maximum participants.
        _textMembersCount.text = $"{_attackInfo.Participants.Count.ToCommaString()}/{_attackInfo.MaxNumberOfParticipants.ToCommaString()}";

        // Adds up each participant's army count, so an empty participant list gives 0.
        var currentArmy = _attackInfo.Participants.Sum(p => p.ParticipantArmy.Count);
        var maxArmy = _attackInfo.MaxNumberOfTroops;
        _textArmyCount.text = $"{currentArmy.ToCommaString()}/{maxArmy.ToCommaString()}";
    }

    public void OnClick_ShowAttackFullInfo()
    {
        // Looks up the full-info tab by window id and opens it through JointAttackInfo_Tab.Open
        // with this attack.
        var tab = Game.UI.GetTab<JointAttackInfo_Tab>(WindowId.JointAttackInfo);
        tab.Open(_attackInfo);
    }

    #endregion
}
