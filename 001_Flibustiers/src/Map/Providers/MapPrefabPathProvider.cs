/*
 * Maps map objects, marches, shields, tooltips and bookmarks to resource path strings. GetPath
 * dispatches on the cell object type to the per-kind helpers. Several helpers reduce a level to a
 * small prefab index. March lines and march centres share one private colour rule, so they always
 * match. Unhandled enum values fall back to a default path or null, depending on the method.
 */
using System.Text;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using Utils;

namespace Map.Providers
{
    public class MapPrefabPathProvider
    {
        /// <summary>
        /// One builder is reused across GetResourcesPrefabPath calls instead of allocating a new
        /// one each time.
        /// </summary>
        private readonly StringBuilder _stringBuilder;

        public MapPrefabPathProvider(GameContextProvider contextGameProvider)
        {
            _stringBuilder = new StringBuilder();
        }

        /// <summary>
        /// Returns null for any object type not listed in the switch, so callers must handle a
        /// missing path.
        /// </summary>
        public string GetPath(KingdomCellObjectType objectType, int objectLevel,
            KingdomCellGeneratorType generatorKind, string monsterKind, AllianceHallInfoCropped allianceHall)
        {
            switch (objectType)
            {
                case KingdomCellObjectType.Monster:
                    return GetMonsterPrefabPath(monsterKind);
                case KingdomCellObjectType.ResourceGenerator:
                    {
                        // A resource generator with a monster kind set gets the treasure prefab.
                        // One with an empty or null kind gets the deposit prefab.
                        return string.IsNullOrEmpty(monsterKind)
                            ? GetResourcesPrefabPath(generatorKind, objectLevel)
                            : GetMonsterDepositPrefabPath(generatorKind, objectLevel);
                    }
                case KingdomCellObjectType.UserCity:
                    return GetCityPrefabPath(objectLevel);
                case KingdomCellObjectType.GhostCity:
                    return GetGhostCityPrefabPath(objectLevel);
                case KingdomCellObjectType.AllianceHall:
                    // allianceHall is dereferenced only for AllianceHall cells. Its raw bonus kind
                    // is cast to the enum, and the enum name becomes the file name.
                    return GetAllianceHallPath((AllianceHallBonusKind) allianceHall.AllianceHallBonusKind);
                case KingdomCellObjectType.NPCOrcs:
                    return GetNpcOrcs(objectLevel);
                case KingdomCellObjectType.NPCVillage:
                    return GetNpcVillage(objectLevel);
                case KingdomCellObjectType.PassiveRuins:
                    return GetPassiveRuins(objectLevel);
                case KingdomCellObjectType.NpcCitadel:
                    return GetNpcCitadel();
            }

            return null;
        }

        public string GetNpcCitadel()
        {
            return "Prefabs/Npc/Npc";
        }

        public string GetNpcVillage(int level)
        {
            return "Prefabs/Npc/Npc";
        }

        public string GetNpcOrcs(int level)
        {
            return "Prefabs/Npc/Ruins";
        }

        public string GetAllianceHallPath(AllianceHallBonusKind bonusKind)
        {
            return $"Prefabs/AllianceHalls/{bonusKind}";
        }

        public string GetAllianceHallInnerEdgePath()
        {
            return "Prefabs/AllianceHalls/Corner_inner";
        }

        public string GetAllianceHallOuterEdgePath()
        {
            return "Prefabs/AllianceHalls/Corner_outer";
        }

        public string GetAllianceHallCornerEdgePath()
        {
            return "Prefabs/AllianceHalls/Border_line";
        }

        /// <summary>
        /// Levels 1 and 2 share ruin 1. Higher levels shift down by one and are clamped to 1..5.
        /// For example, 3 gives 2, 6 gives 5, and 10 is clamped to 5.
        /// </summary>
        public string GetPassiveRuins(int level)
        {
            if (level <= 2)
            {
                level = 1;
            }
            else
            {
                level = Math2.Clamp(level - 1, 1, 5);
            }

            return $"Prefabs/Cities_ruins/Citadel_ruins_{level}";
        }

        public string GetGhostCityPrefabPath(int cityLevel)
        {
            // Integer division groups levels in fives. Levels 0–4 give 1, 5–9 give 2, and 20 and
            // above are clamped to 5.
            var level = 1 + (cityLevel / 5);
            level = Math2.Clamp(level, 1, 5);
            return $"Prefabs/Cities_ghost/Citadel_ghost_{level}";
        }

