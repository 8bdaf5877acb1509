/*
 * Tells whether a march kind is aggressive: true only for Pillage, ArmyMarch and HeroMarch. The
 * int overload accepts raw values held in int fields.
 */
using BelneVo.Flibustiers.Common.Utils;
namespace BelneVo.Flibustiers.Common.Api
{
	public static class MarchKindEx
	{
		public static bool IsAgressiveMarch(this MarchKind marchKind)
		{
			return IsAgressiveMarch((int)marchKind);
		}

		public static bool IsAgressiveMarch(int marchKind)
		{
			return marchKind == (int)MarchKind.Pillage
				|| marchKind == (int)MarchKind.ArmyMarch
				|| marchKind == (int)MarchKind.HeroMarch;
		}
	}
}
