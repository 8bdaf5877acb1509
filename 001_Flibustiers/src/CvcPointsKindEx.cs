/*
 * Looks up localized text for a CvcPointsKind under the key "CvCEvent_" followed by the enum
 * member's name.
 */
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;

public static class CvcPointsKindEx
{
	public static string GetLocalizedDescription(this CvcPointsKind kind)
	{
		var locName = string.Format("CvCEvent_{0}", kind);
		return ScriptLocalization.Get(locName);
	}
}
