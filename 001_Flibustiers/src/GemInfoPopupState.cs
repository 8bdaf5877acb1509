/// <summary>
/// Gem info popup modes: fuse, remove, insert or plain info.
/// </summary>
public enum GemInfoPopupState
{
	Fuse,
	Remove,
	Insert,
	Info
}
