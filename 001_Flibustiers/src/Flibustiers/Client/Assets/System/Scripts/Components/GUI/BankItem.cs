/*
 * Binds one bank gold offer to its view: gold amount, free bonus, store price, icon and
 * description. It starts an in-app purchase through IAPService. IsPurchasing is raised by hand
 * around the call. The result callbacks clear it, and a failure opens a popup unless the user
 * cancelled.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.IAP;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BankItem : APropertyBindableBehaviour
    {
        private BankOffer _item;
        private ProductMetadata _productMetadata;

        [Bindable]
        public string GoldAmount
        {
            // N0 groups thousands with no decimals, for example 12500 becomes "12,500" under an
            // English culture.
            get { return string.Format("{0:N0}", _item.GoldPackGold); }
        }

        [Bindable]
        public string FreeGoldAmount
        {
            get
            {
                // A zero or negative bonus shows nothing; 50 shows as "50" followed by the
                // localized Free word.
                return _item.FreeGold <= 0
                    ? string.Empty
                    : string.Format("{0} {1}", _item.FreeGold, I2.Loc.ScriptLocalization.Free);
            }
        }

        [Bindable]
        public string Price
        {
            get
            {
                // Without store metadata the price is empty; IsPriceAvailable tells the view which
                // case applies.
                return IsPriceAvailable
                    ? _productMetadata.localizedPriceString
                    : string.Empty;
            }
        }

        [Bindable]
        public bool IsPriceAvailable
        {
            get { return _productMetadata != null; }
        }

        [Bindable]
        public AsyncSprite GoldPackImagePath
        {
            get { return IconPreloader.LoadCrystalsPackIcon(_item);}
        }

        [Bindable]
        public string Description
        {
            // The key is built from the bundle type, for example "Product3_Desc" for BundleType2
            // equal to 3.
            get { return I2.Loc.ScriptLocalization.Get(string.Format("Product{0}_Desc", _item.BundleType2)); }
        }

        /// <summary>
        /// An auto-property sends no change notice by itself, so each change is followed by
        /// RaisePropertyChanged.
        /// </summary>
        [Bindable]
        private bool IsPurchasing { get; set; }

        public void Init(BankOffer item)
        {
            _item = item;
            if (_item == null)
            {
                // A null offer is only logged; the lines below still run with it.
                Debug.LogError("Bank item get null offer");
            }
            _productMetadata = IAPService.Instance.GetProductMetadata(_item);
            MakeBindReadyAndRebindAll();
        }

        public void Purchase()
        {
            Debug.Log("On purchase button click: offerId - " + _item.OfferId);
            IsPurchasing = true;
            RaisePropertyChanged("IsPurchasing");
            IAPService.Instance.PurchaseProduct(_item, OnPurchaseSuccess, OnPurchaseFailed);
        }

        /// <summary>
        /// The key's text takes the free gold amount as {0}.
        /// </summary>
        [Bindable, BindableDesc("Value of Key must be in form: \"{0} Free!\"")]
        public string GetFreeGoldAmount(string localizationKey)
        {
            return string.Format(I2.Loc.ScriptLocalization.Get(localizationKey), _item.FreeGold);
        }

        private void OnPurchaseSuccess(PurchaseEventArgs e)
        {
            Debug.Log("OfferId: " + _item.OfferId + " purchase success");
            IsPurchasing = false;
            RaisePropertyChanged("IsPurchasing");
            Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, _item);
        }

        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            IsPurchasing = false;
            RaisePropertyChanged("IsPurchasing");
            Debug.Log(string.Format("Purchasing offer with id {0} failed. Reason: {1}", _item.OfferId, reason));
            // A cancel by the user only clears the purchasing flag; other reasons open a popup
            // keyed by the enum name, such as "FailReason_" + reason.
            if (reason == PurchaseFailureReason.UserCancelled) return;
            UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data()
            {

                Content = I2.Loc.ScriptLocalization.Get("FailReason_" + reason)
            });
        }
    }
}
