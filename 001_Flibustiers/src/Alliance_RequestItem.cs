/*
 * Shows one alliance invitation or entry request with the alliance's info widget, and sends the
 * player's answer to the server. Initialize fills the widget and the bindings, and it must come
 * before any action, because every action reads the stored invite. Declining asks for confirmation
 * first. Recalling also drops the request from the local alliance state when the server agrees.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

/// <summary>
/// A row of Alliance_RequestsTab: an alliance's invitation to the player (accept, or decline after a
/// confirmation) or the player's entry request to an alliance (recall).
/// </summary>
public class Alliance_RequestItem : APropertyBindableBehaviour
{
    [SerializeField] private GenericAllianceInfoWidget _allianceWidget;

    private AllianceInvite _invite;
    private bool _incoming;

    /// <summary>
    /// IsInvitation and IsRequest are always opposite, so a row is either an invitation or a
    /// request.
    /// </summary>
    [Bindable] private string SenderName => _invite == null ? string.Empty : _invite.SenderName;
    [Bindable] private bool IsInvitation => _incoming;
    [Bindable] private bool IsRequest => !_incoming;

    public void Initialize(AllianceInvite invite, bool incoming)
    {
        _invite = invite;
        _incoming = incoming;
        // The invite's AllianceInfo is read directly, so Initialize needs a non-null invite,
        // unlike SenderName, which tolerates null.
        _allianceWidget.Initialize(invite.AllianceInfo);
        MakeBindReadyAndRebindAll();
    }

    public void Accept()
    {
        if (_incoming)
            Game.Rpc.AcceptIncomingAllianceInvitation(_invite.AllianceId).Then(ShowError);
    }

    public void Decline()
    {
        if (!_incoming)
            return;
        // The decline RPC sits in the popup's accept event, so it is sent only if the player
        // confirms.
        Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
        {
            Content = I2.Loc.ScriptLocalization.RejectInvite,
            AcceptEvent = () => Game.Rpc.DeclineIncomingAllianceInvitation(_invite.AllianceId).Then(ShowError),
        });
    }

    public void Recall()
    {
        if (_incoming)
            return;
        Game.Rpc.RecallAllianceEntryRequest(_invite.AllianceId).Then(ack =>
        {
            // The local submission requests for this alliance are removed only on success, so a
            // failed recall leaves them in place.
            if (ack.Result)
                Game.State.AlliancesManager.RemoveSubmissionRequests(_invite.AllianceId);
            ShowError(ack);
        });
    }

    private static void ShowError(BoolAck ack)
    {
        if (!ack.Result)
            Game.UI.Manager.ShowError(ack.ErrorMessageId);
    }
}
