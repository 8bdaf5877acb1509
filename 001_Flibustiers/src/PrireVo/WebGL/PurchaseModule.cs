/*
 * Registers the game's purchasing pieces with Unity IAP and picks one store implementation from
 * the social network id in the iframe parameters, falling back to StoreEditor for any other id.
 * InitializeModule hands out a single shared instance.
 */
using UnityEngine.Purchasing.Extension;

namespace PrireVo.WebGL
{
    public class PurchaseModule : IPurchasingModule
    {
        private static PurchaseModule _module;

        public static IPurchasingModule InitializeModule()
        {
            // Created on first call and reused, so repeated calls return the same module.
            _module = _module ?? new PurchaseModule();
            return _module;
        }

        private PurchaseModule()
        {
            
        }

        public void Configure(IPurchasingBinder binder)
        {
            var storeExtension = new StoreExtension();
            var configuration = new StoreConfiguration();
            // Each object is registered under both its interface and its own type, so a lookup by
            // either type finds the same instance.
            binder.RegisterExtension<UnityEngine.Purchasing.IStoreExtension>(storeExtension);
            binder.RegisterExtension(storeExtension);
            binder.RegisterConfiguration<IStoreConfiguration>(configuration);
            binder.RegisterConfiguration(configuration);
            switch (IFrameParameters.SocialId)
            {
                case SocialId.Fb:
                    binder.RegisterStore("PrireVo", new StoreFb());
                    break;
                case SocialId.Vk:
                    binder.RegisterStore("PrireVo", new StoreVk());
                    break;
                case SocialId.Ok:
                    binder.RegisterStore("PrireVo", new StoreOk());
                    break;
                case SocialId.MailRu:
                    binder.RegisterStore("PrireVo", new StoreMailRu());
                    break;
                case SocialId.MRGC:
                    binder.RegisterStore("PrireVo", new StoreMRGC());
                    break;
                default:
                    binder.RegisterStore("PrireVo", new StoreEditor());
                    break;
            }
        }
    }
}
