/*
 * Exposes read-only push settings: a night-sending flag and an integer levels value.
 */
namespace BelneVo.Shared.Utils
{
    public interface IPushNotificationPreferences
    {
        bool SendAtNight { get; }
        int SendLevels { get; }
    }
}
