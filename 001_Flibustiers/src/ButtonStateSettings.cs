/*
 * Links a button color to its normal and disabled looks, which are chosen by interactability.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonStateSettings
{
    public EButtonColor ButtonColor;

    public ButtonState NormalState;

    public ButtonState DisabledState;
}
