/*
 * Asks the server for a shop link for a bank offer and opens that link in the browser. Instance
 * lazily creates a persistent GameObject that carries the component. InitiatePurchase fills
 * MRPurchasingParams, calls the RPC and acts on the answer.
 */
using UnityEngine;
using System;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Scripts.IAP
{
    public class MailIAPService : MonoBehaviour
    {

        static MailIAPService _instance;
        public static MailIAPService Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

				_instance = new GameObject("MailIAPService", typeof(MailIAPService)).GetComponent<MailIAPService>();
				// DontDestroyOnLoad keeps the object, and so the cached instance, alive across
				// scene loads.
				DontDestroyOnLoad (_instance.gameObject);

				return _instance;
            }
        }
			

        public void InitiatePurchase(string productId, BankOffer offer, Action onAction)
        {
            var pars = new MRPurchasingParams
            {
		        IpAddress = string.Empty,
                UniqueOfferId = offer.UniqueOfferId,
                LocalizedDescription = GetProductDescription(productId, offer),
            };

            Rpc.GetMRGShopRedirectLink(pars).Then(answer =>
            {
                if( answer.Result.Result )
                {
                    Application.OpenURL(answer.RedirectLink);
                }
                else
                {
                    UI.Manager.ShowError(answer.Result.ErrorMessageId);
                }

                // onAction runs only after the answer arrives, whether the link was opened or an
                // error was shown.
                if( onAction != null)
                {
                    onAction();
                }
            });
        }



        string GetProductDescription(string productId, BankOffer offer)
        {
            return offer.GetLocalizedTitle();
        }
    }
}
