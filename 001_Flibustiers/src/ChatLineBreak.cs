/*
 * Shows a separator line in the chat. Init picks one of two sources for its text: a localization
 * term handled by the Localize component, or literal text written straight into the Text
 * component.
 */
using Binding;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ChatLineBreak : APropertyBindableBehaviour
{
    #region Serialize fields

    [SerializeField]
    private Localize _localization;

    [SerializeField]
    Text _text;

    #endregion

    #region Private fields

    private bool _isLocalizationKey = false;

    #endregion

    #region public methods

    public void Init(LineBreakData data)
    {
        _isLocalizationKey = data.IsLocalizationKey;

        if (_isLocalizationKey)
        {
            _localization.enabled = true;
            _localization.Term = data.Text;
        }
        else
        {
            _localization.enabled = false;
            _text.text = data.Text;
        }

    }

    #endregion
}
