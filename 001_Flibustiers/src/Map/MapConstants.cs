/*
 * Holds shared numeric constants: map cell size and Unity world width and height.
 */
namespace Map
{
	public class MapConstants
	{
		public const float MapCellSize = 2;

		public const int UnityWorldWidth = 512;
		public const int UnityWorldHeight = 2048;
	}
}
