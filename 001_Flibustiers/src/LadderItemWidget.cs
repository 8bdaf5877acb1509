/*
 * Displays one row of a ranking table for a user or an alliance participant. Init stores the
 * participant, its position and its kind, sets reward visibility, activates the object and
 * rebinds. Every bindable value is then computed on demand from those fields, choosing user or
 * alliance data by kind and by which short info is present. Clicking the row toggles the reward
 * line when the participant has a gold reward and reports the position through OnClickAction. The
 * two other click handlers open the player or alliance info windows.
 */
using System;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine.UI;

/// <summary>
/// элемент таблицы рейтинга
/// </summary>
public class LadderItemWidget : APropertyBindableBehaviour
{
    private int _position; //позиция в рейтинге
    private LadderParticipantKind _ladderItemType; //тип участника рейтинга
    /// <summary>
    /// Participant data set by Init; every bindable value reads it, so none of them can be read
    /// before Init.
    /// </summary>
    private LadderParticipantInfo _contr;

    /// <summary>
    /// событие - нажатие по элементу пьедестала
    /// </summary>
    public Action<int> OnClickAction;

    [Bindable(ReturnType = typeof(LadderParticipantKind))]
    private Enum LadderType
    {
        get
        {
            return _ladderItemType;
        }
    }

    [Bindable(ReturnType = typeof(RankingPlace))]
    private Enum LadderRankingPlace {
        get
        {
            // Places up to 3 are cast straight to RankingPlace, so the result depends on the
            // enum's numeric values; e.g. 2 gives (RankingPlace)2, while 7 gives Other.
            if (_position <= 3)
                return (RankingPlace)_position;
            else
                return RankingPlace.Other;
        }
    }

    [Bindable] private UserShortInfo UserShortInfo => _contr.UserShortInfo;

    [Bindable]
    private String Name
    {
        get
        {
            // For alliance rows a missing alliance falls back to the user's name; other row
            // kinds show the user's name.
            if (_ladderItemType == LadderParticipantKind.Alliance)
                return _contr.AllianceShortInfo == null ? _contr.UserShortInfo.UserName : _contr.AllianceShortInfo.GetNameWithTag();
            return _contr.UserShortInfo.UserName;
        }
    }

    [Bindable]
    private AllianceBanner Banner => _contr.AllianceShortInfo.AllianceBanner;

    [Bindable]
    private String Kingdom
    {
        get
        {
            // User info takes priority over alliance info; with neither, the empty string makes
            // ShowKingdom false.
            string kingdom = String.Empty;
            if (_contr.UserShortInfo != null)
                kingdom = _contr.UserShortInfo.GetKingdomName();
            else if (_contr.AllianceShortInfo != null)
                kingdom =_contr.AllianceShortInfo.GetKingdomName();
            return kingdom;
        }
    }

    [Bindable]
    private String Points
    {
        get
        {
            return _contr.Points.ToCommaString();
        }
    }

    [Bindable]
    private String Position => _position.ToString();
    
    [Bindable]
    private bool ItsMeOrMyAlliance
    {
        get
        {
            // Either match highlights the row, and missing short info counts as no match.
            bool isMyAlliance = (_contr.AllianceShortInfo != null&& _contr.AllianceShortInfo.IsMyAlliance());
            bool isItMe = _contr.UserShortInfo != null && _contr.UserShortInfo.UserId.Equals(State.StartUserInfo.UserId);
            return isMyAlliance|| isItMe;
        }
    }

    [Bindable]
    private String Reward => "+" + _contr.RewardInGold.ToCommaString();

    [Bindable] public bool RewardIsVisible { get; set; }

    [Bindable]
    private bool ShowAllianceInfo
    {
        // Alliance details show only for alliance rows that actually have alliance info, in line
        // with the Name fallback.
        get { return _ladderItemType == LadderParticipantKind.Alliance && _contr.AllianceShortInfo!= null; }
    }

    [Bindable]
    private bool ShowKingdom
    {
        get { return !Kingdom.IsNullOrEmpty(); }
    }

    [Bindable]
    private String AllianceName
    {
        get
        {
            // Returns an empty string rather than null when there is no alliance.
            return _contr.AllianceShortInfo == null ? string.Empty : _contr.AllianceShortInfo.GetNameWithTag();
        }
    }

    public void Init(LadderParticipantInfo contributor, int position, LadderParticipantKind type, bool rewardIsVisible = false)
    {
        _contr = contributor;
        _position = position;
        _ladderItemType = type;
        RewardIsVisible = rewardIsVisible;
        // Init activates the object itself, so a hidden row becomes visible once it is filled.
        gameObject.SetActive(true);
        MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// нажатие на элемент - показать/скрыть награждение
    /// </summary>
    public void OnItemClick()
    {
        // A participant with no gold reward ignores the click entirely, and OnClickAction is not
        // raised.
        if (_contr.RewardInGold == 0)
            return;
        RewardIsVisible = !RewardIsVisible;
        RebindAll();
        // The listener receives the position that was passed to Init.
        OnClickAction?.Invoke(_position);
    }

    /// <summary>
    /// открыть информацию об игроке
    /// </summary>
    public void OnClick_ShowUserInfo()
    {
        UI.GetTab<PlayerInfoTab>(WindowId.PlayerInfo).Open(_contr.UserShortInfo.UserId);
    }

    /// <summary>
    /// открыть информацию об альянсе
    /// </summary>
    public void OnClick_ShowAllianceInfo()
    {
        UI.GetTab<Alliance_InfoTab>(WindowId.AllianceInfo).Open(_contr.AllianceShortInfo.AllianceId);
    }

}
