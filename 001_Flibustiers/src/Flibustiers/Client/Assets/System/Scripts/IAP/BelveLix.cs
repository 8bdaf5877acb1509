/*
 * Holds two public constants: a store name string and an integer app id.
 */
namespace Flibustiers.Client.Assets.System.Scripts.IAP
{
    public class BelveLix
    {
        public const string StoreName = "i3";

        // ReSharper disable once InconsistentNaming
        public const int app_id = 16;

    }
}
