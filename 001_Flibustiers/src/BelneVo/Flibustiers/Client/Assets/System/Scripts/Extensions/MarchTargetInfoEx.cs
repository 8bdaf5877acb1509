/*
 * Gives a march target its display name, icon, location text and alliance, and handles its map
 * navigation and info actions. Every method reads MarchTargetKind, which is stored as a number and
 * cast to the enum, and then uses either UserInfo or AllianceHallInfo, depending on the kind.
 * Targets of any other kind get a fallback result.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
	public static class MarchTargetInfoEx
	{
		public static string GetName(this MarchTargetInfo info)
		{
			// A user target shows the player's name, an alliance hall shows its translated hall
			// name and an NPC target shows one fixed translated name. Any other kind returns an
			// empty string.
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					return info.UserInfo.UserName;
				case MarchTargetKind.AllianceHall:
					return info.AllianceHallInfo.GetLocalizedName();
				case MarchTargetKind.Npc:
					return I2.Loc.ScriptLocalization.Get("CCitadelNpc_Name");
				default:
					return string.Empty;
			}
		}

		public static UnityEngine.AsyncSprite LoadIcon(this MarchTargetInfo info)
		{
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					return IconPreloader.LoadAvatar(info.UserInfo);
				case MarchTargetKind.AllianceHall:
					return IconPreloader.LoadAHPreview(info.AllianceHallInfo);
				case MarchTargetKind.Npc:
					// Every NPC target loads the same preview, with the object type Npc and index
					// 0, whatever the target is.
					return IconPreloader.LoadNpcPreview(KingdomCellObjectType.Npc, 0);
				default:
					return null;
			}
		}

		/// <summary>
		/// NPC targets get no location text: only users and alliance halls have a location to
		/// format.
		/// </summary>
		public static string GetLocation(this MarchTargetInfo info)
		{
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					return info.UserInfo.UserLocation.ToTagString();
				case MarchTargetKind.AllianceHall:
					return info.AllianceHallInfo.Location.ToTagString();
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns null for NPC and other kinds, so callers must handle a target that has no
		/// alliance.
		/// </summary>
		public static AllianceInfoCropped GetAlliance(this MarchTargetInfo info)
		{
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					return info.UserInfo.AllianceInfo;
				case MarchTargetKind.AllianceHall:
					return info.AllianceHallInfo.AllianceInfoCropped;
				default:
					return null;
			}
		}

		/// <summary>
		/// For NPC and unknown kinds this method does nothing and gives no error. ShowInfo below
		/// behaves the same way.
		/// </summary>
		public static void GoToLocation(this MarchTargetInfo info)
		{
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					info.UserInfo.UserLocation.Open();
					break;
				case MarchTargetKind.AllianceHall:
					info.AllianceHallInfo.Location.Open();
					break;
			}
		}

		public static void ShowInfo(this MarchTargetInfo info)
		{
			switch ((MarchTargetKind)info.MarchTargetKind)
			{
				case MarchTargetKind.User:
					info.UserInfo.ShowInfo();
					break;
				case MarchTargetKind.AllianceHall:
					info.AllianceHallInfo.ShowInfo();
					break;
			}
		}
	}
}
