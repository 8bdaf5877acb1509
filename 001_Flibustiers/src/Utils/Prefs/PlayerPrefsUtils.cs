/*
 * Persists an object's attribute-marked properties, public or not, through reflection. Fill reads
 * each one with Get under the key from GetKey; Save writes each with Set and then flushes once.
 * Bools, ints and floats use PlayerPrefs' own typed slots; any other value is written as its
 * Convert.ToString text and read back as a string. For example, property Volume on an object of
 * type Settings lives under "Settings.Volume".
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Utils.Prefs
{
    /// <summary>
    /// Reads and writes the [PlayerPrefsValue] properties of an object, each under the key
    /// "TypeName.PropertyName". Bools are stored as ints 0/1.
    /// </summary>
    public static class PlayerPrefsUtils
    {
        public static string GetKey(object owner, string propertyName)
        {
            // Uses the runtime type's Name without its namespace, so a subclass instance reads and
            // writes under its own type's name.
            return owner.GetType().Name + "." + propertyName;
        }

        /// <summary>Sets each marked property from PlayerPrefs, or to its default when nothing is stored.</summary>
        public static void Fill(object owner)
        {
            foreach (var property in owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attribute = property.GetCustomAttribute<PlayerPrefsValueAttribute>();
                if (attribute == null)
                {
                    continue;
                }
                // With no stored key, the attribute's default is assigned as given.
                property.SetValue(owner, Get(GetKey(owner, property.Name), property.PropertyType, attribute.DefaultValue));
            }
        }

        public static void Save(object owner)
        {
            foreach (var property in owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.GetCustomAttribute<PlayerPrefsValueAttribute>() != null)
                {
                    Set(GetKey(owner, property.Name), property.GetValue(owner));
                }
            }
            // One write to disk after all values are set, not one per property.
            PlayerPrefs.Save();
        }

        public static void Set(string key, object value)
        {
            if (value is bool b)
            {
                // Stored as 1 or 0; reading treats any nonzero int as true.
                PlayerPrefs.SetInt(key, b ? 1 : 0);
            }
            else if (value is int i)
            {
                PlayerPrefs.SetInt(key, i);
            }
            else if (value is float f)
            {
                PlayerPrefs.SetFloat(key, f);
            }
            else
            {
                PlayerPrefs.SetString(key, Convert.ToString(value));
            }
        }

        private static object Get(string key, Type type, object defaultValue)
        {
            // The default comes back unconverted, whatever its type.
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            if (type == typeof(bool))
            {
                return PlayerPrefs.GetInt(key) != 0;
            }
            if (type == typeof(int))
            {
                return PlayerPrefs.GetInt(key);
            }
            if (type == typeof(float))
            {
                return PlayerPrefs.GetFloat(key);
            }
            // Every type other than bool, int and float is read back as a string.
            return PlayerPrefs.GetString(key);
        }
    }
}
