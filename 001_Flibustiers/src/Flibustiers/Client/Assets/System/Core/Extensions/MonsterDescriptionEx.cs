/*
 * Builds the localization keys for a monster and looks up its text. The name key is the
 * MonsterKind string itself, and the description key adds "_description" to it.
 */
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
	public static class MonsterDescriptionEx
	{
		public static string GetNameKey(this MonsterDescriptor descriptor)
		{
			return descriptor.MonsterKind;
		}

		public static string GetName(this MonsterDescriptor descriptor)
		{
			// Looks up the same key that GetNameKey returns, without calling it.
			return ScriptLocalization.Get(descriptor.MonsterKind);
		}
	
		public static string GetDescriptionKey(this MonsterDescriptor descriptor)
		{
			return descriptor.MonsterKind + "_description";
		}
		
		public static string GetDescription(this MonsterDescriptor descriptor)
		{
			return ScriptLocalization.Get(descriptor.GetDescriptionKey());
		}
	}
}
