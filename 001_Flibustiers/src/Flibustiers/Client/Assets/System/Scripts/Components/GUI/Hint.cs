/*
 * Places a text hint above a target RectTransform each frame. The hint stays within the canvas
 * width, and its pointer slides toward the target. Init must run first, and LateUpdate does
 * nothing while the target is null, including in edit mode.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class Hint : APropertyBindableBehaviour
	{
		[SerializeField]
		private RectTransform _pointer;

		[SerializeField]
		private RectTransform _back;

		[SerializeField]
		private Vector2 _screenOffset;

		private RectTransform _target;

		private RectTransform _rectTrns;

		private RectTransform _canvasRect;

		[Bindable]
		public string Text
		{
			get;
			private set;
		}

		private void Awake()
		{
			_rectTrns = GetComponent<RectTransform>();
		}

		public void Init(RectTransform target, string text)
		{
			_rectTrns.SetAsLastSibling();
			_canvasRect = Game.UI.Manager.UIContent as RectTransform;
			_target = target;
			Text = text;
			MakeBindReadyAndRebindAll();
		}

		public void LateUpdate()
		{
			if (!(_target == null))
			{
				Vector3 vector = _canvasRect.InverseTransformPoint(_target.position);
				_rectTrns.anchoredPosition = vector;
				// X is clamped inside the canvas with a _screenOffset margin: a 1000-wide canvas,
				// a 200-wide hint and an offset of 20 give a range of -380 to 380. Y rises by half
				// the scaled target height, half the hint height and the pointer width.
				_rectTrns.anchoredPosition = new Vector2(Mathf.Clamp(_rectTrns.anchoredPosition.x, (0f - _canvasRect.sizeDelta.x) / 2f + _rectTrns.sizeDelta.x / 2f + _screenOffset.x, _canvasRect.sizeDelta.x / 2f - _rectTrns.sizeDelta.x / 2f - _screenOffset.x), _rectTrns.anchoredPosition.y + _target.rect.height * _target.lossyScale.y / (_rectTrns.lossyScale.y * 2f) + _rectTrns.sizeDelta.y / 2f + _pointer.sizeDelta.x);
				// The pointer follows the target's x relative to the hint and is clamped inside
				// it: a hint of 200 and a pointer of 20 allow -90 to 90.
				_pointer.anchoredPosition = new Vector2(Mathf.Clamp(vector.x - _rectTrns.anchoredPosition.x, (0f - _rectTrns.sizeDelta.x) / 2f + _pointer.sizeDelta.x / 2f, _rectTrns.sizeDelta.x / 2f - _pointer.sizeDelta.x / 2f), 0f);
				_back.anchoredPosition = -_rectTrns.anchoredPosition;
				_back.sizeDelta = _canvasRect.sizeDelta;
			}
		}

		public void CloseSelf()
		{
			Destroy(this.gameObject);
		}
	}
}
