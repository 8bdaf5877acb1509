// Stands in for I2 Localization (I2.Loc): the current language and term look-up.
// The language source is the text asset "I2Languages" (Resources/I2Languages.txt) when one ships: a
// tab-separated table whose first row is "Key" and the language names (English, Russian, ...), then one
// row a term ("\n" in a cell is a line break). A term the source lacks translates to the term itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string LanguagePrefsKey = "I2 Language";

        private static List<string> _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        public static event Action OnLocalizeEvent;

        /// <summary>
        /// Always false in this stub; I2 Localization gives true for a right-to-left language such
        /// as Arabic.
        /// </summary>
        public static bool IsRight2Left
        {
            get { return false; }
        }

        public static string CurrentLanguage
        {
            get
            {
                if (_currentLanguage == null)
                {
                    string saved = PlayerPrefs.GetString(LanguagePrefsKey, string.Empty);
                    _currentLanguage = HasLanguage(saved) ? saved : Languages[0];
                }
                return _currentLanguage;
            }
            set
            {
                if (!HasLanguage(value) || value == CurrentLanguage)
                    return;
                _currentLanguage = value;
                PlayerPrefs.SetString(LanguagePrefsKey, value);
                OnLocalizeEvent?.Invoke();
            }
        }

        /// <summary>
        /// I2 Localization takes the code from its language source; here it comes from the .NET
        /// neutral culture whose English name matches the language, else "en".
        /// </summary>
        public static string CurrentLanguageCode
        {
            get
            {
                string name = CurrentLanguage;
                CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .FirstOrDefault(c => c.EnglishName == name);
                return culture != null && culture.TwoLetterISOLanguageName.Length > 0 ? culture.TwoLetterISOLanguageName : "en";
            }
        }

        public static bool HasLanguage(string language)
        {
            return Languages.Contains(language);
        }

        /// <summary>
        /// The three RTL arguments are ignored here, unlike I2 Localization, which reorders
        /// right-to-left text when FixForRTL is set.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            string translation;
            return TryGetTermTranslation(Term, out translation) ? translation : Term;
        }

        public static bool TryGetTermTranslation(string Term, out string Translation)
        {
            Translation = null;
            string[] row;
            if (Term == null || !Terms.TryGetValue(Term, out row))
                return false;
            int column = Languages.IndexOf(CurrentLanguage);
            if (column >= row.Length || string.IsNullOrEmpty(row[column]))
                return false;
            Translation = row[column];
            return true;
        }

        private static List<string> Languages
        {
            get
            {
                LoadSource();
                return _languages;
            }
        }

        private static Dictionary<string, string[]> Terms
        {
            get
            {
                LoadSource();
                return _terms;
            }
        }

        private static void LoadSource()
        {
            if (_terms != null)
                return;
            _languages = new List<string>();
            _terms = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            string[] lines = asset != null ? asset.text.Replace("\r", string.Empty).Split('\n') : new string[0];
            if (lines.Length > 0 && lines[0].Length > 0)
                _languages.AddRange(lines[0].Split('\t').Skip(1));
            if (_languages.Count == 0)
                _languages.Add("English");
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('\t');
                if (cells[0].Length > 0)
                    _terms[cells[0]] = cells.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
            }
        }
    }
}
