/*
 * Slides its RectTransform in steps, one per active content panel, by the widths or heights of
 * those panels plus spacing. PlayNextState advances a step counter that wraps from the last step
 * back to 0, then tweens from wherever the panel is. OnEnable snaps back to step 0 and the
 * position recorded in Awake.
 */
using System.Linq;
using Binding;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.WindowComponents
{
    [RequireComponent(typeof(RectTransform))]
    public class UIPanelDependsTweener : APropertyBindableBehaviour
    {
        [SerializeField]
        private float _duration;

        [SerializeField]
        private RectTransform[] _contents;

        [SerializeField]
        private UIPanelDependsTweener.Orientation _orientation;

        [SerializeField]
        private UITweener.Method _ease;

        [SerializeField]
        private float _space;

        private int _currentState;

        private Vector2 _initPosition;

        private RectTransform _rectTransform;

        [Bindable]
        public bool CanOpen
        {
            get
            {
                // Recomputed on each read, because Length counts only non-null, active contents at
                // that moment.
                return _currentState < Length;
            }
        }

        private int Length
        {
            get
            {
                return _contents.Count(delegate (RectTransform item)
                {
                    return item != null && item.gameObject.activeSelf;
                });
            }
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _initPosition = _rectTransform.anchoredPosition;
        }

        public void OnEnable()
        {
            _currentState = 0;
            _rectTransform.anchoredPosition = _initPosition;
            RaisePropertyChanged("CanOpen");
        }

        public void PlayNextState()
        {
            // Cycles through 0..Length: with three active contents the steps run 0, 1, 2, 3, 0,
            // and CanOpen is false at 3.
            _currentState = (_currentState + 1) % (Length + 1);
            RaisePropertyChanged("CanOpen");
            PlayState();
        }

        private void PlayState()
        {
            Vector2 vector = Vector2.zero;
            // i counts the active contents already added while j walks the array; null or inactive
            // entries advance only j.
            for (int i = 0, j = 0; i < _currentState; j++)
            {
                if (j >= _contents.Length)
                {
                    break;
                }
                if (!(_contents[j] == null) && _contents[j].gameObject.activeSelf)
                {
                    if (_orientation == UIPanelDependsTweener.Orientation.Horizontal)
                    {
                        // Example: widths 100 and 80 with space 10 give step 2 an offset of
                        // 100+10+80+10 = 200.
                        vector.x += _contents[j].rect.width + _space;
                    }
                    else
                    {
                        vector.y += _contents[j].rect.height + _space;
                    }
                    i++;
                }
            }
            TweenPosition tweenPosition 
                = TweenPosition.BeginForRectTransform(
                    gameObject, _duration, _initPosition + vector);
            // The tween starts from the current position rather than the previous step's target,
            // so an interrupted tween continues from where the panel is.
            tweenPosition.from = _rectTransform.anchoredPosition;
            tweenPosition.method = _ease;
        }

        private enum Orientation
        {
            Horizontal,
            Vertical
        }
    }
}
