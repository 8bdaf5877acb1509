// Stands in for I2 Localization (I2.Loc): the online translation of a text. No translation service is
// reached: the answer is the text as it was given.
using System;

namespace I2.Loc
{
    public static class GoogleTranslation
    {
        public static void Translate(string text, string LanguageCodeFrom, string LanguageCodeTo, Action<string> OnTranslationReady)
        {
            OnTranslationReady(text);
        }
    }
}
