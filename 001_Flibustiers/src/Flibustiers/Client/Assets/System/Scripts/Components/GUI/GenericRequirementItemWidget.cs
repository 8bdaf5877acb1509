/*
 * Extends the generic item widget to show a required item amount and whether the player's
 * inventory holds enough of it. InitRequirement runs the full item init and then rebinds
 * everything, while SetupRequirement swaps the item and raises change events only for Enough and
 * HaveCount.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI

{
	using Binding;

	using Flibustiers.Client.Assets.System.Core;
	using Flibustiers.Client.System.Core.Extensions;

	using BelneVo.Flibustiers.Common.Api;

	public class GenericRequirementItemWidget : GenericItemWidget
	{
		private InventoryItem _item;

		[Bindable]
		public bool Enough
		{
			get
			{
				// Compares the required count with the inventory's count for the same item id:
				// needing 5 while holding 5 gives true.
				return _item.Count <= Game.State.Inventory.GetEx(_item.Itemid).Count;
			}
		}
		
		public void InitRequirement(InventoryItem item)
		{
			_item = item;
			Init(item, false, false);
			if (_item.IsResource())
			{
				// For resources the widget's count becomes the required amount.
				_count = _item.Count;
			}
			MakeBindReadyAndRebindAll();
		}

		public void SetupRequirement(InventoryItem item)
		{
			_item = item;
			_count = _item.Count;
			RaisePropertyChanged(nameof(Enough));
			RaisePropertyChanged(nameof(HaveCount));
		}
	}
}
