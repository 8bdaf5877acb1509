/// <summary>
/// Kinds of help content blocks: text, header, image or link.
/// </summary>
public enum HelpInfoType
{
	Text,
	Header,
	Image,
	Link
}
