/// <summary>
/// Navigation direction of a button; NotDefined is the zero default.
/// </summary>
public enum ButtonTypes
{
	NotDefined,
	Previous,
	Next
}
