/// <summary>
/// Reports whether an AudioId is one of the three music themes.
/// </summary>
public static class AudioIdExtensions
{
    public static bool IsMusicTheme(this AudioId id)
    {
        return id == AudioId.CityTheme || id == AudioId.WarTheme || id == AudioId.WorldTheme;
    }
}
