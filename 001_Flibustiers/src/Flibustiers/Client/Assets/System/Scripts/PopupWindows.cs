/*
 * Acts as the single host for popup content. Open counts nested opens, remembers the current and
 * previous content, brings the host to the front, sets the bindable title and button flags, and
 * shows only the window frame whose type matches the content. Close(content) lowers the count and
 * does the full close at zero, which clears state, hides the preview and deactivates the host
 * unless the next controller is itself popup content. Preview helpers show an async sprite or a
 * prefab in a shared container. The Anim coroutines drive an Animator by trigger names and wait
 * until the animation reports completion.
 */
using Flibustiers.Client.Assets.System.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts
{
    using global::System;
    using Components.GUI;
    using Utils;

    public class PopupWindows : APropertyBindableBehaviour
    {
        [Header("Popup Types and Dependencies")]
        public List<PopupWindowDependencies> PopupWindowTypes = new List<PopupWindowDependencies>();

        [SerializeField]
        private GameObject _previewContainer;

        [Space]
        [SerializeField] private Animator animator;
        private PopupsTemplate _popupsTemplate;
        /// <summary>
        /// Number of Open calls not yet matched by Close(content); the other Close overload resets
        /// it to 0.
        /// </summary>
        private int _openedCount;
        private PopupContent _previousContent;
        private PopupContent _currentContent;
        /// <summary>
        /// Set to Processing when a trigger fires; SetAnimState waits for OnAnimationComplete to
        /// set it back to Idle.
        /// </summary>
        private PopupAnimState _popupAnimState = PopupAnimState.Idle;
        
        public PopupsTemplate PopupsTemplate
        {
            // Created on first access and reused afterwards.
            get
            {
                if (_popupsTemplate == null)
                    _popupsTemplate = new PopupsTemplate();

                return _popupsTemplate;
            }
        }

        [Bindable]
        public string Title { get; private set; }

        [Bindable]
        public bool HasCloseBtn { get; private set; }

        [Bindable]
        public bool HasMarkerBtn { get; private set; }

        public bool IsAnimatorActive => animator.gameObject.activeInHierarchy && animator.isInitialized;

        public void Open(PopupContent content, string titleText, bool disableCloseBtn, bool disableMarkerBtn)
        {
            // Nested opens stack up: two Opens followed by one Close(content) leave the count at
            // 1, so the host stays open.
            _openedCount++;

            _previousContent = _currentContent;
            _currentContent = content;

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            // As the last sibling, the host draws above the other children of its parent.
            transform.SetAsLastSibling();

            // A null title becomes an empty string for the bindings.
            Title = titleText ?? string.Empty;

            HasCloseBtn = !disableCloseBtn;
            HasMarkerBtn = !disableMarkerBtn;

            PreprocessPopup();
            MakeBindReadyAndRebindAll();
        }

        private void PreprocessPopup()
        {
            foreach (var popupWindowDependencies in PopupWindowTypes)
            {
                if(popupWindowDependencies.windowTransform)
                    popupWindowDependencies.windowTransform.gameObject.SetActive(popupWindowDependencies.popupWindowType == _currentContent.popupWindowType);
            }
        }

        public enum EPopupWindowType
        {
            defaultPopup, blankPopup, bankPopup
        }

        [Serializable]
        public class PopupWindowDependencies
        {
            public EPopupWindowType popupWindowType;
            public Transform windowTransform;
        }

        public void Close(Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIController nextController = null)
        {
            _previousContent = null;
            _currentContent = null;
            // Resets the counter no matter how many opens are still pending.
            _openedCount = 0;

            if (_previewContainer != null)
            {
                foreach (Transform child in _previewContainer.transform)
                {
                    // Children are deactivated, not destroyed, so prefabs added by
                    // SetPrefabPreview stay under the container.
                    child.gameObject.SetActive(false);
                }

                _previewContainer.SetActive(false);
            }
            
            // The host stays active only when the next controller is popup content, so a following
            // popup reuses it; a null next controller deactivates it.
            if (nextController == null || !(nextController is PopupContent))
                gameObject.SetActive(false);
        }

        public void Close(PopupContent content, Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIController nextController = null)
        {
            _openedCount--;

            // The <= 0 test also triggers the full close when the count was already 0.
            if (_openedCount <= 0)
                Close(nextController);
        }

        public void SetImagePreview(AsyncSprite previewSprite)
        {
            // The container is shown even if it has no AsyncImage, in which case no sprite is
            // assigned.
            _previewContainer.SetActive(true);

            var asyncImage = _previewContainer.GetComponent<AsyncImage>();
            
            if (asyncImage != null)
            {
                asyncImage.enabled = true;
                asyncImage.Sprite = previewSprite;
            }
        }
        
        public void SetImagePreview(AsyncSprite previewSprite, Color color)
        {
            _previewContainer.SetActive(true);

            var asyncImage = _previewContainer.GetComponent<AsyncImage>();
            
            if (asyncImage != null)
            {
                asyncImage.enabled = true;
                asyncImage.Sprite = previewSprite;
                
                // The tint is applied only when the container has both an AsyncImage and an Image.
                var image = _previewContainer.GetComponent<Image>();
                if (image != null)
                {
                    image.color = color;
                }
            }
        }

        public void SetPrefabPreview(GameObject previewPrefab)
        {
            // Hides the container's own image so that only the prefab shows.
            var image = _previewContainer.GetComponent<UnityEngine.UI.Image>();
            if (image != null)
                image.enabled = false;

            _previewContainer.transform.AddChild(previewPrefab.transform);

            _previewContainer.SetActive(true);
            previewPrefab.SetActive(true);
        }
        
        public void CloseAll(Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupContent content)
        {
            // Hands the call to the UI manager, passing the content along.
            Game.UI.Manager.CloseAllPopups(content);
        }
        
        /// <summary>
        /// The names double as Animator trigger parameters through ToString, so the controller
        /// needs triggers named Show, Hide, ShowPanel, HidePanel and Idle.
        /// </summary>
        enum AnimationState
        {
            Show = 1,
            Hide = 2,
            ShowPanel = 3,
            HidePanel = 4,
            Idle = 5,
        }

        public enum PopupAnimState
        {
            Idle,
            Processing
        }
        
        public IEnumerator AnimShow()
        {
            yield return SetAnimState(AnimationState.Show);
        }
        
        public IEnumerator AnimHide()
        {
            yield return SetAnimState(AnimationState.Hide);
        }
        
        public IEnumerator AnimShowPanel()
        {
            yield return SetAnimState(AnimationState.ShowPanel);
        }
        
        public IEnumerator AnimHidePanel()
        {
            yield return SetAnimState(AnimationState.HidePanel);
        }

        IEnumerator SetAnimState(AnimationState state)
        {
            // Waits until the animator object is active in the hierarchy and initialized before
            // any trigger is set.
            yield return new WaitUntil(() => IsAnimatorActive);
            
            // The Idle trigger is set first and the requested one a frame later, so the two are
            // never set in the same frame.
            SetTrigger(AnimationState.Idle);
            yield return null;
            SetTrigger(state);
            _popupAnimState = PopupAnimState.Processing;

            // Ends when OnAnimationComplete resets the state or when the animator's object goes
            // inactive, so a hidden popup does not keep the coroutine waiting.
            yield return new WaitUntil(() => !animator.gameObject.activeInHierarchy || _popupAnimState == PopupAnimState.Idle);
        }

        void SetTrigger(AnimationState state)
        {
            // Clears every trigger except Idle before setting the new one, so a trigger left
            // unused by an earlier call cannot fire later.
            foreach (AnimationState animState in Enum.GetValues(typeof(AnimationState)))
            {
                if(animState != AnimationState.Idle)
                    animator.ResetTrigger(animState.ToString());
            }
            
            animator.SetTrigger(state.ToString());
        }

        void OnAnimationComplete()
        {
            _popupAnimState = PopupAnimState.Idle;
        }
    }
}
