/*
 * A holdable button whose background sprite and text color come from a ButtonStateSettings entry
 * chosen by color. Awake, SetButtonColor and every selection-state transition reapply the look,
 * picking the normal or disabled variant by interactability.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ButtonColored : ButtonHoldable
{
    public ButtonStateSettings CurrentSettings
    {
        get
        {
            return _currentSettings;
        }
        set
        {
            if (_currentSettings != value)
            {
                _currentSettings = value;
                // Reapplied at once so a color change shows without waiting for a state
                // transition; the setter compares references, so assigning the same entry does
                // nothing.
                ApplyStateSettings(currentSelectionState);
            }
        }
    }

    public Text ButtonText
    {
        get
        {
            return _buttonText;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Replaces the serialized settings with the entry from _buttonStates for the same color,
        // so _currentSettings must already be set here.
        SetButtonColor(CurrentSettings.ButtonColor);
        ApplyStateSettings(currentSelectionState);
    }

    public void SetButtonColor(EButtonColor color)
    {
        CurrentSettings = _buttonStates.GetSettings(color);
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);
        ApplyStateSettings(state);
    }

    private void ApplyStateSettings(SelectionState state)
    {
        if (_currentSettings == null)
        {
            return;
        }
        // Only interactability is checked, so pressed, highlighted and selected states all use the
        // normal look.
        ButtonState buttonState = IsInteractable()
            ? _currentSettings.NormalState
            : _currentSettings.DisabledState;
        if (_background != null)
        {
            _background.sprite = buttonState.Background;
        }
        if (_buttonText != null)
        {
            _buttonText.color = buttonState.TextColor;
        }
    }

    [SerializeField]
    private Image _background;

    [SerializeField]
    private Text _buttonText;

    [SerializeField]
    public ButtonColoredStates _buttonStates;

    [SerializeField]
    private ButtonStateSettings _currentSettings;
}
