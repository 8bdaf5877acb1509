/*
 * Drives the animations of one campaign act item. OnActUpdated keeps the previous and the new act
 * state. It compares them to start a progress tween or to spawn floating "+N" texts.
 * OnFullInfoOpened expands or collapses the details panel. Every step returns early once the
 * current state is Claimed.
 */
using DG.Tweening;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utils;

public class CampaignActItemAnimationController : MonoBehaviour
{
    [SerializeField]
    private Image _progressBar;

    [Space, SerializeField]
    private Text _currentPointsText;

    [SerializeField]
    private Text _goalText;

    [SerializeField]
    private CanvasGroup _fullItemCanvasGroup;

    [SerializeField]
    private Transform _marginBottomItem;

    [SerializeField]
    private ScalableVerticalLayoutGroup _verticalLayoutGroup;

    [SerializeField]
    private Transform _arrow;

    private CampaignActState _entry = new CampaignActState();

    private float _progress;

    private float _pbBrightness;
    private Tweener _progressTween;
    private Tweener _brightnessTween;
    private CampaignActState _oldEntry;

    private bool IsClaimed
    {
        get { return _entry.Status == CampaignItemStatus.Claimed; }
    }

    public void OnInit(CampaignActState entry)
    {
        // A claimed act collapses its details first and calls OnImageLoaded after a 0.2 s Timeline
        // delay; other states call it at once.
        if (entry.Status == CampaignItemStatus.Claimed)
        {
            OnFullInfoOpened(false);
            Flibustiers.Client.Assets.System.Core.Game.Timeline.AddAction(OnImageLoaded, 0.2f);
        }
        else
        {
            OnImageLoaded();
        }
    }

    public void OnClose()
    {
    }

    public void OnFullInfoOpened(bool value)
    {
        if (value)
        {
            // The panel is activated before the fade-in so the tween is visible; on close it is
            // deactivated only when the scale tween completes.
            _fullItemCanvasGroup.gameObject.SetActive(true);
        }

        // Killing the running tweens first keeps an open and a close from fighting over the same
        // values.
        _fullItemCanvasGroup.DOKill();
        _fullItemCanvasGroup.transform.DOKill();
        _fullItemCanvasGroup.DOFade(value ? 1 : 0, value ? 0.2f : 0.1f).SetDelay(value ? 0.2f : 0);
        // Redrawing the layout group on each tween step lets the items below follow the panel's
        // changing height.
        _fullItemCanvasGroup.transform.DOScaleY(value ? 1 : 0, 0.3f)
            .OnUpdate(_verticalLayoutGroup.UpdateGroup)
            .OnComplete(() =>
            {
                if (!value)
                {
                    _fullItemCanvasGroup.gameObject.SetActive(false);
                }
            });
        _marginBottomItem.DOKill();
        _marginBottomItem.DOScaleY(value ? 1 : 0, 0.2f);
        _arrow.DOKill();
        // Vector3.back * 90 turns the arrow to -90 degrees around z when opened and back to 0 when
        // closed.
        _arrow.DORotate(Vector3.back * 90 * (value ? 1 : 0), 0.3f).SetEase(Ease.InOutSine);
    }

    public void OnImageLoaded()
    {
        RunActAppearance();
        if (IsClaimed)
        {
            RunProgressAnimation(true);
            return;
        }
    }

    public void OnActUpdated(CampaignActState newEntry, bool isFirstUpdate)
    {
        _oldEntry = _entry;
        _entry = newEntry;

        // _oldEntry is stored before this return, so later comparisons use the state just
        // replaced.
        if (IsClaimed) return;

        // && binds tighter than ||, so this runs on a later update whose progress grew, or on any
        // update whose old goal was 0.
        if (!isFirstUpdate && _oldEntry.GetProgress() < newEntry.GetProgress() || _oldEntry.Goal == 0)
            OnProgressChanged(isFirstUpdate);
        
        // Texts are spawned only on later updates, when points or goal changed and the old goal
        // was non-zero. For example, goal 100→120 and points 40→55 give "+20" and "+15".
        if (!isFirstUpdate)
            if (_entry.CurrentPoints != _oldEntry.CurrentPoints || _entry.Goal != _oldEntry.Goal)
                if (_oldEntry.Goal != 0)
                    OnNumbersChanged();

        if (_oldEntry.Status == CampaignItemStatus.Active && newEntry.Status == CampaignItemStatus.Completed)
        {
            OnActCompleted();
        }

        if (_oldEntry.Status == CampaignItemStatus.Completed && newEntry.Status == CampaignItemStatus.Claimed)
        {
            OnActClaimed();
        }
    }

