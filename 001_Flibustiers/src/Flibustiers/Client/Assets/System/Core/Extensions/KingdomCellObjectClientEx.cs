/*
 * Supplies what the map UI shows for a kingdom cell object. Localization keys, names and
 * descriptions are chosen by ObjectType, and icons, big icons, spine prefabs and backgrounds are
 * fetched through IconPreloader and the resource provider. Kingdom logos are picked by number from
 * the available logo resources. GetName relies on GetNameKey for every type except user cities and
 * alliance halls, so the two must stay in step. EqualsVisualTo compares a fixed set of fields.
 */
using System;
using System.Linq;
using AsyncBundles;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using BelneVo.Shared;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class KingdomCellObjectClientEx
    {
        /// <summary>
        /// Monster kind whose big icon stands in for every NPC monster in GetBigIcon.
        /// </summary>
        private const int NpcMonsterIconKindId = 1;

        /// <summary>
        /// Returns a localization key for most types, but for user cities the raw city name, or
        /// "UserCity" when it is empty; null input and unlisted types give "westeland".
        /// </summary>
        public static string GetNameKey(this KingdomCellObjectRpc cellObj)
        {
            if (cellObj != null)
                switch ((KingdomCellObjectType)cellObj.ObjectType)
                {
                    case KingdomCellObjectType.Monster:

                        return Game.Data.IsNpcMonster(cellObj.MonsterKindId) ? "C_RuinsNpc_Name" : Game.Data.GetMonsterKindStr(cellObj.MonsterKindId);
                    case KingdomCellObjectType.ResourceGenerator:
                        // A MonsterKindId of 0 marks a plain generator, named by its generator
                        // kind; any other value shows the monster camp title.
                        return cellObj.MonsterKindId == 0 ? ((KingdomCellGeneratorType)cellObj.GeneratorKind).ToString() : "monster_camp_title";
                    case KingdomCellObjectType.UserCity:
                        return string.IsNullOrEmpty(cellObj.CityName) ? "UserCity" : cellObj.CityName;
                    case KingdomCellObjectType.NPCVillage:
                        return "C_FriendVillageNpc_Name";
                    case KingdomCellObjectType.NPCOrcs:
                        return "C_OrcVillageNpc_Name";
                    case KingdomCellObjectType.NpcCitadel:
                        return "CCitadelNpc_Name";
                    case KingdomCellObjectType.PassiveRuins:
                        // Ruins count as unnamed when flagged NPC, when the name is empty, or when
                        // the name contains "NPC" anywhere.
                        return (cellObj.IsNpc || StringUtil.IsNullOrEmpty(cellObj.CityName) || cellObj.CityName.Contains("NPC")) ? "UnnamedRuins_Title" : "Ruins_Name";    
                    default:
                        return "westeland";
                }

            return "westeland";
        }


        public static string GetName(this KingdomCellObjectRpc cellObj)
        {
            // User city names are shown as typed and are never looked up as keys.
            if (cellObj != null && cellObj.ObjectType == (int)KingdomCellObjectType.UserCity)
            {
                return string.IsNullOrEmpty(cellObj.CityName) ? ScriptLocalization.UserCity : cellObj.CityName;
            }
            
            if (cellObj != null && cellObj.ObjectType == (int)KingdomCellObjectType.AllianceHall)
            {
                // The hall's name comes from the alliance hall manager's state, looked up by
                // AllianceHallId.
                return Game.State.AllianceHallManager.GetAllianceHallInfo(cellObj.AllianceHallId).Info.GetLocalizedName();
            }
            
            if (cellObj != null && cellObj.ObjectType == (int)KingdomCellObjectType.PassiveRuins)
            {
                if (!cellObj.IsNpc && cellObj.CityName != "NPC" && !string.IsNullOrEmpty(cellObj.CityName))
                {
                    // The ruins template receives the owner's city name as {0}.
                    return string.Format(ScriptLocalization.Get(cellObj.GetNameKey()), cellObj.CityName);
                }
                else
                {
                    return ScriptLocalization.Get(cellObj.GetNameKey());
                }  
            }
            // This also covers null input: GetNameKey returns "westeland" for null, and that key
            // is localized here.
            return ScriptLocalization.Get(cellObj.GetNameKey());
        }
        
        public static AsyncSprite GetIcon(this MonsterBattleReport report)
        {
            var monsterKindStr = Game.Data.GetMonsterKindStr(report.MonsterKindId);
            return IconPreloader.LoadMonsterIcon(monsterKindStr);
        }
        
        public static AsyncSprite GetIcon(this KingdomCellObjectRpc cellObj)
        {
            return IconPreloader.LoadPreview(cellObj);
        }

        /// <summary>
        /// Counts resources whose names contain both "kingdom_logo_" and "_back", then cycles
        /// through them: with 3 such resources, kingdomNumber 7 gives 7 % 3 + 1 = 2, so
        /// "kingdom_logo_2". Returns null when none exist; the resource list is scanned on every
        /// call.
        /// </summary>
        public static AsyncSprite GetKingdomFrontImage(this int kingdomId, int kingdomNumber)
        {
            var backgrounds = Game.ResourceProvider.PathProvider.ResourcesProvider.Resources.Where(r => r.Name.Contains("kingdom_logo_") && r.Name.Contains("_back")).ToList();
            if (backgrounds.Count == 0) 
                return null;
            
            var iconName = "kingdom_logo_" + (kingdomNumber % backgrounds.Count + 1);
            return IconPreloader.LoadKingdomIcon(iconName);
        }
        
        /// <summary>
        /// Uses the same count and cycle as GetKingdomFrontImage, so front and back pair up; the
        /// name gets a "_back" suffix.
        /// </summary>
        public static AsyncSprite GetKingdomBackImage(this int kingdomId, int kingdomNumber)
        {
            var backgrounds = Game.ResourceProvider.PathProvider.ResourcesProvider.Resources.Where(r => r.Name.Contains("kingdom_logo_") && r.Name.Contains("_back")).ToList();
            if (backgrounds.Count == 0) 
                return null;
            
            var iconName = "kingdom_logo_" + (kingdomNumber % backgrounds.Count + 1) + "_back";
            return IconPreloader.LoadKingdomIcon(iconName);
        }

        /// <summary>
        /// Only monsters have a big icon; other types return null, and all NPC monsters share the
        /// icon of NpcMonsterIconKindId.
        /// </summary>
        public static AsyncSprite GetBigIcon(this KingdomCellObjectRpc cellObj)
        {
            if (cellObj.ObjectType == (int)KingdomCellObjectType.Monster)
            {
                if (Game.Data.IsNpcMonster(cellObj.MonsterKindId))
                    return IconPreloader.LoadMonsterIconBig(Game.Data.GetMonsterKindStr(NpcMonsterIconKindId));
                
                return IconPreloader.LoadMonsterIconBig(Game.Data.GetMonsterKindStr(cellObj.MonsterKindId));
            }

            return null;
        }
        
        public static AsyncPrefab GetMonsterSpinePrefab(this KingdomCellObjectRpc cellObj)
        {
            // The prefab name is the monster kind string up to its first underscore, lowercased:
            // "Goblin_Archer" would become "goblin_spine". Split always returns at least one
            // element.
            var prefabName = Game.Data.GetMonsterKindStr(cellObj.MonsterKindId).Split('_').FirstOrDefault();
            return Game.ResourceProvider.GetPrefab(prefabName.ToLower() + "_spine");
        }

        public static AsyncSprite GetBigBackground(this KingdomCellObjectRpc cellObj)
        {
            if (cellObj.ObjectType != (int)KingdomCellObjectType.Monster)
                return null;
            // The background depends on the biome zone of the monster descriptor at this object's
            // level.
            var zone = (BiomeZoneEnum)Game.Data.GetMonsterDescriptor(cellObj.MonsterKindId, cellObj.ObjectLevel).BiomeZone; 
            
            return IconPreloader.LoadMonsterBackgroundBig(zone);
        }
        
        /// <summary>
        /// Unlike GetNameKey, this returns finished localized text, and cellObj must not be null.
        /// </summary>
        public static string GetDescription(this KingdomCellObjectRpc cellObj)
        {
            switch ((KingdomCellObjectType)cellObj.ObjectType)
            {
                case KingdomCellObjectType.Monster: return Game.Data.IsNpcMonster(cellObj.MonsterKindId) ? ScriptLocalization.C_RuinsNpc_Desc :ScriptLocalization.invader_description;
                case KingdomCellObjectType.ResourceGenerator: 
                    // Plain generators look up "<GeneratorKind>_description"; all monster camps
                    // share one text.
                    return cellObj.MonsterKindId == 0 ? ScriptLocalization.Get($"{(KingdomCellGeneratorType)cellObj.GeneratorKind}_description") : ScriptLocalization.monster_camp_description;
                case KingdomCellObjectType.UserCity: return ScriptLocalization.user_city_description;
                
                case KingdomCellObjectType.NPCOrcs: return ScriptLocalization.C_OrcVillageNpc_Desc;
                case KingdomCellObjectType.NPCVillage: return ScriptLocalization.C_FriendVillageNpc_Desc;
                case KingdomCellObjectType.NpcCitadel: return ScriptLocalization.Get("CCitadelNpc_Desc");
                case KingdomCellObjectType.PassiveRuins: return ScriptLocalization.Ruins_Desc;
                
                default: return ScriptLocalization.Westeland_description ;
            }
        }

        public static bool EqualsVisualTo(this KingdomCellObjectRpc cellObj, KingdomCellObjectRpc otherCellObj)
        {
            // Two nulls, or the same instance, are equal; a single null is not.
            if (ReferenceEquals(cellObj, otherCellObj))
            {
                return true;
            }
            else if (cellObj == null || otherCellObj == null)
            {
                return false;
            }
            else
            {
                // IsNpc and AllianceHallId are not part of the comparison.
                return cellObj.ObjectType == otherCellObj.ObjectType
                    && cellObj.GeneratorKind == otherCellObj.GeneratorKind
                    && cellObj.MonsterKindId == otherCellObj.MonsterKindId
                    && cellObj.MonsterHealth == otherCellObj.MonsterHealth
                    && cellObj.ObjectLevel == otherCellObj.ObjectLevel
                    && cellObj.CityAllianceId == otherCellObj.CityAllianceId
                    && cellObj.CityName == otherCellObj.CityName
                    && cellObj.MarchId == otherCellObj.MarchId;
            }
        }
    }
}
