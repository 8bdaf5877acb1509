/*
 * A holdable button that shows hold progress by raising the image's fillAmount instead of scaling
 * it. An optional hint text fades in with the fill and fades out on release.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ButtonHoldableImageFill : ButtonHoldable
{
    protected override void StartAnim()
    {
        if (_progressImage == null)
        {
            return;
        }
        ResetAnimState();
        _progressImage.DOKill(false);
        // fillAmount changes the drawn area only when the Image type is Filled; with the 0.3 s
        // delay, the fill ends at 0.6 s, when the hold fires.
        _progressImage.DOFillAmount(1f, AnimTime).SetDelay(0.3f);
        if (_hintText != null)
        {
            _hintText.DOKill(false);
            _hintText.DOFade(1f, 0.1f).SetDelay(0.3f);
        }
    }

    protected override void StopAnim()
    {
        if (_progressImage == null)
        {
            return;
        }
        _progressImage.DOKill(false);
        _progressImage.DOFade(0f, 0.1f);
        if (_hintText != null)
        {
            _hintText.DOKill(false);
            _hintText.DOFade(0f, 0.1f);
        }
    }

    protected override void ResetAnimState()
    {
        if (_progressImage == null)
        {
            return;
        }
        _progressImage.fillAmount = 0f;
        _progressImage.color = _progressImage.color.WithAlpha(1f);
        if (_hintText != null)
        {
            _hintText.gameObject.SetActive(true);
            _hintText.color = _hintText.color.WithAlpha(0f);
        }
    }

    [SerializeField]
    private Text _hintText;
}
