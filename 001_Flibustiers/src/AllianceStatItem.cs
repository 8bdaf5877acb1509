/*
 * Shows one alliance statistic as a localized label and a preformatted value, set once by Init and
 * then bound.
 */
using Binding;
using I2.Loc;

public class AllianceStatItem : APropertyBindableBehaviour
{
    private string _text;
    private string _value;

    [Bindable] public string Key => _text;

    [Bindable] public string Value => _value;

    public void Init(string localeKey, string value)
    {
        _text = ScriptLocalization.Get(localeKey);
        _value = value;

        MakeBindReadyAndRebindAll();
    }
}
