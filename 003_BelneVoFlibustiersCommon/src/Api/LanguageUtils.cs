/*
 * Maps the first two characters of a language code to a supported LanguageKind, so a regional code
 * such as "pt-BR" yields Portuguese.
 */
namespace BelneVo.Flibustiers.Common.Api
{
	public static class LanguageUtils
	{
		public static bool TryParse(string langCode, out LanguageKind kind)
		{
			// Set before any check, so every false return also leaves English in kind.
			kind = LanguageKind.English;

			if (string.IsNullOrEmpty(langCode) || langCode.Length < 2) return false;

			// Matching is case-sensitive: "EN" falls through to default and returns false.
			switch (langCode.Substring(0, 2))
			{
				case "en":
					{
						kind = LanguageKind.English;
						break;
					}
				case "uk":
					{
						kind = LanguageKind.Ukrainian;
						break;
					}
				case "be":
					{
						kind = LanguageKind.Belarusian;
						break;
					}
				case "ru":
					{
						kind = LanguageKind.Russian;
						break;
					}
				case "de":
					{
						kind = LanguageKind.German;
						break;
					}
				case "fr":
					{
						kind = LanguageKind.French;
						break;
					}
				case "pt":
					{
						kind = LanguageKind.Portuguese;
						break;
					}
				default:
					return false;
			}

			return true;
		}
	}
}
