/*
 * Equipment row widget for the workshop that collects the boosts of its item's level, plus its
 * set's boosts at the same level, into two bindable collections. SetupBoost formats each boost
 * entry for display.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Binding;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class WorkshopEquipmentItemWidget : Equipment_ItemWidget
	{

        /// <summary>
        /// Both lists are cleared on every Init because a widget instance can be reused for another
        /// item.
        /// </summary>
        List<SimpleBoostValue> _bonuses = new List<SimpleBoostValue>();
        List<SimpleBoostValue> _setBonuses = new List<SimpleBoostValue>();


		/// <summary>
		/// An empty list binds as Collection.Default instead of an empty collection.
		/// </summary>
		[Bindable]
		Collection BoostsCollection => _bonuses.Count == 0 ? Collection.Default : new Collection(_bonuses, null);

		[Bindable]
		Collection SetBoostsCollection => _setBonuses.Count == 0 ? Collection.Default : new Collection(_setBonuses, null);

        [Bindable]
        bool IsSetItem => Set != null;

        public override void Init( EquipmentItem item )
		{
			base.Init( item );

            FillBoosts();
        }

        void FillBoosts()
		{
            _bonuses.Clear();
            _setBonuses.Clear();

            var equipment = Game.Data.GetEquipmentItemDescriptor(_itemId.CroppedId);
            // The item number is 1-based, so number 3 reads Levels[2], both here and for the set.
            var equipmentIndex = Convert.ToInt16(_itemId.Number) - 1;

			foreach (var bonus in equipment.Levels[equipmentIndex].ProvidedBoosts) {
                _bonuses.Add(bonus);
            }

			// Non-set items rebind and return here.
			if (Set == null) { RebindAll(); return; }

            foreach (var setBonus in Set.Levels[equipmentIndex].ProvidedBoosts)
            {
                _setBonuses.Add(setBonus);
            }

            RebindAll();
        }

        public virtual void SetupBoost(GameObject obj, object data, bool isNew) {
            var descriptor = obj.GetComponent<Flibustiers.Client.System.Scripts.Components.GUI.Tabs.GenericBindableWidget>();

            var boostValue = data as SimpleBoostValue;
            if (boostValue == null) return;

            descriptor.SetValue("Name", boostValue.GetLocalizedName());
            // Boost kinds whose name ends in "Percent" hold tenths of a percent, so 125 displays
            // as "12.5%". Other kinds show the raw value, for example "40".
            var isPercent = boostValue.Kind.ToString().EndsWith("Percent");
            var value = (float)boostValue.Value;
            descriptor.SetValue("Value", isPercent ? $"{value / 10}%" : $"{value}");
        }

        /// <summary>
        /// Opens the wide equipment info tab for this item's UID.
        /// </summary>
        public override void OpenEquipmentInfo()
		{
            ((Equipment_ItemInfoTab)Game.UI.GetTab(WindowId.EquipmentItemInfoWide)).Open(_item.UID);
        }
    }
}