        public string GetCityPrefabPath(int cityLevel)
        {
            // Uses the same banding as ghost cities: for example, level 12 gives 1 + 2 = 3, so the
            // path ends in Citadel_3.
            var level = 1 + (cityLevel / 5);
            level = Math2.Clamp(level, 1, 5);
            return $"Prefabs/Cities/Citadel_{level}";
        }

        public string GetMarchPrefabPath(MarchKind marchKind, int marchOwnerCitadelLevel = 0)
        {
            // Spy and trade convoy marches have a single prefab. Army and join-attack marches add
            // a citadel-based index. Gather, reinforcing and return-home marches all reuse the
            // Gather prefab with that index. Any other kind gets the bare kind name.
            switch (marchKind)
            {
                case MarchKind.SpyMarch:
                case MarchKind.TradeConvoyMarch:
                    return $"Prefabs/Marches/{marchKind}";
                case MarchKind.ArmyMarch:
                case MarchKind.JoinAttackMarch:
                    return $"Prefabs/Marches/{marchKind}_{GetMarchPrefabIndexByCitadel(marchOwnerCitadelLevel)}";
                case MarchKind.Gather:
                case MarchKind.ReinforcingMarch:
                case MarchKind.ReturnHome:
                    {
                        return
                            $"Prefabs/Marches/{MarchKind.Gather}_{GetMarchPrefabIndexByCitadel(marchOwnerCitadelLevel)}";
                    }
            }

            return $"Prefabs/Marches/{marchKind}";
        }

        /// <summary>
        /// Buckets the owner's citadel level: up to 5 gives 0, 6–12 gives 1, 13–17 gives 2, and 18
        /// or more gives 3. The default argument of 0 therefore gives index 0.
        /// </summary>
        public static int GetMarchPrefabIndexByCitadel(int marchOwnerCitadelLevel)
        {
            if (marchOwnerCitadelLevel <= 5)
                return 0;
            if (marchOwnerCitadelLevel <= 12)
                return 1;
            if (marchOwnerCitadelLevel <= 17)
                return 2;

            return 3;
        }

        public string GetMarchLinePrefabPath(MapMarchOwnerType ownerType, MarchKind kind, MarchMoveType moveType)
        {
            // Gray is kept as the fallback if GetMarchColor ever returns a value the switch does
            // not list.
            var color = "MarcheLineGray";
            switch (GetMarchColor(ownerType, kind, moveType))
            {
                case MarchColor.Red:
                    color = "MarcheLineRed";
                    break;
                case MarchColor.Gray:
                    color = "MarcheLineGray";
                    break;
                case MarchColor.Blue:
                    color = "MarcheLineBlue";
                    break;
                case MarchColor.Green:
                    color = "MarcheLineGreen";
                    break;
            }

            return "Prefabs/MarcheLines/" + color;
        }

        public string GetMarchCenterPrefabPath(MapMarchOwnerType ownerType, MarchKind kind, MarchMoveType moveType)
        {
            // Uses the same colour mapping as the march line, so a march's centre and line always
            // share a colour.
            var color = "MarchCenterGray";
            switch (GetMarchColor(ownerType, kind, moveType))
            {
                case MarchColor.Red:
                    color = "MarchCenterRed";
                    break;
                case MarchColor.Gray:
                    color = "MarchCenterGray";
                    break;
                case MarchColor.Blue:
                    color = "MarchCenterBlue";
                    break;
                case MarchColor.Green:
                    color = "MarchCenterGreen";
                    break;
            }

            return "Prefabs/MarchesCenter/" + color;
        }

        public string GetMonsterPrefabPath(string monsterKind)
        {
            return "Prefabs/Monsters/" + monsterKind;
        }

        /// <summary>
        /// Only alliance halls get a bonus-specific shield. All other cell types share one generic
        /// shield, and the bonus kind is ignored for them.
        /// </summary>
        public string GetShieldPrefabPath(KingdomCellObjectType cellObjectType,
            AllianceHallBonusKind allianceHallBonusKind)
        {
            if (cellObjectType == KingdomCellObjectType.AllianceHall)
            {
                return $"Prefabs/Shields/Shield_{allianceHallBonusKind}";
            }

            return "Prefabs/Shields/Shield";
        }

        public string GetMonsterDepositPrefabPath(KingdomCellGeneratorType type, int level)
        {
            return "Prefabs/Treasures/Treasure";
        }

