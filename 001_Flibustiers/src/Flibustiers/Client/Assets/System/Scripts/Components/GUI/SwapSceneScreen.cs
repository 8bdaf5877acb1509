/*
 * Drives a scene-transition overlay whose animation events call OnAnimationFinished. That method
 * runs and then drops the single pending action stored by the latest FadeIn or FadeOut, followed
 * by the static CustomOnAnimationFinished hook. A private state remembers whether the last
 * finished fade was a FadeIn (closed) or a FadeOut (opened); repeating that same fade in that
 * state also invokes its callback immediately.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	[RequireComponent(typeof(Animator))]
	public class SwapSceneScreen : MonoBehaviour
	{
#pragma warning disable 649
		private global::System.Action _animationFinished;
		private Animator _animator;
		public static global::System.Action CustomOnAnimationFinished;
		CanvasScaler _scaler;
		SwapSceneState _swapSceneState;
#pragma warning restore 649

		void Awake()
		{
			_animator = GetComponent<Animator>();
			_scaler = GetComponent<CanvasScaler>();
		}

		public void FadeIn(global::System.Action doneCallback)
		{
			_animationFinished = () =>
			{
				_animator.SetTrigger("Idle");
				if (doneCallback != null)
					doneCallback();
				_swapSceneState = SwapSceneState.closed;
			};
			gameObject.SetActive(true);

			// Already closed: the callback runs now and the pending action is reduced to resetting
			// the Idle trigger, so the callback does not run again when the animation finishes.
			if (_swapSceneState == SwapSceneState.closed && doneCallback != null)
			{
				_animationFinished = () => _animator.SetTrigger("Idle");
				doneCallback();
			}
		}

		public void FadeOut(global::System.Action doneCallback = null)
		{			
			_animationFinished = () =>
			{
				gameObject.SetActive(false);
				if (doneCallback != null)
					doneCallback();
				_swapSceneState = SwapSceneState.opened;
			};
			if (_animator != null)
			{
				_animator.SetTrigger("Open");
			}

			if (_swapSceneState == SwapSceneState.opened && doneCallback != null)
			{
				doneCallback();
			}
		}

		public void OnAnimationFinished()
		{
			// The field is cleared before invoking, so a second animation event with no new fade
			// runs nothing from it.
			var pendingAction = _animationFinished;
			_animationFinished = null;
			if (pendingAction != null)
				pendingAction();
			if (CustomOnAnimationFinished != null)
				CustomOnAnimationFinished();
		}

		enum SwapSceneState
		{
			none,
			closed,
			opened
		}
	}
}
