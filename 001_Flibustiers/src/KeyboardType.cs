/// <summary>
/// Keyboard input mode: text or numbers, each plain or as password.
/// </summary>
public enum KeyboardType
{
	Text,
	Numbers,
	TextPassword,
	NumbersPassword
}
