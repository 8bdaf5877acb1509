/// <summary>
/// Process states: can boost, can boost for free, finished, or an empty slot with no process.
/// </summary>
public enum ProcessState
{
	Boost,
	BoostForFree,
	Finished,
	Empty
}
