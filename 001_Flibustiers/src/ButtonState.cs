/*
 * One button look: a background sprite and a text color, which is opaque by default.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonState
{
    public Sprite Background;

    public Color TextColor = new Color(248f / 255f, 240f / 255f, 218f / 255f, 1f);
}
