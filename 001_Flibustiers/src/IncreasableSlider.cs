using UnityEngine.UI;

public class IncreasableSlider : Slider
{
    public override float value
    {
        get
        {
            // Preventing the slider from doing weird things when there's no difference
            if (minValue == maxValue)
            {
                // With equal min and max the value always reads 1, whatever was set.
                return 1;
            }

            return base.value;
        }

        set
        {
            base.value = value;
        }
    }

    public void Increase()
    {
        // Step by one through Set so the change notifies listeners; clamping to the range is left
        // to the slider.
        Set(value + 1, true);
    }

    public void Decrease()
    {
        Set(value - 1, true);
    }
}
