/// <summary>
/// Two button modes: show information, or add a new entry.
/// </summary>
public enum ButtonType
{
	ShowInfo,
	AddNew
}
