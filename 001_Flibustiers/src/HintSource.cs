/// <summary>
/// Where hint text comes from: a localization key or a hint object.
/// </summary>
public enum HintSource
{
	LocalizationKey,
	HintInfoObject
}
