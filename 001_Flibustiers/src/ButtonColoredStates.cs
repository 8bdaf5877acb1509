/*
 * Asset holding per-color button settings; GetSettings returns the first entry with the given
 * color, or null when none matches.
 */
using System.Linq;
using UnityEngine;

public class ButtonColoredStates : ScriptableObject
{
    public ButtonStateSettings GetSettings(EButtonColor color)
    {
        return ButtonStateSettings.FirstOrDefault((ButtonStateSettings b) => b.ButtonColor == color);
    }

    [SerializeField]
    public ButtonStateSettings[] ButtonStateSettings;
}
