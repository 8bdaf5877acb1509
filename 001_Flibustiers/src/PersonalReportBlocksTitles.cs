/// <summary>
/// Section titles of a personal report: trophies, result, losses, received.
/// </summary>
public enum PersonalReportBlocksTitles
{
	Trophies,
	Result,
	Losses,
	Received
}
