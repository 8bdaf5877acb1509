namespace BitBenderGames
{
	/// <summary>
	/// An enumeration of expected angles, usually 0 and 45 degrees
	/// </summary>
	public enum SnapAngle
	{
		Straight_0_Degrees,
		Diagonal_45_Degrees
	}
}
