using System;

namespace Utils.Prefs
{
    /// <summary>
    /// Marks a property that PlayerPrefsUtils keeps in PlayerPrefs, with the value it has while
    /// nothing is stored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PlayerPrefsValueAttribute : Attribute
    {
        public object DefaultValue { get; }

        public PlayerPrefsValueAttribute(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }
}
