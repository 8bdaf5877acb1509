/*
 * Shows one alliance submission in a row and sends the chosen answer to the server; Initialize
 * must run first, since both the bound values and the actions read the request and type it stores.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

/// <summary>
/// A row of Alliance_InvitationsTab: a player's request to enter the alliance (accept or reject) or
/// the alliance's invitation to a player (recall).
/// </summary>
public class Alliance_InvitationItem : APropertyBindableBehaviour
{
    private AllianceSubmissionRequest _request;
    private SubmissionType _type;

    /// <summary>
    /// Gives empty text rather than failing when no request or user info is set yet.
    /// </summary>
    [Bindable]
    private string Name => _request == null || _request.UserInfo == null ? string.Empty : _request.UserInfo.UserName;

    [Bindable]
    private string Level => _request == null || _request.UserInfo == null ? string.Empty : _request.UserInfo.CitadelLevel.ToString();

    [Bindable]
    private bool IsIncoming => _type == SubmissionType.In;

    public void Initialize(AllianceSubmissionRequest request, SubmissionType type)
    {
        _request = request;
        _type = type;
        MakeBindReadyAndRebindAll();
    }

    public void Accept()
    {
        // Each action runs only for its own direction: Accept and Reject for In, and Recall only
        // for Out. Any other call is ignored.
        if (_type == SubmissionType.In)
            Game.Rpc.AcceptIncomingAllianceRequest(_request.UserInfo.UserId).Then(ShowError);
    }

    public void Reject()
    {
        if (_type == SubmissionType.In)
            Game.Rpc.RejectIncomingAllianceRequest(_request.UserInfo.UserId).Then(ShowError);
    }

    public void Recall()
    {
        if (_type == SubmissionType.Out)
            Game.Rpc.RecallInvitation(_request.UserInfo.UserId).Then(ShowError);
    }

    /// <summary>
    /// On success this shows nothing; a failed acknowledgement shows its error message id.
    /// </summary>
    private static void ShowError(BoolAck ack)
    {
        if (!ack.Result)
            Game.UI.Manager.ShowError(ack.ErrorMessageId);
    }
}
