/*
 * Popup for buying, or adding, a chosen quantity of one alliance shop item. Show passes its Data
 * to FillInfo, which reads the user's points and the item price for the shop kind. InitSlider then
 * caps the slider by what the user can afford, and InitCard sets up the item widget and the title.
 * Moving the slider refreshes the cost text, whose colour depends on affordability and whose
 * wording depends on the shop kind. BuyAllianceShopItem buys the chosen count, if it is above
 * zero, and then closes.
 */
using Flibustiers.Client.Assets.System.Core;
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
	using Flibustiers.Client.System.Core.Extensions;
	using BelneVo.Flibustiers.Common.Api;
	using global::System;
	using global::System.Linq;
	using UnityEngine;

	public class AllianceShopItemContent : PopupContent
	{
		[SerializeField] private GenericItemWidget _itemCardWidget;
		[SerializeField] private SmartSlider _slider;

		private AllianceShopItemContent.Data _data;
		private ulong _itemPrice;
		private ulong _userPoints;

		[Binding.Bindable]
		private string ItemsSummCost
		{
			get
			{
				var summ = this.ShowBuyButton
					? $"<color=#DFB961FF>{this.SumPrice.ToCommaString()}</color>"
					: $"<color=#F1E2B4FF>{this.SumPrice.ToCommaString()}</color>";

				var text = I2.Loc.ScriptLocalization.AllianceStoreBuyText;
				switch (this._data.kind)
				{
					case AllianceShopKind.Shop:
						text = I2.Loc.ScriptLocalization.AllianceStoreBuyText;
						break;
					case AllianceShopKind.Store:
						text = I2.Loc.ScriptLocalization.AllianceStoreAddText;
						break;
				}

				return string.Format(text, summ);
			}
		}

		[Binding.Bindable]
		private bool ShowBuyButton => this.SumPrice <= this._userPoints && this._userPoints != 0;

		[Binding.Bindable(ReturnType = typeof(AllianceShopKind))]
		private Enum ShopKind => this._data.kind;

		[Binding.Bindable]
		private string Quantity => this._data.item.Quantity.ToString();

		private ulong SumPrice => this._slider.Value * this._itemPrice;

		protected override void Show(object data)
		{
			var itemData = data as Data;
			if (itemData == null)
				return;

			// The card widget is made unready before InitCard re-initialises it and rebinds it.
			this._itemCardWidget.MakeBindUnready();
			this.FillInfo(itemData);
			this.MakeBindReadyAndRebindAll();
			base.Show(data);
		}

		private void OnShopItemsChanged()
		{
			// Calling FillInfo again also runs InitSlider again, which re-registers the single
			// OnValueChanged handler.
			this.FillInfo(this._data);
		}

		void FillInfo(Data data)
		{
			this._data = data;
			this._userPoints = this._data.kind.GetUserPoints();
			this._itemPrice = this._data.item.GetItemPrice(this._data.kind);

			this.InitSlider();
			this.InitCard();
		}

		void InitSlider()
		{
			// The maximum is whole points divided by price: for example, 1050 points at 100 each
			// gives 10. A zero price leaves the maximum at 1. Limited Shop items are further
			// capped by their remaining quantity.
			var maxAvailablePoints = 1ul;
			if (this._itemPrice != 0)
				maxAvailablePoints = Convert.ToUInt64(Math.Floor((float) (this._userPoints / this._itemPrice) * 1));

			if (this._data.kind == AllianceShopKind.Shop && this._data.item.IsLimited)
				maxAvailablePoints = Math.Min(maxAvailablePoints, this._data.item.Quantity);

			this._slider.Init(maxAvailablePoints, 0, 0, 1);
			this._slider.OnValueChanged -= this.OnSliderValueChanged;
			this._slider.OnValueChanged += this.OnSliderValueChanged;
		}

		void OnSliderValueChanged(ulong count, long delta, SmartSlider owner)
		{
			this.RaisePropertyChanged(nameof(this.ItemsSummCost));
		}

		void InitCard()
		{
			var itemId = new ItemId(this._data.item.ItemId);
			this._title = itemId.GetLocalizedName();

			var descriptor = Game.Data.GetShopItemById(this._data.item.ItemId);

			this._itemCardWidget.Init(descriptor, false, null);
			this._itemCardWidget.AutoApply = false;
			this._itemCardWidget.BuyVisible = false;
			this._itemCardWidget.MakeBindReadyAndRebindAll();
		}

		public void BuyAllianceShopItem()
		{
			// A slider value of zero buys nothing, but the popup still closes.
			if (this._slider.Value > 0)
			{
				this._data.kind.BuyItems(this._data.item.ItemId, this._slider.Value);
			}

			this.CloseSelf();
		}

		public class Data
		{
			public AllianceShopItem item;
			public AllianceShopKind kind;
		}
	}
}
