/*
 * Fixed tutorial values held as static members: a craft item id, a player location at 200,200, a
 * deposit at 200,198, a cell generator type and a resource of 400 coins with zero delta.
 */
using BelneVo.Flibustiers.Common.Api;

public class TutorialSettingsHelper
{
    public static string TutorialCraftItemId
    {
        get { return "Equipment1055"; }
    }

    public static KingdomLocation TutorialPlayerLocation = new KingdomLocation() { X = 200, Y = 200 };
    public static KingdomCellGeneratorType TutorialGeneratorType = KingdomCellGeneratorType.Critter;
    
    public static ResourceInfo TutorialResourceInfo = new ResourceInfo() {
        Amount = 400,
        Delta = 0,
        ResourceType = ResourceType.Coin
    };
    
    public static KingdomLocation TutorialDepositeLocation = new KingdomLocation() { X = 200, Y = 198 };
}
