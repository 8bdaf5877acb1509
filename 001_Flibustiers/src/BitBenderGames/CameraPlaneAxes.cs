namespace BitBenderGames
{
	/// <summary>
	/// The axes a camera's frame of view extends along
	/// </summary>
	public enum CameraPlaneAxes
	{
		XY_2D_SIDESCROLL,
		XZ_TOP_DOWN
	}
}
