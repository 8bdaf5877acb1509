/// <summary>
/// Button modes: show information, add a new entry, or no button (Empty).
/// </summary>
public enum ButtonType
{
	ShowInfo,
	AddNew,
	Empty
}
