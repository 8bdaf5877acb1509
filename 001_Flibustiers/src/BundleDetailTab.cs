/*
 * Shows the current special bank offers and buys one through in-app purchase. Activation
 * subscribes to offer changes, asks the server to update offers, rebinds and tries the
 * special-offer mini tutorial. _items is replaced with the manager's special offers after a
 * successful server ack or an offers-changed event. A purchase asks the server to capture the
 * product first, then starts the store purchase. Its callbacks clear IsPurchasing and find the
 * offer through _purchasingItem. Each UpdateOffers locks the refresh button for 10 seconds,
 * tracked in _nextRefreshEnabledTime.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.IAP;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BundleDetailTab : ATab
{
    [SerializeField]
	private BundleOfferView _offerView;

	private UnityEngine.Purchasing.ProductMetadata _productMetadata;

	/// <summary>
	/// Time in TimeSource ticks after which refresh becomes available again.
	/// </summary>
	private long _nextRefreshEnabledTime;

	private bool _isRefreshEnabled;

	/// <summary>
	/// Index in _items of the offer being bought. It is set on click and read by both purchase
	/// callbacks.
	/// </summary>
	private int _purchasingItem;

	/// <summary>
	/// Scopes the FPS manager's tracking of the scroll content. It is recreated on each enable and
	/// ended on disable.
	/// </summary>
	private LifetimeDefinition _scrollLifetimeDefinition;

	private List<BankOffer> _items = new List<BankOffer>();

	[Binding.Bindable]
	private bool NoBundles
	{
		get
		{
			List<BankOffer> specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
			// Reads the manager's list directly rather than _items.
			return specialOffers.Count == 0 || specialOffers.FirstOrDefault<BankOffer>() == null;
		}
	}

	[Binding.Bindable]
	private string RefreshWillEnabledText
	{
		get
		{
			// When refresh is locked, the hint is followed by the unlock time in local time,
			// colored.
			return this.IsRefreshEnabled ? ScriptLocalization.OffersRefresh_Hint : (ScriptLocalization.OffersRefreshDisabled_Hint + string.Format(" <color=#f1e2b4ff>{0}</color>", this._nextRefreshEnabledTime.ToLocalTimeString()));
		}
	}

	[Binding.Bindable]
	private string RefreshWillEnabledButtonText
	{
		get
		{
			return this.IsRefreshEnabled ? ScriptLocalization.Refresh : this._nextRefreshEnabledTime.ToLocalTimeString();
		}
	}

	[Binding.Bindable]
	private bool IsRefreshEnabled
	{
		get
		{
			// The getter brings the flag in line with the clock and raises a change on each flip.
			// UpdateOffers at time t sets the unlock to t+10s with the flag false. Reads before
			// then stay false, and the first read after flips it to true. The flag changes only
			// when this getter is read.
			if (!this._isRefreshEnabled && this._nextRefreshEnabledTime < Game.TimeSource.Now.Ticks)
			{
				this._isRefreshEnabled = true;
				this.RaisePropertyChanged("IsRefreshEnabled");
			}
			if (this._isRefreshEnabled && this._nextRefreshEnabledTime > Game.TimeSource.Now.Ticks)
			{
				this._isRefreshEnabled = false;
				this.RaisePropertyChanged("IsRefreshEnabled");
			}
			return this._isRefreshEnabled;
		}
		set
		{
			this._isRefreshEnabled = value;
		}
	}

	[Binding.Bindable]
	private Binding.Collection Offers
	{
		get
		{
			// An empty or null list binds to Binding.Collection.Default.
			return (this._items == null || this._items.Count == 0) ? Binding.Collection.Default : new Binding.Collection(this._items, null);
		}
	}

	[Binding.Bindable]
	private bool IsPurchasing { get; set; }

	protected override void OnEnable()
	{
		base.OnEnable();
		// Ends any previous scope before defining a new one, so registrations from earlier enables
		// are released.
		if (this._scrollLifetimeDefinition != null)
		{
			this._scrollLifetimeDefinition.Terminate();
			this._scrollLifetimeDefinition = null;
		}
		this._scrollLifetimeDefinition = Lifetimes.Define(Game.Lifetime, null);
		// Looks for the ScrollRect on this object, then in its children. Without one, nothing is
		// registered.
		ScrollRect scrollRect = base.GetComponent<ScrollRect>() ?? base.GetComponentInChildren<ScrollRect>();
		if (scrollRect != null)
		{
			Game.FpsManager.RegisterTransformChange(this._scrollLifetimeDefinition.Lifetime, scrollRect.content);
		}
	}

	private void OnDisable()
	{
		if (this._scrollLifetimeDefinition != null)
		{
			this._scrollLifetimeDefinition.Terminate();
			this._scrollLifetimeDefinition = null;
		}
	}

	public void Open(BankOffer item)
	{
		this._items.Clear();
		this._items.Add(item);
		this.OpenWindow(null);
	}

	protected override void ActivateCore(object data)
	{
		// The subscription lasts for the tab's Lifetime and refreshes the list on each change.
		Game.State.BankOffersManager.ListenBankOffersChanged(this.Lifetime, delegate(BankOffers offers)
		{
			this.UpdateSpecialOffer();
		});
		this.UpdateOffers();
		this.MakeBindReadyAndRebindAll();
		this.StartMiniTutorial();
	}

	private void StartMiniTutorial()
	{
		Game.TutorialManager.MiniTutorialManager.TryStartMiniTutorial(MiniTutorialKind.SpecialOffer);
	}

	/// <summary>
	/// Set-up callback for each offer view. It skips objects without a BundleOfferView and data
	/// that is not a BankOffer. _productMetadata ends up holding the metadata of the last offer set
	/// up.
	/// </summary>
	public void InitSpecialOffer(GameObject obj, object data, bool isNew)
	{
		BundleOfferView component = obj.GetComponent<BundleOfferView>();
		BankOffer bankOffer = data as BankOffer;
		if (component == null || bankOffer == null)
		{
			return;
		}
		component.Init(bankOffer, 0);
		component.OnClick = new System.Action<BankOffer>(this.OnPurchaseButtonClick);
		this._productMetadata = IAPService.Instance.GetProductMetadata(bankOffer);
	}

	public void UpdateOffers()
	{
		// The 10-second lock starts before the server call, whatever its outcome.
		this._nextRefreshEnabledTime = Game.TimeSource.Now.AddSeconds(10.0).Ticks;
		this.IsRefreshEnabled = false;
		Game.Rpc.UpdateOffers(Void.Instance).Then(delegate(BoolAck ack)
		{
			// On a failed ack, an error is shown and the current list is kept.
			if (!ack.Result)
			{
				Game.UI.Manager.ShowError(ack.ErrorMessageId, null);
				return;
			}
			this.UpdateSpecialOffer();
		}, null, null);
	}

	private void UpdateSpecialOffer()
	{
		this._items.Clear();
		this._items = Game.State.BankOffersManager.GetSpecialOffers();
		this.RebindAll();
	}

	public void OnPurchaseButtonClick(BankOffer item)
	{
		// Gives -1 if the offer is not in _items.
		this._purchasingItem = this._items.IndexOf(item);
		// The store product is chosen by the offer's price tier, not by the offer itself.
		string id = GDConsts.ProductsByPrice[item.PriceTier];
		CaptureProductRequest request = new CaptureProductRequest
		{
			ProductId = id,
			UniqueOfferId = item.UniqueOfferId
		};
		// The server capture must succeed before the store purchase starts. On failure, a popup
		// shows the localized "FailReason_<ErrorMessageId>" text and offers are updated again.
		Game.Rpc.CaptureProduct(request).Then(delegate(BoolAck result)
		{
			if (result.Result)
			{
				this.IsPurchasing = true;
				this.RaisePropertyChanged("IsPurchasing");
				IAPService.Instance.PurchaseProduct(item, new System.Action<PurchaseEventArgs>(this.OnPurchaseSuccess), new System.Action<Product, PurchaseFailureReason>(this.OnPurchaseFailed));
				return;
			}
			Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
			{
				Content = ScriptLocalization.Get(string.Format("FailReason_{0}", result.ErrorMessageId))
			});
			this.UpdateOffers();
		}, null, null);
	}

	private void OnPurchaseSuccess(PurchaseEventArgs e)
	{
		this.IsPurchasing = false;
		this.RaisePropertyChanged("IsPurchasing");
		UnityEngine.Debug.Log(this._items[this._purchasingItem].OfferId + " purchase success");
		BankOffer bankOffer = this._items[this._purchasingItem];
		// Builds the analytics tag from the offer's fields. Multiplier 2, PriceTier 3 gives
		// "special_2_<BundleType2>_3".
		string logType = string.Format("{0}_{1}_{2}_{3}", new object[]
		{
			"special",
			bankOffer.Multiplier,
			bankOffer.BundleType2,
			bankOffer.PriceTier
		});
		Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, bankOffer, logType);
	}

	private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		this.IsPurchasing = false;
		this.RaisePropertyChanged("IsPurchasing");
		UnityEngine.Debug.Log(string.Format("Purchasing offer with id {0} failed. Reason: {1}", this._items[this._purchasingItem].OfferId, reason));
		// A purchase the user cancelled gives no popup. Any other reason shows the localized
		// "FailReason_<reason>" text.
		if (reason != PurchaseFailureReason.UserCancelled)
		{
			Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
			{
				Content = ScriptLocalization.Get(string.Format("FailReason_{0}", reason))
			});
		}
	}

	private void Awake()
	{
		// Starts the 10-second lock when the component wakes, before any UpdateOffers.
		this._nextRefreshEnabledTime = Game.TimeSource.Now.AddSeconds(10.0).Ticks;
	}
}
