/// <summary>
/// Whether to continue or stop once a loop ends.
/// </summary>
public enum CPC_EAfterLoop
{
	Continue,
	Stop
}
