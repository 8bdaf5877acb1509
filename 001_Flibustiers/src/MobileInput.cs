/*
 * Implements a focusable Unity UI text field that tracks focus, shows a placeholder only while it
 * is empty and unfocused, and raises onValueChanged with the label's text. It draws its caret
 * through a MobileInputCaret child object, which is created the first time the caret is used.
 * Setting IsFocused is the single point that rechecks the placeholder. ShowKeyboard, HideKeyboard,
 * OnSelect and OnDeselect all go through it. OnEnable hooks the TextEx vertex-dirty callbacks so
 * that every text geometry change refreshes the caret, both directly and through a queued canvas
 * Rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Object = System.Object;

[RequireComponent(typeof(RectTransform))]
public class MobileInput : Selectable, ICanvasElement {

	#region Editor Configuration

	[SerializeField] private TextEx _textComponent;

	[SerializeField] private LayoutElement _keybordBackPanel;

	[SerializeField] private Text _placeholder;

	[SerializeField] private KeyboardType keyboardType;

	[SerializeField] private int maxLinesCount;

	[SerializeField] private int maxCharsCount;

	[SerializeField] private bool _disableEmoji = true;

	private CanvasScaler scaler;

	#endregion

	#region State

	private int _caretPosition = 0;

	private bool _focused;

	private MobileInputCaret _caret;

	private float _blinkStartTime;

	protected UIVertex[] _cursorVerts;

	private int _caretWidth =2 ;
	private Color _caretColor =Color.red;
	private float _caretBlinkRate = 0.85f;
    
	private int CaretPosition {
		get { return _caretPosition; }
		set {
			// Clamps to the generator's visible character count, so with 5 visible characters a
			// value of 8 becomes 5 and -1 becomes 0. The caret's own -1 guard therefore never
			// triggers from here.
			_caretPosition = Mathf.Clamp(value, 0, _textComponent.cachedTextGenerator.characterCountVisible);
			caret.SetCaretPosition(_caretPosition);
		}
	}

	#endregion

	#region Properties

	/// <summary>
	/// Lazy creation means any access builds the caret child object; OnDisable reads the field
	/// instead, so it builds none.
	/// </summary>
	private MobileInputCaret caret {
		get {
			if (_caret == null) {
				_caret = MobileInputCaret.GetCaret(this);
			}
			return _caret;
		}
	}

	[HideInInspector]
	public TextEx TextComponent {
		get { return _textComponent; }
	}

	public bool IsFocused {
		get {
			return _focused;
		}

		set {
            // Repeated assignments of the same value do nothing, so ShowKeyboard called after
            // OnSelect does not recheck the placeholder a second time.
            if( _focused != value ) {
				_focused = value;

				CheckPlaceholder();

				if (_focused) {
					SubscribeEvents();
				} else {
					UnsubscribeEvents();
				}
			}
		}
	}

	public string text {
		get { return _textComponent.text; }
		set {
			// While the field is not interactable, writes are ignored and the text keeps its old
			// value. This setter never raises onValueChanged.
			if (!IsInteractable()) {
				return;
			}
		    _textComponent.text = value;
		    CheckPlaceholder();
		}
	}

    #endregion
	#region Public Interface

	protected override void Awake() {
		base.Awake();
		scaler = GetComponentInParent<CanvasScaler>();
	}

    private void CheckPlaceholder()
    {
        if (_placeholder == null)
        {
            return;
        }
        // Example: an unfocused field with empty text shows the placeholder. Focusing the field
        // hides it even when the text is empty.
        _placeholder.gameObject.SetActive(!IsFocused && String.IsNullOrEmpty(text));
    }
    private void BackspacePressed() {
		onValueChanged.Invoke(_textComponent.text);
	}

	private void ComposingText(string str) {
	}

	private void DeletePressed() {
		onValueChanged.Invoke(_textComponent.text);
	}

	private void KeyPressed(int i, string str) {
		str = RemoveUnsupportedSymbols(str);
		// The event carries the text component's current text, not the filtered argument.
		onValueChanged.Invoke(_textComponent.text);
	}

	public void Paste(string str) {
		str = RemoveUnsupportedSymbols(str);
		// The filtered string goes at the end of the text; the event then carries the new text.
		text += str;
		onValueChanged.Invoke(_textComponent.text);
	}

	public void HideKeyboard() {
		IsFocused = false;
		caret.Hide();
	}

	public void ShowKeyboard() {
		// With raycastTarget off, the field cannot gain focus here, and OnPointerDown skips
		// forwarding the press.
		if (!_textComponent.raycastTarget) {
			return;
		}
		IsFocused = true;
		caret.Show();
	}

	#endregion

	#region Event handling

	private void SubscribeEvents() {
		if (!Application.isPlaying) {
			return;
		}
	}

	private void UnsubscribeEvents() {
		if (!Application.isPlaying) {
			return;
		}
	}

	private void SetCaretPosition(int index) {
		if (index != -1) {
			_caretPosition = index;
		}
	}

	#endregion

	#region UI

	public void GraphicUpdateComplete() { }
	public void LayoutComplete() { }

	private void Update() {
		SetKeyboardBackPanlHeight();
	}

	public override void OnSelect(BaseEventData eventData) {
		// Focus is set here even when ShowKeyboard returns early because raycastTarget is off.
		IsFocused = true;
		ShowKeyboard();
		caret.UpdateCaret();
	}

	public override void OnDeselect(BaseEventData eventData) {
	    // The hit test runs only while a touch or the left mouse button is down. A deselect from
	    // any other cause leaves focus and the caret as they are.
	    if( Input.touchCount > 0 || Input.GetMouseButton(0) )
	    {
	        //Проверяем, может его вызвали тыкнув по _keyboardButton и не закрываем
	        var results = new List<RaycastResult>();
	        var pointerData = new PointerEventData(EventSystem.current);
	        pointerData.position = Input.mousePosition;
	        EventSystem.current.RaycastAll(pointerData, results);

	        // Matching is done by GameObject name, so renaming "Frame" or its "ButtonSend" parent
	        // makes tapping send close the keyboard.
	        var isClickOnKeyboardButton = results.Any(g =>
	            g.gameObject.name == "Frame" && g.gameObject.transform.parent != null
	            && g.gameObject.transform.parent.name == "ButtonSend");
	        if (!isClickOnKeyboardButton)
	        {
	            IsFocused = false;
	            HideKeyboard();
	        }
        }
		caret.UpdateCaret();
		base.OnDeselect(eventData);
	}

	public void Rebuild(CanvasUpdate executing) {
		caret.UpdateCaret();
	}

	private void SetKeyboardBackPanlHeight() {
		if (_keybordBackPanel == null || scaler == null) {
			return;
		}
	}
	#endregion

	#region Unity lifecycle

	protected override void OnEnable() {
		base.OnEnable();
		if (_textComponent == null) {
			return;
		}
		// Both delegates must be unregistered in OnDisable with the same method groups. Otherwise
		// the text keeps calling a disabled field.
		_textComponent.RegisterDirtyVerticesCallback(MarkGeometryAsDirty);
		_textComponent.RegisterDirtyVerticesCallback(UpdateLabel);
		UpdateLabel();
	    CheckPlaceholder();
	}

	protected override void OnDisable() {
		if (_caret != null) {
			_caret.Hide();
		}
		if (_textComponent != null) {
			_textComponent.UnregisterDirtyVerticesCallback(MarkGeometryAsDirty);
			_textComponent.UnregisterDirtyVerticesCallback(UpdateLabel);
		}
		// Drops any pending rebuild, so Rebuild is not called on a disabled element.
		CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
	    CheckPlaceholder();

		if (IsFocused) {
			HideKeyboard();
		}
		base.OnDisable();
	}

	private void UpdateLabel() {
		caret.UpdateCaret();
	}

	private void MarkGeometryAsDirty() {
		if (!Application.isPlaying) {
			return;
		}
		CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
	}

    public override void OnPointerDown(PointerEventData eventData)
    {
        // The press reaches the text component's OnPointerClick before Selectable's own pointer
        // handling.
        if (_textComponent != null && _textComponent.raycastTarget )
        {
            _textComponent.OnPointerClick(eventData);
        }
        base.OnPointerDown(eventData);
    }

	protected override void OnDestroy() {
		if (IsFocused) {
			HideKeyboard();
		}
	}
    #endregion

    #region Helpers

    /// <summary>
    /// Every UTF-16 surrogate is dropped, so characters outside the Basic Multilingual Plane (most
    /// emoji) vanish entirely. For example, "a😀b" is stored as a, high surrogate, low surrogate, b,
    /// and becomes "ab". Symbols inside the BMP are kept. With _disableEmoji on, a null str throws
    /// at str.Length.
    /// </summary>
    private string RemoveUnsupportedSymbols(string str) {
        if (_disableEmoji)
        {
            string retStr = String.Empty;
            char c;
            for (int i = 0; i < str.Length; i++)
            {
                c = str[i];
                if (char.IsSurrogate(c))
                {
                    continue;
                }
                retStr += c;
            }
            return retStr;
        }
        return str;
    }
    #endregion

    #region ICanvasElement implementation

    /// <summary>
    /// Explicit interface members let the canvas registry see this Selectable's transform and
    /// destroyed state.
    /// </summary>
    Transform ICanvasElement.transform {
		get { return transform; }
	}

	bool ICanvasElement.IsDestroyed() {
		return IsDestroyed();
	}

	#endregion

	#region OnValueChanged event

	[Serializable]
	public class OnChangeEvent : UnityEvent<string> { }

	/// <summary>
	/// Subscribers receive the whole current label text, never the added or removed part.
	/// </summary>
	public OnChangeEvent onValueChanged;

	#endregion
}
