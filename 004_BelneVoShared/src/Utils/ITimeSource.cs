/*
 * Exposes a current LocalTicks reading, plus a Set method that takes new ticks.
 */
namespace BelneVo.Shared.Utils
{
    public interface ITimeSource
    {
        LocalTicks Now { get; }
        void Set(LocalTicks newTicks);
    }
}
