/*
 * Shows an alliance card, which can be filled from an id, from cropped info or from full
 * AllianceInfo. The id overload, and the cropped overload when the leader's name is wanted, show
 * what they have at once and then request full info over RPC, whose reply re-enters the full
 * overload with the same flags. The full overload updates the banner widget and, if asked, looks
 * up the leader's name. The Join and Send buttons depend on whether the user has no alliance and
 * on the admission type. Both actions open a popup instead of calling the server when the user
 * already has an alliance, and each reply triggers a rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class GenericAllianceInfoWidget : APropertyBindableBehaviour
{
    private AllianceInfo _info;

    [SerializeField] private Flibustiers.Client.System.Scripts.GenericAllianceBannerWidget _bannerWidget = null;
    [SerializeField] private bool _setBannerClickable = false;
    /// <summary>
    /// Set from the join reply to hide the Join button; every Initialize overload resets it.
    /// </summary>
    private bool _isUserJoinedToAlliance = false;

    [Bindable] private string AllianceName => _info.AllianceName;
    [Bindable] private string KingdomName => _info.GetKingdomName();
    [Bindable] private bool CanShowAllianceInfo => _info.AllianceName != null && _info.AllianceBanner != null;
    [Bindable] private string AllianceTag => _info.AllianceTag;
    [Bindable] private string AllianceNameWithTag  => _info.GetNameWithTag();
    [Bindable] private string AllianceDescription  => _info.AllianceDescription;
    [Bindable] private string AllianceInfluence    => _info.TotalAllianceInfluence.ToCommaString();
    [Bindable] private string AllianceLanguage     => _info.Language.GetLocalizedLocalName(); 
    [Bindable] private AsyncSprite AllianceLanguageFlag     => IconPreloader.LoadLanguageIcon(_info.Language);
    [Bindable] private string AllianceType         => _info.AdmissionType.GetLocalizedName();
    /// <summary>
    /// Capacity is shown as a fixed 50, for example "12/50".
    /// </summary>
    [Bindable] private string AllianceMembersCount => $"{_info.MembersCount}/50";
    
    [Bindable] private string AlliancePosition { get; set; }
    [Bindable] private bool ShowAllianceLeader { get; set; } = false;
    [Bindable] private string AllianceLeader   { get; set; }
    [Bindable] private AllianceBanner AllianceBanner => _info.AllianceBanner;

    [Bindable] private bool ShowJoinButton => Game.State.AlliancesManager.UserAllianceInfo == null && _info.AdmissionType == AllianceAdmissionType.Open && !_isUserJoinedToAlliance;
    /// <summary>
    /// Send is shown for approval-only alliances only while no request to this alliance has been
    /// sent.
    /// </summary>
    [Bindable] private bool ShowSendButton => Game.State.AlliancesManager.UserAllianceInfo == null && _info.AdmissionType == AllianceAdmissionType.WithApproval &&
                                              !Game.State.AlliancesManager.IsSubmissionRequestSent(_info.AllianceId);
    [Bindable] private bool ShowDescription { get; set; }
    /// <summary>
    /// ReturnType tells the binding which concrete enum lies behind the System.Enum value.
    /// </summary>
    [Bindable(ReturnType = typeof(AllianceAdmissionType))]                      private System.Enum AllianceTypeEnum => _info.AdmissionType;

    public void Initialize(AllianceId allianceId, bool showDescription = false, bool neededChiefName = false)
    {
        _isUserJoinedToAlliance = false;
        // A placeholder with an empty name and tag gives the bindings values until the RPC reply
        // arrives.
        _info = new AllianceInfo();
        ShowAllianceLeader = neededChiefName;
        _info.AllianceName = _info.AllianceTag = string.Empty;
        ShowDescription = showDescription && _info.AllianceDescription.IsNotEmpty();
        MakeBindReadyAndRebindAll();

        Game.Rpc.GetAllianceInfo(allianceId).Then(
            delegate(AllianceInfo info) { Initialize(info, showDescription, neededChiefName); });
    }

    public void Initialize(AllianceInfoCropped alliance, bool showDescription = false, bool neededChiefName = false)
    {
        _isUserJoinedToAlliance = false;
        _info = alliance.ToAllianceInfo();
        ShowAllianceLeader = neededChiefName;
        
        ShowDescription = showDescription && _info.AllianceDescription.IsNotEmpty();
        MakeBindReadyAndRebindAll();

        // Full info is fetched only when the leader's name is wanted; otherwise the cropped data
        // stays as the final state.
        if (neededChiefName)
        {
            Game.Rpc.GetAllianceInfo(alliance.AllianceId).Then(delegate (AllianceInfo info)
            {
                // A reply with null info or a null id is ignored, so the cropped data stays on
                // screen.
                if (info != null && info.AllianceId != null)
                {
                    Initialize(info, showDescription, neededChiefName);
                }
            });
        }
    }
    
    public void Initialize(AllianceInfo info, bool showDescription = false, bool neededChiefName = false)
    {
        _isUserJoinedToAlliance = false;
        _info = info;
        ShowAllianceLeader = neededChiefName;
        
        // The banner widget is optional, and it is made clickable only when the inspector flag is
        // set.
        if (_bannerWidget != null) 
        {
            _bannerWidget.Banner = _info.AllianceBanner;
            if (_setBannerClickable)
            {
                _bannerWidget.SetBannerClickable(_info.AllianceId);
            }
        }
        
        // The description is shown only when requested and not empty.
        ShowDescription = showDescription && _info.AllianceDescription.IsNotEmpty();
        MakeBindReadyAndRebindAll();

        if (neededChiefName)
        {
            Game.Rpc.GetUserInfo(_info.AllianceChiefId).Then(delegate(UserInfoCropped stats)
            {
                AllianceLeader = stats.UserName;
                // Only the leader property is raised, not a full rebind.
                RaisePropertyChanged(nameof(AllianceLeader));
            });
        }
    }

    public void ShowAllianceInfo()
    {
        var alInfo = Game.UI.GetTab<Alliance_InfoTab>(WindowId.AllianceInfo, 0);
        alInfo.Open(_info);
    }

    public void SendRequest()
    {
        // When the user already has an alliance, the popup opens and no request is sent.
        if (ShowAttentionPopup())
            return;
        
        Game.Rpc.SendAllianceEntryRequest(_info.AllianceId).Then(delegate(BoolAck responce)
        {
            if (!responce.Result)
            {
                Game.UI.Manager.ShowError(responce.ErrorMessageId);
            }
            // Rebinding lets ShowSendButton re-read the request state after the reply.
            RebindAll();
        });
    }

    public void JoinToAlliance()
    {
        if (ShowAttentionPopup())
            return;
        Game.Rpc.JoinAlliance(_info.AllianceId).Then(delegate(BoolAck ack)
        {
            // The result is stored before the rebind, so a successful join hides the Join button.
            _isUserJoinedToAlliance = ack.Result;
            if (!ack.Result)
            {
                Game.UI.Manager.ShowError(ack.ErrorMessageId);
            }
            RebindAll();
        });
    }
    
    private bool ShowAttentionPopup()
    {
        if (Game.State.AlliancesManager.UserAllianceInfo == null)
            return false;
        
        // The message includes the name and tag of the alliance the user is already in.
        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
        {
            Content = string.Format(I2.Loc.ScriptLocalization.AlNowYouAreMember, Game.State.AlliancesManager.UserAllianceInfo.GetNameWithTag())
        });
        return true;
    }
}
