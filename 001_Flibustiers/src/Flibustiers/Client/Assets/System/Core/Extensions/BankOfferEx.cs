using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine.Purchasing;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class BankOfferEx
    {
        /// <summary>
        /// The store's metadata (localized price, title) of the product sold at the offer's price tier.
        /// </summary>
        public static ProductMetadata GetProductMetadata(this BankOffer offer, IStoreController controller)
        {
            string productId = GDConsts.ProductsByPrice[offer.PriceTier];
            return controller.products.WithID(productId).metadata;
        }

        /// <summary>
        /// The offer's title, by its bundle type, as Product{type}_Name (the description is Product{type}_Desc).
        /// </summary>
        public static string GetLocalizedTitle(this BankOffer offer)
        {
            return I2.Loc.ScriptLocalization.Get(string.Format("Product{0}_Name", offer.BundleType2));
        }

        /// <summary>The title of a triggered offer, by its trigger type, as TriggerAction_{type}_Title.</summary>
        public static string GetTriggerActionTitle(this BankOffer offer)
        {
            return I2.Loc.ScriptLocalization.Get(string.Format("TriggerAction_{0}_Title", offer.TriggeredOfferType));
        }

        /// <summary>The description of a triggered offer, by its trigger type, as TriggerAction_{type}_Desc.</summary>
        public static string GetTriggerActionDescription(this BankOffer offer)
        {
            return I2.Loc.ScriptLocalization.Get(string.Format("TriggerAction_{0}_Desc", offer.TriggeredOfferType));
        }
    }
}
