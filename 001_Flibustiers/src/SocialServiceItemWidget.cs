/*
 * Binds a row for one social platform: its icon, localized name and, when linked, the email and
 * link time. Init stores the link record and takes the platform kind from it. The buttons hand
 * that kind to the social manager to link or restore, or to unlink after a confirmation popup.
 */
#region Usings

using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.Events;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

#endregion

public class SocialServiceItemWidget : APropertyBindableBehaviour
{
	[SerializeField]
	private SocialPlatformKind _linkKind;
	private SocialLinkInfo _service;

	[Bindable]
	private AsyncSprite Icon => _linkKind.GetIcon();

	[Bindable]
	private string Name => ScriptLocalization.Get($"Social{_linkKind}");

	/// <summary>
	/// Linking is offered while there is no record or its account id is empty.
	/// </summary>
	[Bindable]
	private bool CanLink => ( _service == null || string.IsNullOrEmpty( _service.SocialAccountId ) );

	[Bindable]
	private bool CanRestore => !IsWebGlPlayer;

	[Bindable]
	private bool ShowEmail => ( _service != null && !string.IsNullOrEmpty( _service.Email ) );

	[Bindable]
	private string Email => ( _service == null ? "-" : _service.Email );

	[Bindable]
	private bool ShowLinkTime => ( _service != null && _service.LinkedAtUTC > 0 );

	/// <summary>
	/// A zero link time is still formatted here but hidden through ShowLinkTime.
	/// </summary>
	[Bindable]
	private string LinkTime => ( _service == null ? "-" : _service.LinkedAtUTC.ToDateTimeString() );

    [Bindable]
    private bool IsWebGlPlayer => Application.platform == RuntimePlatform.WebGLPlayer;

    /// <summary>
    /// On WebGL the buttons appear only once the account is linked; on other platforms they always
    /// appear.
    /// </summary>
    [Bindable]
    private bool ShowButtons => !IsWebGlPlayer || !CanLink;

    public SocialPlatformKind SocialKind
    {
        get
        {
            return _linkKind;
        }
        set
        {
            _linkKind = value;
            RebindAll();
        }
    }

    public void Init( SocialLinkInfo service )
    {
        // A null record keeps the previous one and skips the rebind, so the row keeps whatever it
        // showed.
        if ( service == null )
        {
            return;
        }

        _service = service;
        // ReSharper disable once PossibleInvalidCastException
        SocialKind = (SocialPlatformKind) _service.SocialLinkKindId;
        MakeBindReadyAndRebindAll();
    }

    public void Link()
    {
        Flibustiers.Client.Assets.System.Core.Game.State.SocialManager.StartLinkingProcess( _linkKind );
    }

    public void Unlink()
    {
        // The unlink call runs only when the user accepts, and it reads _linkKind at that moment.
        Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup( PopupId.OkDialogPopUp, new OkContent.Data
        {
            Content    = ScriptLocalization.Get( "PrivacyUnlinkWarningPopUpText" ),
            AcceptEvent  = new UnityAction( () => Flibustiers.Client.Assets.System.Core.Game.State.SocialManager.UnlinkService( _linkKind ) ),
            OkText     = ScriptLocalization.Unlink,
            Title    = ScriptLocalization.warning,
            ButtonColor = ButtonColor.Red,
            DisabelCloseBtn = false
        } );
    }

    public void Restore()
    {
        Flibustiers.Client.Assets.System.Core.Game.State.SocialManager.StartRestoringProcess( _linkKind );
    }
}
