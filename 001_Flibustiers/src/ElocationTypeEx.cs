/*
 * Converts between the client's location kinds and the server's cell object and generator kinds
 * used in watchtower requests, and builds a location's display name. Resource locations map to
 * generator kinds and back in matching pairs, while invaders, towns and ruins map to cell object
 * kinds. GetFilterLocationType combines both directions to read a request back as a single
 * location kind.
 */
using BelneVo.Flibustiers.Common.Api;

public static class ElocationTypeEx
{
    public static KingdomCellObjectType ToCellType(this ELocationType locationType)
    {
        switch (locationType)
        {
            case ELocationType.Invader: return KingdomCellObjectType.Monster;
            case ELocationType.Town: return KingdomCellObjectType.UserCity;
            case ELocationType.Ruins: return KingdomCellObjectType.PassiveRuins;
            case ELocationType.Farmlands:
            case ELocationType.GoldFields:
            case ELocationType.IronDeposits:
            case ELocationType.SilverAltar:
            case ELocationType.HewersCamp:
            case ELocationType.LumberjacksShed:
            // InvadersLair counts as a resource generator cell here, but ToGeneratorKind gives it
            // EmptyGenerator; requests mark it through GeneratorIsMonsterHideout instead.
            case ELocationType.InvadersLair:
                return KingdomCellObjectType.ResourceGenerator;
        }
        // Undefined and any other kind not listed above fall through to an empty cell.
        return KingdomCellObjectType.EmptyKingdomCell;
    }

    public static string GetLocalizedName(this ELocationType locationType)
    {
        // The key is the enum name plus "_name", for example "Ruins_name"; formatting with an
        // empty string fills a {0} placeholder in the text with nothing.
        return string.Format(I2.Loc.ScriptLocalization.Get(locationType.ToString() + "_name"), "");
    }

    public static KingdomCellGeneratorType ToGeneratorKind(this ELocationType locationType)
    {
        switch (locationType)
        {
            case ELocationType.Farmlands: return KingdomCellGeneratorType.FoodGenerator;
            case ELocationType.GoldFields: return KingdomCellGeneratorType.GoldGenerator;
            // The position of default does not matter in a C# switch; Invader, Town, Ruins and
            // InvadersLair all reach it.
            default: return KingdomCellGeneratorType.EmptyGenerator;
            case ELocationType.IronDeposits: return KingdomCellGeneratorType.IronGenerator;
            case ELocationType.SilverAltar: return KingdomCellGeneratorType.SilverGenerator;
            case ELocationType.HewersCamp: return KingdomCellGeneratorType.StoneGenerator;
            case ELocationType.LumberjacksShed: return KingdomCellGeneratorType.WoodGenerator;
        }
    }

    public static ELocationType ToLocationType(this KingdomCellGeneratorType cellGeneratorType)
    {
        switch (cellGeneratorType)
        {
            case KingdomCellGeneratorType.FoodGenerator: return ELocationType.Farmlands;
            case KingdomCellGeneratorType.GoldGenerator: return ELocationType.GoldFields;
            case KingdomCellGeneratorType.IronGenerator: return ELocationType.IronDeposits;
            case KingdomCellGeneratorType.SilverGenerator: return ELocationType.SilverAltar;
            case KingdomCellGeneratorType.StoneGenerator: return ELocationType.HewersCamp;
            case KingdomCellGeneratorType.WoodGenerator: return ELocationType.LumberjacksShed;
            default: return ELocationType.Undefined;
        }
    }
    public static ELocationType ToLocationType(this KingdomCellObjectType cellObjectType)
    {
        switch (cellObjectType)
        {
            case KingdomCellObjectType.Monster: return ELocationType.Invader;
            case KingdomCellObjectType.PassiveRuins: return ELocationType.Ruins;
            case KingdomCellObjectType.UserCity: return ELocationType.Town;
            default: return ELocationType.Undefined;
        }
    }

    public static ELocationType GetFilterLocationType(this WatchTowerRequest request)
    {
        // Checks the generator kind first, then the object type, then the hideout flag. Trace with
        // DefaultRequest: EmptyGenerator gives Undefined, Monster then gives Invader, so the flag
        // is not consulted.
        var result = ((KingdomCellGeneratorType)request.GeneratorKind).ToLocationType();
        if(result == ELocationType.Undefined)
            result = ((KingdomCellObjectType)request.ObjectType).ToLocationType();
        if (result == ELocationType.Undefined && request.GeneratorIsMonsterHideout)
            result = ELocationType.InvadersLair;
        return result;
    }
}
