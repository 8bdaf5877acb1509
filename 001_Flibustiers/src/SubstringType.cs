/// <summary>
/// Kinds of marked substring: location, name, underline or icon.
/// </summary>
public enum SubstringType
{
	Location,
	Name,
	Underline,
	Icon
}
