/*
 * Shows the detail popup for a bank offer. Show reads the popup data as a BankOffer, fills the
 * bundle panel with its items, runs the base popup display, then binds the estimated gold price
 * with comma formatting.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.System.Core.Extensions;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class BankOfferDetailContent : PopupContent
    {        
        [SerializeField]
        BankBundleContentPanel _bundePanel;

        [Bindable]
        string EstimatedPriceInGold
        {
            get { return _item.EstimatedPriceInGold.ToCommaString(); }
        }

        BankOffer _item;

        protected override void Show(object data)
        {
            _item = data as BankOffer;
            if (_item != null) {                
                _bundePanel.Initialize(_item.Items);
            }

            base.Show(data);

            MakeBindReadyAndRebindAll();
        }
    }
}
