/*
 * Shows a loading indicator parented under an image while the image loads. SetTarget attaches the
 * indicator to the graphic. Play hides the image at once and shows the indicator. Stop fades the
 * image back in over 0.1 seconds and hides the indicator. SetData ignores its data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine {
    public class CustomAsyncImagePreloader : AAsyncPreloader {
        [SerializeField]
        private TweenRotation _tweener = null;

        private Image _targetImage = null;
        private float _cachedAlpha = 1f;

        public override void Play(bool startFrame = false) {
            if (_targetImage != null) {
                // A zero-length fade with ignoreTimeScale true hides the image at once, even while
                // the time scale is zero.
                _targetImage.CrossFadeAlpha(0f, 0f, true);
            }
            gameObject.SetActive(true);
        }

        public override void Stop() {
            if (_targetImage != null) {
                _targetImage.CrossFadeAlpha(1f, 0.1f, true);
            }
            gameObject.SetActive(false);
        }

        public override void SetData(AsyncPreloaderData data) { }

        public override void SetTarget(Component graphic) {
            // Passing false for worldPositionStays keeps the indicator's local layout values
            // instead of its world position.
            transform.SetParent(graphic.transform, false);
            // A graphic that is not an Image leaves _targetImage null, so Play and Stop then only
            // show or hide the indicator.
            _targetImage = graphic as Image;
            if (_targetImage != null) {
                _cachedAlpha = _targetImage.color.a;
            }
        }

        private void UpdatePreloaderSize() {
            if (transform.parent == null) {
                return;
            }
            var parentRect = transform.parent.GetComponent<RectTransform>();
            var minSize = Mathf.Min(parentRect.rect.width, parentRect.rect.height);
            minSize = Mathf.Clamp(minSize * 0.2f, 100f, 220f);

            var rect = GetComponent<RectTransform>();
            rect.sizeDelta = Vector2.one * minSize;
        }
    }
}
