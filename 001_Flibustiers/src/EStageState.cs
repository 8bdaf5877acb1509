/// <summary>
/// Stage states in order: upcoming, active, finished.
/// </summary>
public enum EStageState
{
	Upcoming,
	Active,
	Finished
}
