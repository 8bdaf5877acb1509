/*
 * Fills one player's panel in a personal report from a cropped user record: location tag, flag
 * tint for winner or loser, avatar, name, optional state line, influence and alliance widgets.
 * Init stores the record and writes the widgets directly, then calls MakeBindReadyAndRebindAll so
 * that bound views pick up the alliance properties derived from the stored record.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportUserInfo : APropertyBindableBehaviour
{
    [SerializeField] private TextEx _textLocation;
    [SerializeField] private Image _imageFlag;
    [SerializeField] private Image _imageAvatar;
    [SerializeField] private Text _textName;
    [SerializeField] private GenericAllianceBannerWidget _allianceBanner;
    [SerializeField] private Text _textAllianceName;
    [SerializeField] private Text _textInfluence;
    [SerializeField] private Text _textUserState;

    /// <summary>
    /// Assigned in Init; IsInAlliance and AllianceTag both derive from it.
    /// </summary>
    [Bindable]
    private UserInfoCropped UserInfo { get; set; }

    [Bindable]
    private bool IsInAlliance => UserInfo is not null && UserInfo.AllianceInfo is not null;

    [Bindable]
    private string AllianceTag => IsInAlliance ? UserInfo.AllianceInfo.GetNameWithTag() : string.Empty;

    public void Init(UserInfoCropped userInfo, bool winner, string userState = null)
    {
        // A null record returns early and leaves the panel's previous contents and bindings as
        // they were.
        if (userInfo is null) return;
        UserInfo = userInfo;
        if (_imageFlag != null)
        {
            // Winner and loser get two distinct fixed RGB tints; the flag image may be unassigned
            // and is then skipped.
            _imageFlag.color = winner ? new UnityEngine.Color(0.35f, 0.77f, 0.0f) : new UnityEngine.Color(1f, 0.25f, 0.0f);
        }
        _textLocation.text = userInfo.UserLocation.ToTagString();
        // The avatar is only loaded when the record does not use a social icon; otherwise the
        // image keeps its current sprite.
        if (!UserInfo.UserAvatarInfo.UseSocialIcon)
            _imageAvatar.Set(IconPreloader.LoadAvatar(userInfo, false), false);
        _textName.text = UserInfo.UserName.ToNoBreakSpaces();
        // A null or empty state hides the state line instead of showing a blank label.
        if (!StringUtil.IsNullOrEmpty(userState))
        {
            _textUserState.gameObject.SetActive(true);
            _textUserState.text = userState;
        }
        else
        {
            _textUserState.gameObject.SetActive(false);
        }

        _textInfluence.text = UserInfo.Influence.ToCommaString();
        FillAllinaceInfo(UserInfo.AllianceInfo);
        MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Shows the banner and alliance name when the stored record has an alliance and hides them
    /// otherwise; either widget may be unassigned and is then skipped.
    /// </summary>
    private void FillAllinaceInfo(AllianceInfoCropped info)
    {
        if (IsInAlliance)
        {
            if (_allianceBanner != null)
            {
                _allianceBanner.gameObject.SetActive(true);
                _allianceBanner.SetBannerClickable(UserInfo.AllianceInfo.AllianceId);
                _allianceBanner.Banner = UserInfo.AllianceInfo.AllianceBanner;
            }
            if (_textAllianceName != null)
            {
                _textAllianceName.gameObject.SetActive(true);
                _textAllianceName.text = AllianceTag;
            }
        }
        else
        {
            if (_allianceBanner != null)
                _allianceBanner.gameObject.SetActive(false);
            if (_textAllianceName != null)
                _textAllianceName.gameObject.SetActive(false);
        }
    }

    public void OnUserInfoClick()
    {
        UserInfo.ShowInfo();
    }

    /// <summary>
    /// Only a KingdomLocation argument is opened; any other object, null included, does nothing.
    /// </summary>
    public void GoToLocation(object obj)
    {
        if (obj is KingdomLocation)
        {
            ((KingdomLocation)obj).Open();
        }
    }
}
