using Binding;
using BelneVo.Flibustiers.Common.Api;

/// <summary>
/// One row of the alliance invitations list: the player the request is about.
/// </summary>
public class Alliance_InvitationItem : APropertyBindableBehaviour
{
    private AllianceSubmissionRequest _request;

    [Bindable]
    private string Name => _request == null || _request.UserInfo == null ? string.Empty : _request.UserInfo.UserName;

    [Bindable]
    private string Level => _request == null || _request.UserInfo == null ? string.Empty : _request.UserInfo.CitadelLevel.ToString();

    /// <summary>
    /// Rows are recycled by the scroll, so every call rebinds with the new request.
    /// </summary>
    public void Initialize(AllianceSubmissionRequest request, SubmissionType type)
    {
        _request = request;
        MakeBindReadyAndRebindAll();
    }
}
