/*
 * Shows one quest row with a detail section that can be expanded. SetState swaps the state,
 * rebinds, and snaps the detail section to its current open or closed look without animating.
 * OpenDetailView toggles that section with scale, fade and arrow tweens. The row's own appear and
 * vanish animations scale it vertically, and the layout group is refreshed on each tween frame so
 * rows below follow.
 */
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Utils;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class CampaignQuestItem : APropertyBindableBehaviour, ITutorialValueObject
{
    [SerializeField] private Transform _detailedInfo;
    [SerializeField] private UnityEngine.UI.Extensions.ScalableVerticalLayoutGroup _layoutGroup;
    [SerializeField] private Text _detailedQuestText;
    [SerializeField] private Text _rewartText;
    [SerializeField] private Transform _arrow;
    [SerializeField] private CanvasGroup _canvasGroup;

    private CampaignQuestState _entry;
    private bool _isDetailedViewOpen;

    /// <summary>
    /// Kept so that a new toggle can kill the running tween before starting the reverse one.
    /// </summary>
    private Tweener _detailInfoTween;
    private Tweener _detailTextTween;
    private Tweener _rewardTextTween;
    private Tweener _arrowTween;

    [Bindable]
    private AsyncSprite Icon => _entry.GetIcon();

    [Bindable]
    private bool ShowClaimButton => IsDone && !IsClaimed;

    [Bindable]
    private bool ShowActionButton => !IsDone && !IsClaimed && _entry.NeedInternalAction();

    [Bindable]
    private string ActionButtonText => _entry.GetActionButtonText();

    [Bindable]
    private string TaskText => _entry.GetTask();

    [Bindable]
    private string DetailedText => _entry.GetDetailedTask();

    [Bindable]
    private string RewardText => _entry.GetRewardText();

    [Bindable]
    private bool IsDetailedViewOpen => _isDetailedViewOpen;

    private bool IsDone => _entry.Status == CampaignItemStatus.DONE;

    private bool IsClaimed => _entry.Status == CampaignItemStatus.CLAIMED;

    public CampaignQuestState State => _entry;

    public void SetState(CampaignQuestState entry)
    {
        _entry = entry;
        MakeBindReadyAndRebindAll();
        // The state can change while the row is reused, so the detail parts are reset here to
        // match the open flag.
        _detailedInfo.localScale = _isDetailedViewOpen ? Vector3.one : new Vector3(1, 0, 1);
        _detailedQuestText.color = _detailedQuestText.color.WithAlpha(_isDetailedViewOpen ? 1 : 0);
        _rewartText.color = _rewartText.color.WithAlpha(_isDetailedViewOpen ? 1 : 0);
    }

    /// <summary>
    /// Alpha and vertical scale are zeroed first, so the row stays hidden during the delay; DOKill
    /// drops any earlier tweens on the same target.
    /// </summary>
    public void AnimateQuestAdded(float delay = .7f)
    {
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.DOKill();
            _canvasGroup.DOFade(1, .15f).SetDelay(delay);
        }

        if (transform != null)
        {
            transform.localScale = new Vector3(1, 0, 1);
            transform.DOKill();
            // Refreshing the layout on every frame lets siblings move as the row's height changes.
            transform.DOScaleY(1, .2f).OnUpdate(() =>
            {
                if (_layoutGroup != null)
                {
                    _layoutGroup.UpdateGroup();
                }
            }).SetDelay(delay);
        }
    }

    /// <summary>
    /// With the defaults, the fade starts at 0.45 s and runs for 0.15 s; the shrink starts at 0.5
    /// s, and the object is destroyed at 0.7 s.
    /// </summary>
    public void AnimateQuestClaimedAndDestroy(float delay = 0.5f)
    {
        transform.DOKill();
        transform.DOScaleY(0, .2f).SetDelay(delay).OnComplete(() =>
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }).OnUpdate(_layoutGroup.UpdateGroup);
        _canvasGroup.DOKill();
        _canvasGroup.DOFade(0, .15f).SetDelay(delay - .05f);
    }

    public void OpenDetailView()
    {
        _isDetailedViewOpen = !_isDetailedViewOpen;

        RaisePropertyChanged(nameof(IsDetailedViewOpen));

        _detailInfoTween.Kill();
        _detailInfoTween = _detailedInfo.DOScaleY(_isDetailedViewOpen ? 1 : 0, 0.2f).SetEase(Ease.OutQuart).OnUpdate(_layoutGroup.UpdateGroup);
        _detailTextTween.Kill();
        // On opening, the texts fade in 0.05 s and 0.1 s after the scale starts; on closing, all
        // the tweens start together.
        _detailTextTween = _detailedQuestText.DOFade(_isDetailedViewOpen ? 1 : 0, 0.13f).SetDelay(_isDetailedViewOpen ? 0.05f : 0);
        _rewardTextTween.Kill();
        _rewardTextTween = _rewartText.DOFade(_isDetailedViewOpen ? 1 : 0, 0.13f).SetDelay(_isDetailedViewOpen ? 0.1f : 0);
        _arrowTween.Kill();
        // Open rotates the arrow to -90° about Z; closed returns it to zero.
        _arrowTween = _arrow.DORotate(_isDetailedViewOpen ? Vector3.back * 90 : Vector3.zero, 0.13f, RotateMode.Fast).SetEase(Ease.InOutSine);
    }

    public void ClaimButtonClick()
    {
        // Only sends the request; this row does not change its own state.
        Game.Rpc.ClaimCampaignQuest(_entry.QuestId);
    }

    public void ActionButtonClick()
    {
        _entry.InternalAction().Invoke();
    }

    public object GetTutorialValue()
    {
        return _entry;
    }
}
