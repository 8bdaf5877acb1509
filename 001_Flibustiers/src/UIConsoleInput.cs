/*
 * Text input field that drops the backtick character before it is appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConsoleInput : InputField
{
    protected override void Append(char input)
    {
        if (input == '`') return;
        base.Append(input);
    }
}
