/// <summary>
/// Button color choices; Gold is the zero default.
/// </summary>
public enum EButtonColor
{
	Gold,
	Green,
	Red,
	Violet,
	Gray
}
