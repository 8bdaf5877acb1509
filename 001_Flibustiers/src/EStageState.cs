/// <summary>
/// Stage states in order: upcoming, active, finished, inactive.
/// </summary>
public enum EStageState
{
	Upcoming,
	Active,
	Finished,
	Inactive
}
