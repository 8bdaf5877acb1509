namespace Map.Providers
{
    /// <summary>
    /// How far a march has come: progress from 0 to 1, its speed in progress a second, and the
    /// milliseconds left.
    /// </summary>
    public interface IMarchProgressProvider
    {
        double Progress { get; }
        double Speed { get; }
        double RemainingTime { get; }
    }
}
