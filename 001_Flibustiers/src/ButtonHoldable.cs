/*
 * Extends Button with a long press: pressing starts a waiting coroutine and a progress animation,
 * and releasing or leaving the button before the wait ends cancels both. Awake enables the hold
 * only when onHold has listeners set in the inspector. Subclasses replace the animation through
 * StartAnim, StopAnim and ResetAnimState.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Utils;

public class ButtonHoldable : Button
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        StartHold();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        StopHold();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        StopHold();
    }

    public bool IsHoldable
    {
        get
        {
            return _isHoldable;
        }
        set
        {
            _isHoldable = value;
            if (_hint != null)
            {
                _hint.gameObject.SetActive(_isHoldable);
            }
        }
    }

    protected float AnimTime
    {
        get
        {
            return DelayTime;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ResetAnimState();
        // GetPersistentEventCount counts only serialized listeners, so listeners added with
        // AddListener at runtime do not make the button holdable.
        IsHoldable = _isHoldable = onHold.GetPersistentEventCount() != 0;
    }

    private void StartHold()
    {
        if (!IsHoldable)
        {
            return;
        }
        _holdCoroutine = StartCoroutine(HoldAwait());
        StartAnim();
    }

    private void StopHold()
    {
        if (!IsHoldable)
        {
            return;
        }
        if (_holdCoroutine != null)
        {
            StopCoroutine(_holdCoroutine);
        }
        StopAnim();
    }

    private IEnumerator HoldAwait()
    {
        // The wait matches the animation: a 0.3 s delay plus an AnimTime of 0.3 s makes the bar
        // full at 0.6 s.
        yield return new WaitForSeconds(0.6f);
        // onHold fires only if the button is still pressed when the wait ends.
        if (!IsPressed())
        {
            yield break;
        }
        onHold.Invoke();
        StopAnim();
        yield break;
    }

    protected virtual void StartAnim()
    {
        if (_progressImage == null)
        {
            return;
        }
        // Kills running tweens and resets scale and alpha, so a new press starts from an empty,
        // opaque bar even during a fade-out.
        _progressImage.DOKill();
        ResetAnimState();
        _progressImage.transform.DOKill();
        _progressImage.transform.DOScaleX(1f, AnimTime).SetDelay(0.3f);
    }

    protected virtual void StopAnim()
    {
        if (_progressImage == null)
        {
            return;
        }
        _progressImage.DOKill(false);
        // Fades out over 0.1 s but leaves the scale as it is; the next StartAnim resets it.
        _progressImage.DOFade(0f, 0.1f);
    }

    protected virtual void ResetAnimState()
    {
        if (_progressImage == null)
        {
            return;
        }
        _progressImage.transform.localScale = _progressImage.transform.localScale.SetX(0f);
        _progressImage.color = _progressImage.color.WithAlpha(1f);
    }

    protected const float HoldTime = 0.6f;

    protected const float DelayTime = 0.3f;

    [SerializeField]
    [HideInInspector]
    public UnityEvent onHold;

    [SerializeField]
    private Transform _hint;

    [SerializeField]
    protected Image _progressImage;

    private bool _isHoldable;

    private Coroutine _holdCoroutine;
}
