/// <summary>
/// Button modes: show information, add a new entry, no button (Empty), or create.
/// </summary>
public enum ButtonType
{
	ShowInfo,
	AddNew,
	Empty,
	Create
}
