/*
 * Row for a linked user. Init stores the LinkedUser and requests that user's info; the reply fills
 * the alliance fields and triggers the first bind. Without a user id no request is sent, and the
 * widget is not bound here.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using Map.Utils;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;

using ScriptLocalization = I2.Loc.ScriptLocalization;

public class LinkedUserWidget : APropertyBindableBehaviour
{
    private LinkedUser _linkedUser;
    private UserInfoCropped _linkedUserInfoCropped;

    [Bindable]
    public string Name => _linkedUser.Name;

    /// <summary>
    /// When ColorTag is set, the influence is wrapped in a rich-text color tag; for example,
    /// ColorTag "red" gives &lt;color=red&gt;…&lt;/color&gt;.
    /// </summary>
    [Bindable]
    public string Influence => StringUtil.IsNullOrEmpty(ColorTag)
        ? _linkedUser.Influence.ToCommaString()
        : $"<color={ColorTag}>{_linkedUser.Influence.ToCommaString()}</color>";

    [Bindable]
    public string CitadelLevel => _linkedUser.CitadelLevel.ToString();

    [Bindable]
    public string KingdomName => _linkedUser.Kingdom.GetKingdomLocalizedName();

    [Bindable]
    public string Alliance => _linkedUserInfoCropped.AllianceInfo == null
                                  ? ScriptLocalization.have_not_clan 
                                  : _linkedUserInfoCropped.AllianceInfo.GetTag();

    [Bindable]
    public AllianceBanner AllianceBanner => _linkedUserInfoCropped.AllianceInfo == null
                                                ? null
                                                : _linkedUserInfoCropped.AllianceInfo.AllianceBanner;

    [Bindable]
    public bool IsAnAlliance => _linkedUserInfoCropped.AllianceInfo != null;

    [Bindable]
    public string DateUserRegistered => _linkedUser.DateUserCreated.ToDayMonthYearString();

    /// <summary>
    /// Zero is shown as "-".
    /// </summary>
    [Bindable]
    public string DateUserLinked => _linkedUser.DateUserLinked == 0 ? "-" : _linkedUser.DateUserLinked.ToDayMonthYearString();

    /// <summary>
    /// For the player's own id the start-up user info is used instead of the fetched one.
    /// </summary>
    [Bindable]
    public UserInfoCropped UserInfo => _linkedUser.UserId.IsPlayer() ? Game.State.StartUserInfo : _linkedUserInfoCropped;

    public string ColorTag { get; set; }

    public void Init(LinkedUser user)
    {
        _linkedUser = user;
        if (_linkedUser.UserId != null)
        {
            Game.Rpc.GetUserInfo(_linkedUser.UserId).Then(OnReceiveInfo);
        }
    }

    private void OnReceiveInfo(UserInfoCropped userInfo)
    {
        _linkedUserInfoCropped = userInfo;
        // UserInfo is raised on its own before the full rebind.
        RaisePropertyChanged(nameof(UserInfo));
        MakeBindReadyAndRebindAll();
    }
}
