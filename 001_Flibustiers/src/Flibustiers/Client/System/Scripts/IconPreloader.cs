/*
 * Most methods here build a lower-case picture name and pass it to LoadExternalSprite, the single
 * place that asks Game.ResourceProvider for a sprite handle. Enum, number and string parts are
 * joined by Load, while the descriptor-based loaders pass the descriptor's own Icon field. The
 * class keeps no state of its own; besides the provider, it reads Game.State.City for city cells.
 * A few members return only a name, a prefab handle, a level-to-picture number or a catalogue
 * count instead of a sprite.
 */
using System;
using System.Linq;
using AsyncBundles;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts
{
    /// <summary>
    /// Names the picture of each game thing and hands out its shared sprite handle from the
    /// game's resource provider. A name is the kind of picture, an underscore and what it shows,
    /// in lower case, e.g. "building_palace_3"; a descriptor that names its own icon is used as is.
    /// Nothing to show (a null argument) gives null.
    /// </summary>
    public static class IconPreloader
    {
        /// <summary>
        /// The name is passed on without lower-casing, so descriptor and kingdom icon names reach
        /// the provider in the case they are stored in.
        /// </summary>
        public static AsyncSprite LoadExternalSprite(string spriteName)
        {
            return spriteName == null ? null : Game.ResourceProvider.GetSprite(spriteName);
        }

        /// <summary>
        /// Each part is turned into text by ToString, so enums give their member name and numbers
        /// give their digits; for example, Load("vip_level", 4L) asks for "vip_level_4".
        /// </summary>
        private static AsyncSprite Load(string kind, params object[] parts)
        {
            var name = kind;
            foreach (var part in parts)
            {
                // A null part adds only the underscore, because string concatenation treats null
                // as empty.
                name += "_" + part;
            }
            // Enum names come out in their declared case, so the whole name is lower-cased once
            // here; ToLowerInvariant gives the same result whatever the device culture is.
            return LoadExternalSprite(name.ToLowerInvariant());
        }

        /// <summary>
        /// Items of one kind share a picture; with onlyRare false, an item with a rarity gets its
        /// rarity's own picture. preferSmallIcon asks for the small variant.
        /// </summary>
        public static AsyncSprite LoadIcon(this ItemId itemId, bool preferSmallIcon = true, bool onlyRare = true)
        {
            // The parts are added in a fixed order: cropped id, then rarity, then "_small". The
            // defaults give "item_{CroppedId}_small", and onlyRare false gives
            // "item_{CroppedId}_{Rarity}_small".
            var name = "item_" + itemId.CroppedId;
            if (!onlyRare)
            {
                name += "_" + itemId.Rarity;
            }
            if (preferSmallIcon)
            {
                name += "_small";
            }
            return LoadExternalSprite(name.ToLowerInvariant());
        }

        public static AsyncSprite LoadIcon(this InventoryItem item)
        {
            // The raw id is wrapped in a new ItemId, so the defaults apply: small picture, no
            // rarity part.
            return item == null ? null : LoadIcon(new ItemId(item.Itemid));
        }

        public static AsyncSprite LoadCategoryIcon(ItemId itemId)
        {
            // Only the item's Kind is used, so every item of one kind gets the same category
            // picture.
            return Load("item_category", itemId.Kind);
        }

        public static AsyncSprite LoadIcon(BuildingType buildingType)
        {
            // This is the level 1 picture, the one BuildingTypeEx.GetBuildingSprite hands out.
            return LoadIcon(buildingType, 1L);
        }

        public static AsyncSprite LoadIcon(BuildingType buildingType, long level)
        {
            // For example, level 3 asks for "building_{type}_3".
            return Load("building", buildingType, level);
        }

        public static AsyncSprite LoadIcon(BuildingType buildingType, ImageType imageType)
        {
            // The ImageType member name takes the place of the level number.
            return Load("building", buildingType, imageType);
        }

        /// <summary>
        /// The picture of the building on a city cell; an empty cell gives null.
        /// </summary>
        public static AsyncSprite LoadIcon(CityCellId cellId)
        {
            // A null id is treated like an empty cell and never reaches Game.State.City.GetCell.
            // The building's current level picks the picture, so an upgrade changes the name that
            // is asked for.
            var cell = cellId == null ? null : Game.State.City.GetCell(cellId);
            if (cell == null || cell.Building == null)
            {
                return null;
            }
            return LoadIcon(cell.Building.BuildingType, cell.Building.Level);
        }

        /// <summary>
        /// The building picture number for a level: levels 1 to 21 spread over five pictures.
        /// </summary>
        public static int MagicCitadelLevelToIconNumFormula(int level)
        {
            // The ratio is rounded up and then floored at 1. Levels 1–4 give 1, 5–8 give 2, 9–12
            // give 3, 13–16 give 4 and 17–21 give 5. Zero or negative levels give 1, and level 22
            // gives 6.
            return Math.Max(1, Mathf.CeilToInt(level / 21f * 5f));
        }

        public static AsyncSprite LoadResourceIcon(BuildingType buildingType)
        {
            // Building types and generator types share the "resource" prefix, so a member name
            // found in both enums asks for the same sprite.
            return Load("resource", buildingType);
        }

        public static AsyncSprite LoadResourceIcon(KingdomCellGeneratorType generatorType)
        {
            return Load("resource", generatorType);
        }

        public static AsyncSprite LoadResourceGeneratorPreview(KingdomCellGeneratorType generatorType, int level)
        {
            // For example, level 2 asks for "generator_{type}_2".
            return Load("generator", generatorType, level);
        }

        public static AsyncSprite LoadIcon(CombatUnitType unitType, bool preferSmallIcon = true)
        {
            if (unitType == null)
            {
                return null;
            }
            // The unit type's Name is used rather than the type object itself.
            return preferSmallIcon ? Load("unit", unitType.Name, "small") : Load("unit", unitType.Name);
        }

        public static AsyncSprite LoadBigIcon(CombatUnitType unitType)
        {
            return unitType == null ? null : Load("unit", unitType.Name, "big");
        }

        public static AsyncSprite LoadFrame(CombatUnitType unitType)
        {
            // The frame depends only on the tier that GetTier returns, so units of one tier share
            // a frame.
            return unitType == null ? null : Load("unit_frame", unitType.GetTier());
        }

        /// <summary>
        /// The picture of an equipment slot; active asks for the highlighted one.
        /// </summary>
        public static AsyncSprite LoadIcon(EquipmentKind kind, bool active)
        {
            return active ? Load("equipment", kind, "active") : Load("equipment", kind);
        }

        public static AsyncSprite LoadIcon(LeagueType league)
        {
            return Load("league", league);
        }

        public static AsyncSprite LoadIcon(QuestDescriptor quest)
        {
            return quest == null ? null : Load("quest", quest.Id);
        }

        public static AsyncSprite LoadIcon(ReportIconType iconType)
        {
            return Load("report", iconType);
        }

        public static AsyncSprite LoadIcon(HeroTalentDescriptor talent)
        {
            // A talent with a null Icon also gives null, through the null check in
            // LoadExternalSprite.
            return talent == null ? null : LoadExternalSprite(talent.Icon);
        }

        public static AsyncSprite LoadIcon(ResearchDescriptor research)
        {
            return research == null ? null : LoadExternalSprite(research.Icon);
        }

        public static AsyncSprite LoadPreviewIcon(ResearchDescriptor research)
        {
            // When Icon is null, the name becomes just "_preview", which is still passed to the
            // provider.
            return research == null ? null : LoadExternalSprite(research.Icon + "_preview");
        }

        public static AsyncSprite LoadIcon(ResearchVisualGroup group)
        {
            return Load("research_group", group);
        }

        public static AsyncSprite LoadIcon(this BankOffer offer)
        {
            return offer == null ? null : Load("bank_offer", offer.OfferId);
        }

        public static AsyncSprite LoadCrystalsPackIcon(this BankOffer offer)
        {
            // The price tier, not the offer id, picks the picture, so offers of one tier share it.
            return offer == null ? null : Load("crystals_pack", offer.PriceTier);
        }

        public static AsyncPrefab LoadCrystalsPackPrefabs(this BankOffer offer)
        {
            // The prefab uses the same name as the pack icon. It is built inline because Load only
            // returns sprites.
            return offer == null ? null : Game.ResourceProvider.GetPrefab(("crystals_pack_" + offer.PriceTier).ToLowerInvariant());
        }

        public static AsyncSprite LoadAvatar(UserAvatarInfo avatar, bool smallAvatar = false)
        {
            if (avatar == null)
            {
                return null;
            }
            return smallAvatar ? Load("avatar", avatar.Avatar, "small") : Load("avatar", avatar.Avatar);
        }

        public static AsyncSprite LoadAvatar(this UserInfoCropped user, bool smallAvatar = false)
        {
            return user == null ? null : LoadAvatar(user.UserAvatarInfo, smallAvatar);
        }

        public static AsyncSprite LoadHeroAvatar(HeroKind heroKind)
        {
            return Load("hero_avatar", heroKind);
        }

        public static AsyncSprite LoadHeroAvatar(IHeroInfo hero)
        {
            // The skin value cast to HeroKind picks the picture, not the hero's kind. A hero
            // without skin info gives null.
            return hero == null || hero.SkinInfo == null ? null : LoadHeroAvatar((HeroKind)hero.SkinInfo.Skin);
        }

        public static AsyncSprite LoadHeroSkin(HeroKind heroKind)
        {
            return Load("hero_skin", heroKind);
        }

        public static AsyncSprite LoadHeroSkin(IHeroInfo hero)
        {
            return hero == null || hero.SkinInfo == null ? null : LoadHeroSkin((HeroKind)hero.SkinInfo.Skin);
        }

        public static AsyncSprite LoadHeroClassIcon(HeroKind heroKind)
        {
            return Load("hero_class", heroKind);
        }

        public static AsyncSprite LoadAllianceRankIcon(AllianceMemberRank rank)
        {
            return Load("alliance_rank", rank);
        }

        public static AsyncSprite LoadAllianceRankSmallIcon(AllianceMemberRank rank)
        {
            return Load("alliance_rank", rank, "small");
        }

        public static AsyncSprite LoadIcon(this AllianceMemberRole role)
        {
            return Load("alliance_role", role);
        }

        public static AsyncSprite LoadVipLevelIcon(long vipLevel)
        {
            return Load("vip_level", vipLevel);
        }

        public static AsyncSprite LoadEventIcon(BoostKind boostKind)
        {
            return Load("event_boost", boostKind);
        }

        public static AsyncSprite LoadEventIcon(LadderGoalKind goalKind)
        {
            return Load("event_ladder", goalKind);
        }

        public static AsyncSprite LoadEventIcon(LadderGoalKind goalKind, LadderParticipantKind participantKind)
        {
            return Load("event_ladder", goalKind, participantKind);
        }

        public static AsyncSprite LoadEventBigPreview(LadderGoalKind goalKind)
        {
            return Load("event_ladder", goalKind, "big");
        }

        public static AsyncSprite LoadEventMonsterIcon(string monsterKind)
        {
            return Load("event_monster", monsterKind);
        }

        public static AsyncSprite LoadMonsterIcon(string monsterKind)
        {
            return Load("monster", monsterKind);
        }

        public static AsyncSprite LoadMonsterIconBig(string monsterKind)
        {
            return Load("monster", monsterKind, "big");
        }

        public static AsyncSprite LoadMonsterBackgroundBig(BiomeZoneEnum zone)
        {
            return Load("monster_background", zone, "big");
        }

        public static AsyncSprite LoadNpcPreview(KingdomCellObjectType objectType, int level = 0)
        {
            // Without a level, the name ends in "_0".
            return Load("npc", objectType, level);
        }

        public static AsyncSprite LoadPreview(KingdomCellObjectRpc cellObject)
        {
            // The object's own level is used in place of the default 0.
            return cellObject == null ? null : LoadNpcPreview((KingdomCellObjectType)cellObject.ObjectType, cellObject.ObjectLevel);
        }

        public static AsyncSprite LoadPreview(WatchTowerObject watchTowerObject)
        {
            return watchTowerObject == null ? null : LoadNpcPreview((KingdomCellObjectType)watchTowerObject.ObjectType, watchTowerObject.ObjectLevel);
        }

        public static AsyncSprite LoadKingdomIcon(string iconName)
        {
            // The name is passed through unchanged, with no prefix and no lower-casing.
            return LoadExternalSprite(iconName);
        }

        public static AsyncSprite LoadAHPreview(AllianceHallInfoCropped info)
        {
            return info == null ? null : Load("alliance_hall", info.AllianceHallBonusKind, "preview");
        }

        public static AsyncSprite LoadBackground(AllianceHallInfoCropped info)
        {
            return info == null ? null : Load("alliance_hall", info.AllianceHallBonusKind, "background");
        }

        public static AsyncSprite LoadPictogram(AllianceHallInfoCropped info)
        {
            return info == null ? null : Load("alliance_hall", info.AllianceHallBonusKind, "pictogram");
        }

        public static AsyncSprite LoadMiniMapIcon(AllianceHallInfoCropped info)
        {
            return info == null ? null : Load("alliance_hall", info.AllianceHallBonusKind, "minimap");
        }

        public static string GetTabIconName(AllianceHallInfoCropped info)
        {
            // Unlike the loaders next to it, this reads info without a null check, so info must
            // not be null.
            return ("alliance_hall_" + info.AllianceHallBonusKind + "_tab").ToLowerInvariant();
        }

        public static AsyncSprite LoadMinimapIcon(ELocationType locationType)
        {
            return Load("minimap", locationType);
        }

        public static AsyncSprite LoadMinimapIconPreview(ELocationType locationType)
        {
            return Load("minimap", locationType, "preview");
        }

        public static AsyncSprite LoadLanguageIcon(LanguageKind language)
        {
            return Load("language", language);
        }

        public static AsyncSprite LoadLanguageIcon(string language)
        {
            // Text input is lower-cased like enum parts, so "EN" and "en" ask for the same
            // picture.
            return Load("language", language);
        }

        /// <summary>
        /// The flag as a plain sprite, for a dropdown option; null while it is not loaded.
        /// </summary>
        public static Sprite LoadLanguageSprite(LanguageKind language)
        {
            var flag = Load("language", language, "flag");
            return flag == null ? null : flag.Sprite;
        }

        public static string GetRoundIconName(LanguageKind language)
        {
            return ("language_" + language + "_round").ToLowerInvariant();
        }

        public static AsyncSprite LoadCampaignChapterImage(ChapterState chapter, int chapterNumber)
        {
            return Load("campaign_chapter", chapterNumber);
        }

        public static AsyncSprite LoadCvCCategoryIcon(CvcPointsKind pointsKind)
        {
            return Load("cvc_category", pointsKind);
        }

        /// <summary>
        /// How many resources of the loaded catalogue match; none before it has loaded.
        /// </summary>
        public static int GetImageCountWithPredicate(Func<UriResource, bool> predicate)
        {
            var resources = Game.ResourceProvider.PathProvider.ResourcesProvider;
            // The predicate runs over every catalogue entry. A provider without a catalogue gives
            // 0.
            return resources == null ? 0 : resources.Resources.Count(predicate);
        }
    }
}