    private void OnProgressChanged(bool IsFirstUpdate)
    {
        if (IsClaimed) return;
        RunProgressAnimation(IsFirstUpdate);
    }

    private void OnNumbersChanged()
    {
        if (IsClaimed) return;
        var diff = _entry.Goal - _oldEntry.Goal;
        if (diff != 0)
        {
            SpawnProgressChangedText(_goalText, diff);
        }
        diff = _entry.CurrentPoints - _oldEntry.CurrentPoints;
        if (diff != 0)
        {
            SpawnProgressChangedText(_currentPointsText, diff);
        }
    }

    private void OnActCompleted()
    {
        if (IsClaimed) return;

    }

    private void OnActClaimed()
    {
        if (IsClaimed) return;

    }

    private void RunActAppearance()
    {

    }

    private void SpawnProgressChangedText(Text item, long delta)
    {
        if (IsClaimed) return;

        // The clone is made beside the original so it appears over it.
        var txtItem = Instantiate(item.gameObject, item.transform.parent).GetComponent<Text>();

        // The binders are removed from the copy so bound values do not overwrite the delta text.
        var binders = txtItem.GetComponents<Binding.ABinder>();
        for (int i = 0; i < binders.Length; i++)
        {
            Destroy(binders[i]);
        }

        txtItem.transform.localScale = Vector3.one;
        var amount = delta.ToCommaString();
        // Only positive deltas get a "+" prefix; the color is green for a gain, red otherwise, and
        // starts fully transparent.
        txtItem.text = (delta > 0 ? "+" : string.Empty) + amount;
        txtItem.fontSize = txtItem.fontSize + 5;
        txtItem.color = (delta > 0 ? Color.green : Color.red).WithAlpha(0);

        var animTime = 0.15f;
        var showDelay = 1.5f;
        txtItem.DOFade(1, animTime);
        txtItem.transform.DOLocalMove(new Vector3(40, 40), showDelay).SetRelative();
        // The text fades in for 0.15 s and drifts (40, 40) over 1.5 s. Its fade-out starts at 1.35
        // s, so it ends as the object is destroyed at 1.5 s.
        txtItem.DOFade(0, animTime).SetDelay(showDelay - animTime);
        Destroy(txtItem.gameObject, showDelay);
    }

    private void RunProgressAnimation(bool useAnimDelay = false)
    {
        if (IsClaimed) return;
        // A zero goal is skipped because it is the divisor below.
        if (_entry.Goal == 0) return;

        // Example: 30 points of a 120 goal give an end value of 0.25.
        var endValue = (float)_entry.CurrentPoints / _entry.Goal;
        var scanDuration = 0.8f;
        var animDelay = useAnimDelay ? 0.3f : 0f;

        // Kill(false) stops the old tween without jumping to its end, so the new one starts from
        // the current _progress.
        _progressTween.Kill(false);
        _progressTween = DOVirtual.Float(_progress, endValue, scanDuration, f =>
        {
            _progress = f;
        }).SetDelay(animDelay).SetEase(Ease.InOutQuart);

        _brightnessTween.Kill(false);
        // Two yoyo loops of 0.4 s each take brightness to 1 and back, matching the 0.8 s progress
        // scan.
        _brightnessTween = DOVirtual.Float(_pbBrightness, 1, scanDuration / 2, f =>
        {
            _pbBrightness = f;
        }).SetDelay(animDelay).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo)
            .OnComplete(() =>
            {
                // After the pulse the brightness is reset to 0, so the next pulse runs between 0
                // and 1.
                _pbBrightness = 0;
            });
    }
}
