namespace BitBenderGames
{
	/// <summary>
	/// The method used to perform PerspectiveZoom
	/// </summary>
	public enum PerspectiveZoomMode
	{
		FIELD_OF_VIEW,
		TRANSLATION
	}
}
