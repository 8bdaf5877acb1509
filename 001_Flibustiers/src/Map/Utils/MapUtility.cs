/*
 * Extension helpers that turn a kingdom cell object from the API into the prefab name and asset
 * path used to show it on the map, plus a player check that is handed to the global game state.
 * ToPrefabName picks a name from the object type, generator kind, monster kind and level.
 * GetPrefabPath places that name under a folder chosen the same way, and GetPrefabResourcesPath
 * strips the resource folder prefix from that path. Levels above MAX_LEVEL reuse the highest-level
 * prefab.
 */
using System;
using BelneVo.Flibustiers.Common.Api;

namespace Map.Utils
{
    public static class MapUtility
    {
        /// <summary>
        /// Highest level with its own prefab; each level-based name passes through Math.Min, so a
        /// level 8 object gets the level 5 prefab.
        /// </summary>
        static int MAX_LEVEL = 5;

        public static bool IsPlayer(this UserId userId)
        {
            return Flibustiers.Client.Assets.System.Core.Game.State.IsPlayer(userId);
        }

        /// <summary>
        /// cellObject must not be null, because its fields are read without a check; only IsCamp
        /// accepts null.
        /// </summary>
        public static string ToPrefabName(this KingdomCellObjectRpc cellObject)
        {
            switch ((KingdomCellObjectType)cellObject.ObjectType)
            {
                case KingdomCellObjectType.Monster:
                    return Flibustiers.Client.Assets.System.Core.Game.Data.GetMonsterKindStr(cellObject.MonsterKindId);
                case KingdomCellObjectType.ResourceGenerator:
                    // A generator that carries a monster kind is a camp and is named after that
                    // monster with a _camp suffix, before the generator kind is looked at.
                    if (IsCamp(cellObject))
                    {
                        return $"{Flibustiers.Client.Assets.System.Core.Game.Data.GetMonsterKindStr(cellObject.MonsterKindId)}_camp";
                    }
                    switch ((KingdomCellGeneratorType)cellObject.GeneratorKind)
                    {
                        // All three metal generator kinds share one MetalGenerator_<level> set of
                        // prefabs.
                        case KingdomCellGeneratorType.MetalRancho:
                        case KingdomCellGeneratorType.MetalCabin:
                        case KingdomCellGeneratorType.MetalLaboratory:
                            return $"MetalGenerator_{Math.Min(MAX_LEVEL, cellObject.ObjectLevel)}";
                        default:
                            // Enum formatting gives the member name, so the prefab name follows
                            // the enum spelling; a value with no member formats as its number.
                            return $"{(KingdomCellGeneratorType)cellObject.GeneratorKind}_{Math.Min(MAX_LEVEL, cellObject.ObjectLevel)}";
                    }
                case KingdomCellObjectType.KingdomHall:
                    // The :00 format pads to two digits, so level 3 gives Citadel_lv03 and level 9
                    // is capped to Citadel_lv05.
                    return $"Citadel_lv{Math.Min(MAX_LEVEL, cellObject.ObjectLevel):00}";
                default:
                    return $"{(KingdomCellObjectType)cellObject.ObjectType}_{Math.Min(MAX_LEVEL, cellObject.ObjectLevel)}";
            }
        }

        public static bool IsCamp(this KingdomCellObjectRpc cellObject)
        {
            // Returns false for null instead of throwing.
            return cellObject != null && (KingdomCellObjectType)cellObject.ObjectType == KingdomCellObjectType.ResourceGenerator && cellObject.MonsterKindId != 0;
        }

        public static string GetPrefabPath(this KingdomCellObjectRpc cellObject)
        {
            switch ((KingdomCellObjectType)cellObject.ObjectType)
            {
                case KingdomCellObjectType.Monster:
                    // A monster prefab sits in a folder named after its kind and has the same name
                    // as that folder.
                    return $"Assets/Kingdom/Mobs/{Flibustiers.Client.Assets.System.Core.Game.Data.GetMonsterKindStr(cellObject.MonsterKindId)}/{Flibustiers.Client.Assets.System.Core.Game.Data.GetMonsterKindStr(cellObject.MonsterKindId)}";
                case KingdomCellObjectType.ResourceGenerator:
                    if (IsCamp(cellObject))
                    {
                        return $"Assets/Kingdom/MapObjects/Camp/{cellObject.ToPrefabName()}";
                    }
                    switch ((KingdomCellGeneratorType)cellObject.GeneratorKind)
                    {
                        case KingdomCellGeneratorType.MetalRancho:
                        case KingdomCellGeneratorType.MetalCabin:
                        case KingdomCellGeneratorType.MetalLaboratory:
                            return $"Assets/Kingdom/MapObjects/MetalGenerator/{cellObject.ToPrefabName()}";
                        default:
                            return $"Assets/Kingdom/MapObjects/{(KingdomCellGeneratorType)cellObject.GeneratorKind}/{ToPrefabName(cellObject)}";
                    }
                case KingdomCellObjectType.KingdomHall:
                    return $"Assets/Kingdom/MapObjects/Citadel/{cellObject.ToPrefabName()}";
                default:
                    return $"Assets/Kingdom/MapObjects/{(KingdomCellObjectType)cellObject.ObjectType}/{cellObject.ToPrefabName()}";
            }
        }

        public static string GetPrefabResourcesPath(this KingdomCellObjectRpc cellObject)
        {
            // string.Replace removes every occurrence of the folder plus slash, not only a leading
            // one; a path without it comes back unchanged.
            return cellObject.GetPrefabPath().Replace(Flibustiers.Client.Assets.System.Core.GameLogic.SettingsHelper.ResourceFolder + "/", string.Empty);
        }
    }
}
