/*
 * Confirmation popup for expelling an alliance member. Show takes the member as a UserInfoCropped,
 * clears the optional message and binds a localized title containing the user name. ExpelMember
 * sends the request and, on success, closes all popups; otherwise it shows the returned error.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class AllianceExpelMemberContent : PopupContent
{
	private UserInfoCropped _user;

	[Binding.Bindable]
	public string Title => string.Format(ScriptLocalization.ExpelFromAllianceConfirm, this._user.UserName);

	[Binding.Bindable]
	public string Message { get; set; }

	protected override void Show(object data)
	{
		this._user = data as UserInfoCropped;
		// Data that is not a UserInfoCropped leaves the popup unshown, since base.Show is skipped.
		if (this._user == null)
			return;

		this.Message = string.Empty;
		this.MakeBindReadyAndRebindAll();
		base.Show(data);
	}

	public void ExpelMember()
	{
		Rpc.ExpelMember(new ExpelMemberRequest
		{
			MemberId = this._user.UserId,
			OptionalMessage = this.Message
		}).Then(result =>
		{
			if (result.Result)
			{
				UI.Manager.CloseAllPopups(this);
			}
			else
			{
				UI.Manager.ShowError(result.ErrorMessageId);
			}
		});
	}
}
