/// <summary>
/// Process states: can boost, can boost for free, or finished.
/// </summary>
public enum ProcessState
{
	Boost,
	BoostForFree,
	Finished
}
