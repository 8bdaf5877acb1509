/// <summary>
/// Names of the kingdom map's views, as screens that keep one tab per view (the markers window)
/// index them.
/// </summary>
public static class KingdomMapManager
{
    public static class View
    {
        /// <summary>
        /// The kingdom's own map, the first (and only) markers tab.
        /// </summary>
        public const int MAIN_MAP = 0;
    }
}
