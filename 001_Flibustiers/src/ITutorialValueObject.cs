/// <summary>
/// Exposes a value, typed as object, for tutorial code to read.
/// </summary>
public interface ITutorialValueObject
{
	object GetTutorialValue();
}
