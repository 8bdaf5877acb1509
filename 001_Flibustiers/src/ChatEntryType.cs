/// <summary>
/// Chat list row kinds: loader, line break, own, other's or ban message.
/// </summary>
public enum ChatEntryType
{
	Loader,
	LineBreak,
	MessageMy,
	MessageOther,
	MessageBan
}
