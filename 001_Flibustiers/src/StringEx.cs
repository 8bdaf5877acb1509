/*
 * String helpers for emptiness checks, stripping rich-text tags, snake-case conversion, hex color
 * parsing and enum parsing.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class StringEx
{
    public static bool IsNotEmpty(this string @this)
    {
        return !string.IsNullOrEmpty(@this);
    }

    public static string ToNonRichString(this string @this)
    {
        // The lazy pattern removes each tag on its own, so "<b>Hi</b>" becomes "Hi" and the text
        // between tags is kept.
        return Regex.Replace(@this, "<.*?>", string.Empty);
    }

    public static string ToUnderscore(this string input)
    {
        if (input == null)
            return string.Empty;

        // An underscore is inserted before each capital that follows a lowercase letter or digit.
        // Hyphens then become underscores and everything is lowercased, so "MyValue-x" becomes
        // "my_value_x".
        string result = Regex.Replace(input, @"(?<=[a-z0-9])[A-Z]", m => "_" + m.Value);
        result = result.Replace("-", "_");
        result = result.ToLowerInvariant();
        return result;
    }

    public static Color HexToColor(this string @this)
    {
        Color result;

        result = new Color();
        ColorUtility.TryParseHtmlString(@this, out result);

        return result;
    }

    public static TEnum ToEnum<TEnum>(this string @string)
    {
        try
        {
            return (TEnum)Enum.Parse(typeof(TEnum), @string);
        }
        catch (Exception ex)
        {
            // A failed parse is logged with the input and the error message, then raised as a new
            // exception naming the target type.
            Debug.LogWarning(string.Format("Exception: Can't find ButtonKind {0} : {1}", @string, ex.Message));
            throw new ArgumentNullException(String.Format("{0} Parse", typeof(TEnum)));
        }
    }
}
