/*
 * Shows the large tutorial popup with a character, a message and a row of action buttons, as one
 * lazily created instance kept across scene loads. A locked show turns on the lock image, types
 * the message out and hides the tutorial arrow. For as long as the popup stays, it keeps the arrow
 * hidden whenever the arrow is shown again. An unlocked show writes the message at once and leaves
 * the arrow alone. Hide reverses this, reports the popup as a tutorial action and then runs the
 * caller's callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    /// <summary>
    /// Picks the label of a popup button; Nothing leaves the template's text unchanged.
    /// </summary>
    public enum TutorialPopupAction
    {
        Continue,
        Start,
        Nothing
    }

    public class TutorialBigPopup : MonoBehaviour
    {
        static TutorialBigPopup _instance;
        [SerializeField] Transform _popupObject;
        [SerializeField] Transform buttonsContainer;
        [SerializeField] ButtonColored buttonTemplate;
        [SerializeField] Text text;
        [SerializeField] TutorialTypedText typedText;
        [SerializeField] Canvas canvas;
        [SerializeField] GameObject _tutorialCharacter3D;
        [SerializeField] GameObject _tutorialCharacter2D;
        [SerializeField] GameObject _lockImage;

        /// <summary>
        /// Set by SetStartIdleAnimation and cleared after the next show, so it affects that one
        /// show only.
        /// </summary>
        bool _idleAnimation;
        public bool _isVisible;
        /// <summary>
        /// Owns the subscription to arrow-show events of the current locked show; it is terminated
        /// on hide or on the next show.
        /// </summary>
        LifetimeDefinition _lifetimeDefinition;

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
        }

        /// <summary>
        /// Lock mode of the current or last show; Hide uses it to decide whether the arrow must be
        /// given back.
        /// </summary>
        bool _withLock = true;

        public static TutorialBigPopup GetInstance()
        {
            if (_instance == null)
            {
                var loadedResource = Resources.Load<GameObject>("TutorialBigPopup");
                var go = Instantiate(loadedResource);
                _instance = go.GetComponent<TutorialBigPopup>();
                // The popup body starts inactive and the root rect is stretched to fill its
                // parent.
                _instance.transform.position = new Vector3(0, 0, -100);
                _instance.transform.localScale = Vector3.one;
                _instance._popupObject.gameObject.SetActive(false);
                var rect = _instance.GetComponent<RectTransform>();
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }

        public void ShowWithoutLock(string message, Dictionary<TutorialPopupAction, Action> actions = null)
        {
            Show(message, actions, false);
        }

        public void SetStartIdleAnimation()
        {
            _idleAnimation = true;
        }

        public void Show(string message, Dictionary<TutorialPopupAction, Action> actions = null, bool withLock = true)
        {
            _popupObject.gameObject.SetActive(true);
            // An unlocked show over a locked one gives the arrow back and drops the locked show's
            // arrow subscription, which would hide it again.
            if (_isVisible && _withLock && !withLock)
            {
                SetArrowVisibility(true);
                if (_lifetimeDefinition != null)
                {
                    _lifetimeDefinition.Terminate();
                    _lifetimeDefinition = null;
                }
            }
            _withLock = withLock;
            _lockImage.SetActive(_withLock);
            TryStartAnimation(_withLock);
            SetPopupText(message);
            FillButtons(actions);
            _isVisible = true;
            if (_withLock)
            {
                SetArrowVisibility(false);
                if (_lifetimeDefinition != null)
                {
                    // Terminating the previous definition first keeps one arrow subscription at a
                    // time.
                    _lifetimeDefinition.Terminate();
                }
                _lifetimeDefinition = Game.Lifetime.Define();
                TutorialArrow.GetInstance().SubscribeOnArrowShow(_lifetimeDefinition.Lifetime,
                    () => { SetArrowVisibility(!_isVisible); });
            }
        }

        void SetPopupText(string message)
        {
            if (_withLock)
            {
                typedText.TypedMessage = message;
            }
            else
            {
                typedText.Message = message;
            }
        }

        void TryStartAnimation(bool withLock)
        {
            var skeletonAnim = _tutorialCharacter3D.GetComponentInChildren<Animator>();
            // The entry clip "In" plays only on a locked show with no pending idle request; every
            // other show goes straight to the idle clip.
            if (withLock && !_idleAnimation)
            {
                skeletonAnim.Play("In");
            }
            else
            {
                skeletonAnim.Play("Idle_01 0");
            }
            _idleAnimation = false;
        }


        void SetArrowVisibility(bool visible)
        {
            // The arrow is hidden through its CanvasGroup alpha, so the arrow object stays active.
            TutorialArrow.GetInstance().GetComponent<CanvasGroup>().alpha = visible ? 1 : 0;
        }

        void FillButtons(Dictionary<TutorialPopupAction, Action> actions)
        {
            foreach (Transform child in buttonsContainer)
            {
                // Buttons from the previous show are destroyed before the new set is built; a null
                // dictionary leaves no buttons.
                Destroy(child.gameObject);
            }

            if (actions == null)
                return;

            foreach (var kvp in actions)
            {
                var action = kvp.Value;
                if(action == null)
                {
                    // A null action becomes a plain Hide, so every button at least closes the
                    // popup.
                    action = () => { Hide(); };
                }
                InitButton(kvp.Key, action);
            }
        }

        void InitButton(TutorialPopupAction type, Action action)
        {
            var button = Instantiate(buttonTemplate, buttonsContainer);
            button.SetButtonColor(EButtonColor.Green);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                action();
            });
            button.gameObject.SetActive(true);
            switch (type)
            {
                case TutorialPopupAction.Continue:
                    button.ButtonText.text = I2.Loc.ScriptLocalization.Continue;
                    break;
                case TutorialPopupAction.Start:
                    button.ButtonText.text = I2.Loc.ScriptLocalization.Start;
                    break;
            }
        }

        public void Hide(Action onHide = null)
        {
            _isVisible = false;
            _popupObject.gameObject.SetActive(false);
            // Listeners receive this popup as the action object; MiniTutorialWorkshop ignores it
            // for that reason.
            Game.UI.Manager.NotifyOnTutorialAction(this);
            if (_lifetimeDefinition != null)
            {
                _lifetimeDefinition.Terminate();
                _lifetimeDefinition = null;
            }
            if (_withLock)
            {
                SetArrowVisibility(true);
            }
            if (onHide != null)
            {
                onHide();
            }
        }
    }
}
