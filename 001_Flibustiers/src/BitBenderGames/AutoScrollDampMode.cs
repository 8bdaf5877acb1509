namespace BitBenderGames
{
	/// <summary>
	/// The speed at which auto scroll transitions from fast to slower movement
	/// </summary>
	public enum AutoScrollDampMode
	{
		DEFAULT,
		SLOW_FADE_OUT,
		CUSTOM
	}
}
