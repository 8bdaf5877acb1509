/*
 * Bindable wrapper around a Unity Slider that holds an unsigned value between a minimum available
 * value and a maximum. The value can be set from the slider, from typed text, or one step at a
 * time with Increase and Decrease. Every path goes through SetupValue, which clamps the value,
 * moves the slider, fires OnValueChanged with the signed delta and raises the bound properties.
 * Init must run first, since it sets the bounds and the slider range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;

public class SmartSlider : Binding.APropertyBindableBehaviour
{
    [SerializeField] public Slider _slider;

    private ulong _maxValue;
    private ulong _minSliderValue;
    private ulong _minAvailableValue;
    private bool _isDirty;
    /// <summary>
    /// Guards the binding setters against re-entry. Moving the slider inside SetupValue can write
    /// SliderProgress back, and that nested write is dropped while the lock is held.
    /// </summary>
    private readonly Locker _inputLocker = new Locker();
    private bool _isInteractable = true;

    [Binding.Bindable]
    public float SliderProgress
    {
        get => Value;
        set
        {
            if (_inputLocker.Locked)
            {
                return;
            }

            using (_inputLocker.Setup())
            {
                // The cast truncates the float, so 12.9 becomes 12.
                SetupValue((ulong)value);
            }
        }
    }

    [Binding.Bindable]
    public string ValueText
    {
        get => Value.ToCommaString();
        set
        {
            if (_inputLocker.Locked)
            {
                return;
            }

            using (_inputLocker.Setup())
            {
                // Dots and commas are stripped as group separators, so 1,250 parses as 1250. A
                // failed parse leaves 0, which SetupValue then raises to the minimum available
                // value.
                value = value.Replace(".", string.Empty).Replace(",", string.Empty);
                ulong parsedValue;
                ulong.TryParse(value, out parsedValue);
                SetupValue(parsedValue);
            }
        }
    }

    [Binding.Bindable] public string MaxValueText => _maxValue.ToCommaString();

    [Binding.Bindable] public string CurrentMaxValueText => string.Format("{0}/{1}", ValueText, MaxValueText);

    [Binding.Bindable] public bool CanIncrease => _isInteractable && Value < _maxValue;

    [Binding.Bindable] public bool CanDecrease => _isInteractable && Value > _minAvailableValue;

    [Binding.Bindable] public bool IsInteractable => _isInteractable;

    public event Action<ulong, long, SmartSlider> OnValueChanged;

    public ulong Value { get; private set; }

    public ulong MaxValue => _maxValue;

    public void Init(ulong maxValue, ulong minSliderValue = 0, ulong minAvailableValue = 0, ulong currentValue = 0)
    {
        if (_slider == null)
        {
            _slider = GetComponentInChildren<Slider>();
        }

        // The slider's lower bound can differ from _minAvailableValue; SetupValue never sets the
        // value below the latter.
        _slider.minValue = minSliderValue;
        _slider.maxValue = maxValue;
        _maxValue = maxValue;
        _minSliderValue = minSliderValue;
        _minAvailableValue = minAvailableValue;
        SetupValue(currentValue);
        MakeBindReadyAndRebindAll();
    }

    private void Update()
    {
        if (_isDirty)
        {
            RebindeSimple();
            _isDirty = false;
        }
    }

    public void SetupValue(ulong newValue, bool withCallback = true)
    {
        // While not interactable, every change is ignored, including Init's starting value.
        if (!_isInteractable)
        {
            return;
        }

        ulong previousValue = Value;
        // With a minimum of 5 and a maximum of 100, 200 becomes 100 and 2 becomes 5.
        Value = Math.Max(_minAvailableValue, Math.Min(_maxValue, newValue));
        _slider.value = Value;

        if (previousValue != Value && withCallback)
        {
            OnValueChanged?.Invoke(Value, (long)(Value - previousValue), this);
            // The dirty flag repeats the property notifications on the next Update.
            _isDirty = true;
        }

        RebindeSimple();
    }

    private void RebindeSimple()
    {
        RaisePropertyChanged("ValueText");
        RaisePropertyChanged("MaxValueText");
        RaisePropertyChanged("CurrentMaxValueText");
        RaisePropertyChanged("CanIncrease");
        RaisePropertyChanged("CanDecrease");
        RaisePropertyChanged("SliderProgress");
    }

    public void Increase()
    {
        if (!CanIncrease)
        {
            return;
        }

        SetupValue(Value + 1);
    }

    public void Decrease()
    {
        if (!CanDecrease)
        {
            return;
        }

        SetupValue(Value - 1);
    }

    public void SetInteractable(bool isInteractable)
    {
        _isInteractable = isInteractable;
        RaisePropertyChanged("CanIncrease");
        RaisePropertyChanged("CanDecrease");
        RaisePropertyChanged("IsInteractable");
    }
}
