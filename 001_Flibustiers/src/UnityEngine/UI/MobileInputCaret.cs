/*
 * Draws the field's blinking caret as a MaskableGraphic on a hidden child object, aligned to the
 * TextEx's RectTransform. GetCaret is the only setup path: it sets the text and input references
 * that the other members read. UpdateCaret resets the blink phase and starts at most one blink
 * coroutine. The coroutine flips visibility and marks the graphic dirty. OnPopulateMesh then
 * builds a quad from the text generator's character and line data, snaps it to pixels, and passes
 * the position to Input.compositionCursorPos.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using CanvasUpdateRegistry = UnityEngine.UI.CanvasUpdateRegistry;
using MaskableGraphic = UnityEngine.UI.MaskableGraphic;
using Text = UnityEngine.UI.Text;

namespace UnityEngine.UI
{
	public class MobileInputCaret : MaskableGraphic {

		/// <summary>
		/// Four vertices, created once and reused on every mesh rebuild.
		/// </summary>
		UIVertex[] _caretVerts;

		float _blinkStartTime;
		/// <summary>
		/// Stays non-null while the blink coroutine runs, which stops a second coroutine from
		/// starting.
		/// </summary>
		Coroutine _blinkCoroutine;

		private int _caretPosition = 0;
        
		private TextEx _textComponent;
		private MobileInput _input;
		
		private int _caretWidth = 2 ;
		private Color _caretColor =Color.red;
		private float _caretBlinkRate = 0.85f;

		private bool _caretVisible = true;

		/// <summary>
		/// Focus is read from the owning input, so a caret not built through GetCaret has a null
		/// _input here.
		/// </summary>
		public bool IsFocused {
			get { return _input.IsFocused;}
		}

		public void Show() {
			UpdateCaret();
		}

		/// <summary>
		/// Hide restarts the blink rather than clearing visibility. The quad disappears because
		/// OnPopulateMesh checks IsFocused, which HideKeyboard sets to false first.
		/// </summary>
		public void Hide() {
			UpdateCaret();
			SetAllDirty();
		}

		public static MobileInputCaret GetCaret(MobileInput input) {
			var go = new GameObject("Mobile Input Caret", typeof(MobileInputCaret));
			// HideAndDontSave keeps the object out of the Hierarchy window and out of saved
			// scenes.
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.SetParent(input.transform, false);
			var caret = go.GetComponent<MobileInputCaret>();
			caret._textComponent = input.TextComponent;
			caret._input = input;
			caret.AssignPositioningIfNeeded();
			return caret;
		}
		
		public void UpdateCaret() {
			SetCaretVisible();
		}

		private void SetCaretVisible() {
				_caretVisible = true;
				// After each update the caret starts in the on half of its blink period, so typing
				// keeps it visible.
				_blinkStartTime = Time.unscaledTime;
			    SetCaretActive();
		}

		private void SetCaretActive() {
			if (_caretBlinkRate > 0.0f) {
				// Coroutines cannot start on an inactive object, and only one blink loop runs at a
				// time.
				if (_blinkCoroutine != null || !gameObject.activeInHierarchy) {
					return;
				}
				_blinkCoroutine = StartCoroutine(CaretBlink());
			} else {
				_caretVisible = true;
			}
		}

		public void SetCaretPosition(int index) {
			if (index != -1) {
				_caretPosition = index;
			}
		}

		protected override void OnPopulateMesh(VertexHelper toFill) {
			if(_input == null) {
				return;
			}

			if (!IsFocused || !_caretVisible) {
				toFill.Clear();  
				return;
			}
            toFill.Clear();

            var r = _textComponent.rectTransform.rect;
            Vector2 size = r.size;

            // For MiddleCenter alignment the pivot is (0.5, 0.5), so pivotOffset is the centre of
            // the text rect.
            Vector2 textAnchorPivot = Text.GetTextAnchorPivot(_textComponent.alignment);
            Vector2 pivotOffset = Vector2.zero;
            pivotOffset.x = Mathf.Lerp(r.xMin, r.xMax, textAnchorPivot.x);
            pivotOffset.y = Mathf.Lerp(r.yMin, r.yMax, textAnchorPivot.y);
            Vector2 roundingOffset = _textComponent.PixelAdjustPoint(pivotOffset) - pivotOffset + Vector2.Scale(size, textAnchorPivot);
            // This keeps only the fractional part, in the range [-0.5, 0.5). For example, 100.3
            // becomes 0.3 and 100.7 becomes -0.3.
            roundingOffset.x = roundingOffset.x - Mathf.Floor(0.5f + roundingOffset.x);
            roundingOffset.y = roundingOffset.y - Mathf.Floor(0.5f + roundingOffset.y);
            
            GenerateCaret(ref toFill, roundingOffset);
        }

		private void AssignPositioningIfNeeded() {
			// Copies the text's RectTransform only when some property differs, and does nothing
			// without a text component.
			if (_textComponent == null || (rectTransform.localPosition == _textComponent.rectTransform.localPosition &&
				rectTransform.localRotation == _textComponent.rectTransform.localRotation &&
				rectTransform.localScale == _textComponent.rectTransform.localScale &&
				rectTransform.anchorMin == _textComponent.rectTransform.anchorMin &&
				rectTransform.anchorMax == _textComponent.rectTransform.anchorMax &&
				rectTransform.anchoredPosition == _textComponent.rectTransform.anchoredPosition &&
				rectTransform.sizeDelta == _textComponent.rectTransform.sizeDelta &&
				rectTransform.pivot == _textComponent.rectTransform.pivot)) {
				return;
			}
			rectTransform.localPosition = _textComponent.rectTransform.localPosition;
			rectTransform.localRotation = _textComponent.rectTransform.localRotation;
			rectTransform.localScale = _textComponent.rectTransform.localScale;
			rectTransform.anchorMin = _textComponent.rectTransform.anchorMin;
			rectTransform.anchorMax = _textComponent.rectTransform.anchorMax;
			rectTransform.anchoredPosition = _textComponent.rectTransform.anchoredPosition;
			rectTransform.sizeDelta = _textComponent.rectTransform.sizeDelta;
			rectTransform.pivot = _textComponent.rectTransform.pivot;
		}

		private void GenerateCaret(ref VertexHelper vbo, Vector2 roundingOffset) {
			if (!_caretVisible) {
				return;
			}

			if (_caretVerts == null) {
				CreateCursorVerts();
			}
            
			float width = _caretWidth;
			int position = _caretPosition;
			var generator = _textComponent.cachedTextGenerator;
            
			// Before the text has been generated there are no lines, and nothing is drawn.
			if (generator == null || generator.lineCount == 0) {
				return;
			}
            
			var cursorPos = Vector2.zero;
			// A position at or beyond the character count leaves x at 0, the rect's local origin.
			if (position < generator.characters.Count) {
				UICharInfo character = generator.characters[position];
				cursorPos.x = character.cursorPos.x;
			}
            
			// Generator values are in pixels. At pixelsPerUnit 2, a cursor x of 200 becomes 100
			// local units.
			cursorPos.x /= _textComponent.pixelsPerUnit;
            
			if (cursorPos.x > _textComponent.rectTransform.rect.xMax) {
				cursorPos.x = _textComponent.rectTransform.rect.xMax;
			}

			// The line's top y and height are converted the same way, so the caret spans the full
			// line height.
			int characterLine = DetermineCharacterLine(position, generator);
			cursorPos.y = generator.lines[characterLine].topY / _textComponent.pixelsPerUnit;
			
			float height = generator.lines[characterLine].height / _textComponent.pixelsPerUnit;

			for (int i = 0; i < _caretVerts.Length; i++) {
				_caretVerts[i].color = _caretColor;
			}

			// Corners run bottom-left, bottom-right, top-right, top-left, with the width in local
			// units.
			_caretVerts[0].position = new Vector3(cursorPos.x, cursorPos.y -height, 0.0f);
			_caretVerts[1].position = new Vector3(cursorPos.x+width, cursorPos.y-height, 0.0f);
			_caretVerts[2].position = new Vector3(cursorPos.x+width, cursorPos.y, 0.0f);
			_caretVerts[3].position = new Vector3(cursorPos.x, cursorPos.y, 0.0f);

			if (roundingOffset != Vector2.zero) {
				for (int i = 0; i < _caretVerts.Length; i++) {
					UIVertex uiv = _caretVerts[i];
					uiv.position.x += roundingOffset.x;
					uiv.position.y += roundingOffset.y;
					_caretVerts[i] = uiv;
				}
			}

			vbo.AddUIVertexQuad(_caretVerts);

            // The y value is flipped against the target display's height. A secondary display is
            // used only for an index greater than 0 that exists in Display.displays.
            var screenHeight = Screen.height;
			var displayIndex = _textComponent.canvas.targetDisplay;
			if (displayIndex > 0 && displayIndex < Display.displays.Length) {
				screenHeight = Display.displays[displayIndex].renderingHeight;
			}
			cursorPos.y = screenHeight - cursorPos.y;
			Input.compositionCursorPos = cursorPos;
		}

		private void CreateCursorVerts() {
			_caretVerts = new UIVertex[4];

			for (int i = 0; i < _caretVerts.Length; i++) {
				_caretVerts[i] = UIVertex.simpleVert;
				_caretVerts[i].uv0 = Vector2.zero;
			}
		}

		/// <summary>
		/// Returns the last line whose successor starts after charPos. With lines starting at 0, 10
		/// and 20, charPos 15 gives 1 and charPos 25 gives 2.
		/// </summary>
		private int DetermineCharacterLine(int charPos, TextGenerator generator) {
			for (int i = 0; i < generator.lineCount - 1; ++i) {
				if (generator.lines[i + 1].startCharIdx > charPos) {
					return i;
				}
			}
			return generator.lineCount - 1;
		}

		IEnumerator CaretBlink() {
			// Always ensure caret is initially visible since it can otherwise be confusing for a moment.
			_caretVisible = true;
			yield return null;

			// At rate 0.85 the period is about 1.18 s, so the caret is on for about 0.59 s and
			// then off for about 0.59 s.
			while (IsFocused && _caretBlinkRate > 0.0f) {
				// the blink rate is expressed as a frequency
				float blinkPeriod = 1.0f / _caretBlinkRate;

				// the caret should be ON if we are in the first half of the blink period
				bool blinkState = ((Time.unscaledTime - _blinkStartTime) % blinkPeriod) < blinkPeriod / 2;
				if (_caretVisible != blinkState) {
					_caretVisible = blinkState;
					MarkGeometryAsDirty();
				}

				// Then wait again.
				yield return null;
			}
			// Clearing the handle lets SetCaretActive start a new loop after the next focus.
			_blinkCoroutine = null;
		}

		protected override void OnDisable() {
			// Deactivation stops running coroutines, so the handle is cleared to allow a new loop.
			_blinkCoroutine = null;
			base.OnDisable();
		}

		private void MarkGeometryAsDirty() {
            // SetAllDirty marks layout, vertices and material. In play mode a graphic rebuild is
            // also queued.
            SetAllDirty();
			if (!Application.isPlaying)
				return;

			CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
		}		
	}
}
