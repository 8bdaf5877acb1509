/*
 * Shows one incoming attack, with the attacker's info, the local player's start info, and a timer.
 * The timer bar and countdown text come from the attack's march timing, measured against the game
 * time source.
 */
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;

public class IncomingAttackItem : APropertyBindableBehaviour
{
    [SerializeField]
    private UserInfoWidget _userInfoAttackerWidget;
    [SerializeField]
    private UserInfoWidget _userInfoDefencerWidget;
    [SerializeField]
    private Slider _sliderTimer;
    [SerializeField]
    private Text _textTimer;

    private IncomingAttackData _data;

    [Bindable]
    private float TimerProgress => (float)_data.IncomingMarchTiming.Progress(TimeSource);

    [Bindable]
    private string TimerText => _data.IncomingMarchTiming.SecondsToFinish(TimeSource.Now).ToTimerStr();

    /// <summary>
    /// Init must be called before bindings are read, since both timer properties read through
    /// _data.
    /// </summary>
    public void Init(IncomingAttackData data)
    {
        _data = data;
        _userInfoDefencerWidget.Init(State.StartUserInfo);
        _userInfoAttackerWidget.Init(_data.AttackerInfo);
        MakeBindReadyAndRebindAll();
    }
}
