namespace Flibustiers.Client.System.Scripts
{
    /// <summary>
    /// Which picture of a thing to load: INVENTORY is the one shown in lists and the inventory.
    /// </summary>
    public enum ImageType
    {
        INVENTORY
    }
}
