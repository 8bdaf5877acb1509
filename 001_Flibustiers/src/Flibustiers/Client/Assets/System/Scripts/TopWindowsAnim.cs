using System.Collections;
using Binding;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts
{
    /// <summary>
    /// Скрипты для анимации, показа и скрытия окон из очереди TopWindows
    /// Установить на префаб, который используется для показа окна из TopWindows
    /// После этого описать логику показа и скрытия в anim компоненте класса-наследника от TopWindow
    /// ВАЖНО!!! В methodAnim обязательно вызвать OnAnimationComplete!
    /// </summary>
    public class TopWindowsAnim : APropertyBindableBehaviour
    {
        /// <summary>
        /// Processing lasts from a Show or Hide trigger until the animation event calls
        /// OnAnimationComplete.
        /// </summary>
        public enum TopWindowAnimState : int
        {
            Idle = 0,
            Processing
        }

        private CanvasGroup _canvasGroup;
        private Animator _anim;

        private TopWindowAnimState _topWindowAnimState;

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _anim = GetComponent<Animator>();
        }
        /// <summary>
        /// Корутина анимации закрытия окна
        /// </summary>
        public IEnumerator AnimHide()
        {
            // Waits for the animator to initialise before triggering; an inactive object skips the
            // wait.
            yield return new WaitUntil(() => !_anim.gameObject.activeInHierarchy || _anim.isInitialized);

            _anim.SetTrigger("Hide");

            _topWindowAnimState = TopWindowAnimState.Processing;

            //Ждем пока анимация закончится
            yield return new WaitUntil(() => !_anim.gameObject.activeInHierarchy || _topWindowAnimState == TopWindowAnimState.Idle);

            gameObject.SetActive(false);
        }
        /// <summary>
        /// Корутина анимации открытия окна
        /// </summary>
        public IEnumerator AnimShow()
        {
            // Activated first so the animator can initialise before the trigger is set.
            gameObject.SetActive(true);

            yield return new WaitUntil(() => !_anim.gameObject.activeInHierarchy || _anim.isInitialized);

            _anim.SetTrigger("Show");

            _topWindowAnimState = TopWindowAnimState.Processing;

            //Ждем пока анимация закончится
            yield return new WaitUntil(() => !_anim.gameObject.activeInHierarchy || _topWindowAnimState == TopWindowAnimState.Idle);

            // Alpha is forced to 1 after showing, in case the animation left it lower.
            _canvasGroup.alpha = 1;
        }

        /// <summary>
        /// Called from an animation event; without it, AnimShow and AnimHide never finish.
        /// </summary>
        void OnAnimationComplete()
        {
            _topWindowAnimState = TopWindowAnimState.Idle;
        }
    }
}
