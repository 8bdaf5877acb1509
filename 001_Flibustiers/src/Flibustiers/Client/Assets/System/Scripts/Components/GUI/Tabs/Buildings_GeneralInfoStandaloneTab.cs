/*
 * A general-info tab variant that lists the resource building types present in the city, in a
 * fixed order, as a bound collection. Each entry is set up as a TypeBuildingsPanel that also gets
 * the tab's current building type and cell. The list is rebuilt on activation, when Filter is set,
 * and on every city cell change. BuildingData carries that type and cell to each panel.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
	public class Buildings_GeneralInfoStandaloneTab : GeneralInfoTab
	{
		public Buildings_GeneralInfoStandaloneTab() {}

		[SerializeField]
		private ScrollRect _navigationScrollRect;

		[Binding.Bindable]
		private int Filter
		{
			get
			{
				return _filterLevel;
			}
			set
			{
				// Setting the filter rebuilds the list right away.
				_filterLevel = value;
				this.UpdateItems();
			}
		}

		private int _filterLevel;

		[Binding.Bindable]
		private Binding.Collection TypeCollection => new Binding.Collection(_items, null);

		private List<GemDescriptor> _gemDescriptors;

		private List<BuildingType> _items = new List<BuildingType>();

		protected override void ActivateCore(object data)
		{
			// The items exist before base activation runs.
			this.UpdateItems();
			base.ActivateCore(data);
			Game.State.City.ListenCityCellChange(this.Lifetime, this.Update_OnCityCellChanged);
		}

		protected override void OnClose()
		{
			// Returns the navigation scroll to the top, so the tab reopens scrolled to the start.
			this._navigationScrollRect.normalizedPosition = Vector2.up;
			base.OnClose();
		}

		protected override void Update_OnCityCellChanged(CityCellId сellID, CityCell cityCell)
		{
			this.UpdateItems();
			base.Update_OnCityCellChanged(сellID, cityCell);
		}

		void UpdateItems()
		{
			this._items.Clear();
			
			var cityBildings = Game.State.City.GetAllBuildings();
			
			// The fixed order in which types appear.
			var buildType = new List<BuildingType>()
			{
				BuildingType.Villa,
				BuildingType.Farm,
				BuildingType.Sawmill,
				BuildingType.Mine,
				BuildingType.Quarry
			};
            
			buildType.ForEach(delegate(BuildingType type)
			{
				var cityBuildings = cityBildings.FindAll(build => build. Building.BuildingType == type);
				var cityCells = Game.State.City.GetAllCellsforBuilding(type);
				// A type is listed if it has at least one building or at least one cell for it.
				// Otherwise it is left out.
				if (cityBuildings.Count == 0 && cityCells.Count == 0)
				{
					return;
				}
				this._items.Add(type);
			});
    
			this.RebindAll();
		}

		public void SetupBuildings(GameObject obj, object data, bool isNew)
		{
			var typeBuildingsPanel = obj.GetComponent<TypeBuildingsPanel>();
			// Every panel gets the same type and cell, taken from the base tab.
			var buildingData = new BuildingData
			{
				Type = this._buildingType,
				CellId = this._buildingCellId
			};
			// A null data item leaves the panel uninitialized.
			if (data != null)
			{
				typeBuildingsPanel.Init((BuildingType)data, buildingData);
			}
		}
	}
	
	/// <summary>
	/// Pairs a building type with a city cell for the panel set-up.
	/// </summary>
	public class BuildingData
	{
		public BuildingType Type { get; set; }

		public CityCellId CellId { get; set; }
	}
}
