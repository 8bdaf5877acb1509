/*
 * Slides the small tutorial popup vertically between fixed heights, with an off-screen slot above
 * and one below the visible ones; its position alone decides whether it counts as visible. Show
 * snaps the popup to the hidden slot on the side it enters from and animates it in. Hide slides it
 * out toward the hidden slot on its own side. A click runs a one-shot action and then hides the
 * popup.
 */
using System;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public enum PopupPosition
    {
        HideUpper,
        Upper,
        Midle,
        Bottom,
        HideBottom,
        // Names the act-3 tutorial uses: the PC version keeps the popup at mid height, mobile at
        // the bottom.
        Right = Midle,
        Down = Bottom
    }

    public class TutorialSmallPopup : MonoBehaviour
    {
        static TutorialSmallPopup _instance;
        /// <summary>
        /// Position used by the SetPosition context-menu command in the editor.
        /// </summary>
        [SerializeField] PopupPosition targetPosition = PopupPosition.Midle;
        [SerializeField] Transform tutorialObject;
        [SerializeField] Text text;
        [SerializeField] Canvas canvas;

        private PopupPosition _popupPosition;
        private RectTransform rectTransform;
        public Action OnButtonClickOneShotAction;

        /// <summary>
        /// The setter skips SetPopupPosition when the value doesn't change.
        /// </summary>
        private PopupPosition popupPosition
        {
            get
            {
                return _popupPosition;
            }
            set
            {
                if(_popupPosition == value)
                {
                    return;
                }
                SetPopupPosition(value);
                _popupPosition = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return _popupPosition != PopupPosition.HideBottom && _popupPosition != PopupPosition.HideUpper;
            }
        }

        public static TutorialSmallPopup GetInstance()
        {
            if (_instance == null)
            {
                GameObject loadedResource = Resources.Load<GameObject>("TutorialSmallPopup");
                GameObject popupObject = Instantiate(loadedResource, Game.UI.Manager.UIContent);
                _instance = popupObject.GetComponent<TutorialSmallPopup>();
                // Created under the UI content with its own sorting on layer UI_Spinner, then
                // placed at the upper hidden slot with no animation.
                _instance.canvas.overrideSorting = true;
                _instance.canvas.sortingLayerName = "UI_Spinner";
                _instance.canvas.sortingOrder = 0;
                _instance.transform.position = new Vector3(0, 0, -100);
                _instance.transform.localScale = Vector3.one;
                var rect = _instance.GetComponent<RectTransform>();
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                _instance.SetPopupPosition(PopupPosition.HideUpper, true);
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }


        void Awake()
        {
            rectTransform = tutorialObject.GetComponent<RectTransform>();
        }

        public void SetPopupPosition(PopupPosition newPosition, bool force = false, Action onFinishAction = null)
        {
            //Fix z position
            Vector3 position = _instance.transform.localPosition;
            position.z = -100;
            _instance.transform.localPosition = position;

            var scaler = GetComponentInParent<CanvasScaler>();
            // Slot spacing is 38% of the scaler's reference height, negative so that higher enum
            // values sit lower. For example, with a reference height of 1000, len is -380, so
            // HideUpper (0) lands at 760, Upper at 380, Midle at 0, Bottom at -380 and HideBottom
            // at -760.
            float len = -scaler.referenceResolution.y * 0.5f * 0.76f;

            float finalPosition = ((int)newPosition - 2) * len;
            Vector2 pos = rectTransform.anchoredPosition;
            pos.y = finalPosition;
            // The new position is stored before the tween starts, so IsVisible already reflects
            // the target while the popup is still moving.
            _popupPosition = newPosition;
            // Killing the running tween on this rect stops an earlier slide without completing it,
            // so that slide's finish action does not run.
            DOTween.Kill(rectTransform);
            if (force)
            {
                rectTransform.anchoredPosition = pos;
                if (onFinishAction != null)
                {
                    onFinishAction();
                }
            }
            else
            {
                rectTransform.DOAnchorPos(pos, 0.5f).SetEase(Ease.InOutCubic).OnComplete(() =>
                {
                    if (onFinishAction != null)
                    {
                        onFinishAction();
                    }
                });
            }
        }

        [ContextMenu("SetPosition")]
        void EditorSetPosition()
        {
            SetPopupPosition(targetPosition);
        }

        public void Show(string message, PopupPosition newPosition)
        {
            text.text = message;
            // Upper enters from above; every other position, including Right and Down, enters from
            // below.
            if(newPosition == PopupPosition.Upper)
            {
                SetPopupPosition(PopupPosition.HideUpper, true);
            }
            else
            {
                SetPopupPosition(PopupPosition.HideBottom, true);
            }
            SetPopupPosition(newPosition);
        }

        public void HideWithPosition(PopupPosition newPosition, bool force = false)
        {
            SetPopupPosition(newPosition, force);
        }

        public void OnPopupClick()
        {
            if (OnButtonClickOneShotAction != null)
            {
                OnButtonClickOneShotAction();
                // Cleared after running so the action fires only on the first click.
                OnButtonClickOneShotAction = null;
            }
            Hide();
        }

        public void Hide(Action onHide = null)
        {
            // Only Upper exits upward; any other current position exits through the bottom slot.
            if (_popupPosition == PopupPosition.Upper)
            {
                SetPopupPosition(PopupPosition.HideUpper, false, onHide);
            }
            else
            {
                SetPopupPosition(PopupPosition.HideBottom, false, onHide);
            }
        }
    }
}
