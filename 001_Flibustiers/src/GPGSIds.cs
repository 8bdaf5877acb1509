/// <summary>
/// Achievement identifiers kept as string constants; being const, their values are copied into each
/// calling assembly when it compiles, so changing one needs a rebuild of those callers.
/// </summary>
public static class GPGSIds
{
	public const string achievement_achievement__1 = "YOUR_ACHIEVEMENT_ID_1";

	public const string achievement_achievement__2 = "YOUR_ACHIEVEMENT_ID_2";

	public const string achievement_achievement__3 = "YOUR_ACHIEVEMENT_ID_3";

	public const string achievement_achievement__4 = "YOUR_ACHIEVEMENT_ID_4";

	public const string achievement_achievement__5 = "YOUR_ACHIEVEMENT_ID_5";
}
