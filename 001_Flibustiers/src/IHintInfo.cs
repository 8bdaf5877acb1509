/// <summary>
/// Anything that can hand over hint text when asked.
/// </summary>
public interface IHintInfo
{
	string GetHintText();
}
