// Stand-in for the game server: data/kingdom.json, the map cells of the user's kingdom as a plain list. The
// answers that depend on the area or the cell asked for are built from it: GetKingdomObjects packs the area's
// rows with the project's own KingdomObjectCompressor, and the alliances its cells name from the file's
// alliance table; GetSingleObject and GetKingdomCellInfo answer one cell; GetWatchTowerObjects the cells a
// watchtower search asks for.
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.KingdomObjectsEx;

namespace GameServer
{
    public class KingdomFile
    {
        public List<KingdomCell> Cells { get; set; } = new List<KingdomCell>();

        /// <summary>The alliances the cells name (cities, marches, conquered halls).</summary>
        public List<AllianceInfoCropped> Alliances { get; set; } = new List<AllianceInfoCropped>();

        public class KingdomCell
        {
            public int X { get; set; }
            public int Y { get; set; }
            public KingdomCellObject Object { get; set; }
            /// <summary>The city's owner (cities), as the cell info shows it.</summary>
            public UserInfoCropped Owner { get; set; }
        }

        KingdomCell At(int x, int y)
        {
            return Cells.FirstOrDefault(c => c.X == x && c.Y == y);
        }

        public CompressedKingdomObjectsResponse Objects(KingdomArea area, long myUserId)
        {
            var compressor = new KingdomObjectCompressor();
            for (var y = area.Y; y < area.Y + area.Height; y++)
            {
                var row = new CompressedKingdomObjectsRow();
                for (var x = area.X; x < area.X + area.Width; x++)
                {
                    var cell = At(x, y);
                    var cellObject = cell == null ? new KingdomCellObject() : cell.Object;
                    row.Cells.Add(compressor.Compress(cellObject, cell?.Owner?.UserId, cellObject.ShouldShowCityShield,
                        cellObject.NpcOwnerUser != null && cellObject.NpcOwnerUser.Id == myUserId, null));
                }
                compressor.Rows.Add(row);
            }
            // The compressor leaves a blank for each alliance's info; the area's table is filled whole.
            var result = compressor.Result;
            result.AllianceInfos = result.AllianceIds.Select(id => Alliances.First(alliance => alliance.AllianceId.Equals(id))).ToList();
            return result;
        }

        public KingdomCellObjectRpc Single(KingdomLocation location, long myUserId)
        {
            var cell = At(location.X, location.Y);
            return (cell == null ? new KingdomCellObject() : cell.Object).ToRpcCell(myUserId, cell?.Owner?.UserId);
        }

        public KingdomCellInfo Info(KingdomLocation location)
        {
            return new KingdomCellInfo { CityOwnerInfo = At(location.X, location.Y)?.Owner };
        }

        /// <summary>
        /// The cells of the asked object type but the user's own city (a resource spot also of the asked generator
        /// kind, or any monster's camp when the hideout is asked) whose level is in the asked range, the highest
        /// level first when asked, else the nearest to the city first; the asked page of GDConsts.WatchTowerPageSize.
        /// A city carries its owner, with a blank alliance when he has none, as the navigator's rows read it.
        /// </summary>
        public WatchTowerObjects WatchTower(WatchTowerRequest request, KingdomLocation city, long myUserId)
        {
            var found = Cells.Where(cell => cell.Object.ObjectType == request.ObjectType && cell.Owner?.UserId.Id != myUserId
                    && (cell.Object.ObjectType != (int)KingdomCellObjectType.ResourceGenerator || (request.GeneratorIsMonsterHideout
                        ? cell.Object.MonsterKindId != 0 : cell.Object.MonsterKindId == 0 && cell.Object.GeneratorKind == request.GeneratorKind))
                    && (request.Range == null || cell.Object.ObjectLevel >= request.Range.MinimalLevel && cell.Object.ObjectLevel <= request.Range.MaximalLevel))
                .OrderByDescending(cell => request.IsDescendingLevelOrder ? cell.Object.ObjectLevel : 0)
                .ThenBy(cell => city.DistanceTo(new KingdomLocation(cell.X, cell.Y)))
                .ToList();
            var result = new WatchTowerObjects
            {
                TotalFound = (uint)found.Count,
                PagesCount = (uint)((found.Count + GDConsts.WatchTowerPageSize - 1) / GDConsts.WatchTowerPageSize),
            };
            foreach (var cell in found.Skip((int)request.PageNumber * GDConsts.WatchTowerPageSize).Take(GDConsts.WatchTowerPageSize))
            {
                var owner = cell.Owner?.DeepClone();
                if (owner != null && owner.AllianceInfo == null)
                {
                    owner.AllianceInfo = new AllianceInfoCropped { AllianceId = new AllianceId(), AllianceName = "", AllianceTag = "" };
                }
                result.Objects.Add(new WatchTowerObject
                {
                    ObjectType = cell.Object.ObjectType, GeneratorKind = cell.Object.GeneratorKind, ObjectLevel = cell.Object.ObjectLevel,
                    MonsterKindId = cell.Object.MonsterKindId, MonsterHealth = cell.Object.MonsterHealth,
                    Location = new KingdomLocation(cell.X, cell.Y), CityAllianceId = cell.Object.CityAllianceId, UserInfo = owner,
                });
            }
            return result;
        }
    }
}