        public string GetResourcesPrefabPath(KingdomCellGeneratorType type, int level)
        {
            // Setting Length to 0 clears the text left by the previous call before the new path is
            // built.
            _stringBuilder.Length = 0;
            _stringBuilder.Append("Prefabs/Deposits/");
            // The generator type appears twice, as the folder and as the file prefix, giving
            // Prefabs/Deposits/{type}/{type}_N.
            _stringBuilder.Append(type);
            _stringBuilder.Append('/');
            _stringBuilder.Append(type);
            _stringBuilder.Append('_');

            level = 1;

            _stringBuilder.Append(level);

            return _stringBuilder.ToString();
        }

        public string GetMonsterHealthbarPath()
        {
            return "Prefabs/UI/MosterHealthbarTooltip";
        }

        /// <summary>
        /// Ghost cities, user cities and passive ruins share the city tooltip, and all three NPC
        /// kinds share the NPC tooltip. Other types get null.
        /// </summary>
        public string GetTooltipPrefabPath(KingdomCellObjectType objectType)
        {
            switch (objectType)
            {
                case KingdomCellObjectType.Monster:
                    return "Prefabs/UI/MosterTooltip";
                case KingdomCellObjectType.ResourceGenerator:
                    return "Prefabs/UI/DepositTooltip";
                case KingdomCellObjectType.GhostCity:
                    return "Prefabs/UI/CityTooltip";
                case KingdomCellObjectType.UserCity:
                    return "Prefabs/UI/CityTooltip";
                case KingdomCellObjectType.AllianceHall:
                    return "Prefabs/UI/AllianceHallTooltip";
                case KingdomCellObjectType.NPCOrcs:
                    return "Prefabs/UI/NpcTooltip";
                case KingdomCellObjectType.NpcCitadel:
                    return "Prefabs/UI/NpcTooltip";
                case KingdomCellObjectType.NPCVillage:
                    return "Prefabs/UI/NpcTooltip";
                case KingdomCellObjectType.PassiveRuins:
                    return "Prefabs/UI/CityTooltip";
            }

            return null;
        }

        /// <summary>
        /// Unlike the other paths, these are bare names with no folder prefix. Unlisted marker
        /// types return null.
        /// </summary>
        public string GetBookmarkPrefabPath(KingdomMarkerType bookmarkIndex)
        {
            switch (bookmarkIndex)
            {
                case KingdomMarkerType.Blue:
                    return "marker_blue";
                case KingdomMarkerType.Green:
                    return "marker_green";
                case KingdomMarkerType.Orange:
                    return "marker_orange";
                case KingdomMarkerType.Purple:
                    return "marker_purple";
                case KingdomMarkerType.Red:
                    return "marker_red";
            }

            return null;
        }

        /// <summary>
        /// Combat-style marches (join attack, spy, reinforcing, army) are blue when they are the
        /// user's own. They are red when an enemy's march goes to or from the user's location, and
        /// gray otherwise, including clan marches. Gather-style marches (return home, gather, trade
        /// convoy) are green when they are the user's own, or a clan march to or from the user's
        /// location, and gray otherwise. Any other kind is gray.
        /// </summary>
        private MarchColor GetMarchColor(MapMarchOwnerType ownerType, MarchKind kind, MarchMoveType moveType)
        {
            var color = MarchColor.Gray;
            switch (kind)
            {
                case MarchKind.JoinAttackMarch:
                case MarchKind.SpyMarch:
                case MarchKind.ReinforcingMarch:
                case MarchKind.ArmyMarch:
                {
                    if (ownerType.IsSelf())
                    {
                        color = MarchColor.Blue;
                    }
                    else if (ownerType.IsEnemy() && moveType.Any(MarchMoveType.MoveToSelf, MarchMoveType.MoveFromSelf))
                    {
                        color = MarchColor.Red;
                    }
                    else
                    {
                        color = MarchColor.Gray;
                    }
                    break;
                }
                case MarchKind.ReturnHome:
                case MarchKind.Gather:
                case MarchKind.TradeConvoyMarch:
                {
                    if (ownerType.IsSelf() || (ownerType.IsClan() &&
                                               moveType.Any(MarchMoveType.MoveToSelf, MarchMoveType.MoveFromSelf)))
                    {
                        color = MarchColor.Green;
                    }
                    else
                    {
                        color = MarchColor.Gray;
                    }
                    break;
                }
                default:
                    color = MarchColor.Gray;
                    break;
            }

            return color;
        }

        public string GetEmptyMarchCellPrefabPath()
        {
            return "empty_march_cell";
        }

        /// <summary>
        /// Private to this class, so only the two path methods above can observe the colour choice.
        /// </summary>
        private enum MarchColor : byte
        {
            Red,
            Blue,
            Green,
            Gray,
        }
    }
}
