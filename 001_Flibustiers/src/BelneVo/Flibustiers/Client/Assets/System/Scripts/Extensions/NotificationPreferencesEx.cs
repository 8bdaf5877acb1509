/*
 * Reads and changes two bit masks on notification preferences: SendLevels through the Flag methods
 * and CategoryLevels through the Category methods. Each enum value is used as a mask of bits.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.PushNotifications;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
	public static class NotificationPreferencesEx
	{
		public static bool HasFlag(this NotificationPreferences prefs,
			NotificationPreferenceKind kind)
		{
			// Returns true only when every bit of the kind is set. For example, with SendLevels 5
			// a kind of 4 gives 5&4=4, which is true, while a kind of 6 gives 4≠6, which is false.
			return (prefs.SendLevels & (int)kind) == (int)kind;
		}

		public static void SetFlag(this NotificationPreferences prefs,
			NotificationPreferenceKind kind,
			bool setFlag)
		{
			if (setFlag)
			{
				prefs.SendLevels |= (int)kind;
			}
			else
			{
				// Clears only the kind's bits by ANDing with its complement. All other bits stay
				// as they are.
				prefs.SendLevels &= ~(int)kind;
			}
		}

		public static bool HasCategory(this NotificationPreferences prefs,
			NotificationCategoryKind kind)
		{
			return (prefs.CategoryLevels & (int)kind) == (int)kind;
		}

		public static void SetCategory(this NotificationPreferences prefs,
			NotificationCategoryKind kind,
			bool setFlag)
		{
			if (setFlag)
			{
				prefs.CategoryLevels |= (int)kind;
			}
			else
			{
				prefs.CategoryLevels &= ~(int)kind;
			}
		}
	}
}
