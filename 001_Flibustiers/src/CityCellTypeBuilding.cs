/*
 * Drives one building-cell widget whose bindable properties (icon, level, building count, button
 * state and upgrade flags) are computed on demand from the cell it was given. One of the three
 * Init overloads must run first. Each sets the building type, cell and cell id, marks the widget
 * active when its cell id matches the active one, rebinds, and then sets the preview's arrow
 * material flags. OpenInfo shows the building's tab, while AddNew starts construction at the
 * cell's place and notifies the tutorial.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.City;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using BelneVo;
using System;
using System.Linq;

public class CityCellTypeBuilding : APropertyBindableBehaviour
{
	[SerializeField]
	private Image _prewiew;

	private Material _prewiewMaterial;

	private ButtonType _buttonMode;

	private CityCell _cell;

	private CityCellId _cellId;

	private BuildingType _buildingType;

	/// <summary>
	/// An inactive cell shows the AddNew button; any other state shows Empty.
	/// </summary>
	[Bindable(ReturnType = typeof(ButtonType))]
	private Enum ButtonState => (_cell.State != BuildingCellState.Inactive) ? ButtonType.Empty : ButtonType.AddNew;

	[Bindable]
	private AsyncSprite Icon => IconPreloader.LoadIcon(_cellId) ?? IconPreloader.LoadIcon(_buildingType, 1L);

	[Bindable]
	private string Level => _cell.Building.Level.ToString();

	[Bindable]
	private bool IsActive
	{
		get;
		set;
	}

	[Bindable]
	private string Count => Game.State.City.GetAllCellsforBuilding(_buildingType).Count.ToString();

	[Bindable]
	private bool CanUpgrade
	{
		get
		{
			if (_cell == null)
			{
				return false;
			}
			bool result = true;
			// At or above the descriptor's MaxLevel the result is false without checking any
			// requirements.
			if (_cell.Building.Level >= Game.Data.GetDescriptorForBuilding(_buildingType).MaxLevel)
			{
				result = false;
			}
			else
			{
				// Requirements are checked for the next level at the current time. Only a failed
				// BuildingRequirement blocks the upgrade, so a level whose only failures are other
				// requirement kinds still reports true.
				ValidationResult validationResult = Game.RequirementsManager.ValidateBuildingRequirements(_buildingType, _cell.Building.Level + 1, Game.TimeSource.Now);
				if (!validationResult.AreRequirementsSatisfied && validationResult.FailedRequirements.Any((IRequirement req) => req is BuildingRequirement))
				{
					result = false;
				}
			}
			return result;
		}
	}

	[Bindable]
	private bool IsCellUpgrading => _cell.State == BuildingCellState.Upgrading;

	public void Init(CityCell cell, BuildingType cellType, CityCellId activeCellId)
	{
		_buildingType = cellType;
		_cell = cell;
		_cellId = Game.State.City.GetCellId(_cell);
		IsActive = object.Equals(_cellId.Id, activeCellId.Id);
		// Rebinding must follow the field assignments, since every bindable getter reads them.
		// SetImageEffect comes last because it reads _cell and CanUpgrade.
		MakeBindReadyAndRebindAll();
		SetImageEffect();
	}

	public void Init(BuildingData cellData, BuildingData activeCellData)
	{
		_buildingType = cellData.Type;
		_cell = Game.State.City.GetCell(cellData.CellId);
		_cellId = cellData.CellId;
		// Unlike the other overloads, this one also requires the active data's building type to
		// match.
		IsActive = (activeCellData.Type == _buildingType && object.Equals(_cellId.Id, activeCellData.CellId.Id));
		MakeBindReadyAndRebindAll();
		SetImageEffect();
	}

	private void SetImageEffect()
	{
		if (_cell.State == BuildingCellState.Inactive)
		{
			return;
		}
		// The material is copied once so the arrow flags set below affect only this preview and not
		// every image sharing it.
		if (_prewiewMaterial == null)
		{
			_prewiewMaterial = new Material(_prewiew.material);
			_prewiew.material = _prewiewMaterial;
		}
		// Both flags are reset first so a widget initialized again does not keep arrows from an
		// earlier call. An upgrading cell turns on both flags, and an idle cell that can upgrade
		// gets only _Arrows.
		_prewiew.material.SetFloat("_Arrows", 0f);
		_prewiew.material.SetFloat("_Arrows_full", 0f);
		if (_cell.State == BuildingCellState.Upgrading)
		{
			_prewiew.material.SetFloat("_Arrows", 1f);
			_prewiew.material.SetFloat("_Arrows_full", 1f);
		}
		else if (CanUpgrade)
		{
			_prewiew.material.SetFloat("_Arrows", 1f);
		}
	}

	public void Init(BuildingWithCell building, BuildingType cellType, CityCellId activeCellId)
	{
		_cell = building.Cell;
		_buildingType = cellType;
		_cellId = building.CellId;
		IsActive = object.Equals(_cellId.Id, activeCellId.Id);
		MakeBindReadyAndRebindAll();
		SetImageEffect();
	}

	public void OpenInfo()
	{
		// Opens the building tab only while _buttonMode holds its zero value.
		if (_buttonMode == 0)
		{
			Game.UI.GetBuildingTab(_buildingType).Open(_cellId, -1);
		}
	}

	public void AddNew()
	{
		Transform place = Game.TutorialManager.TutorialCityController.GetPlaceById(_cellId.Id);
		PlaceComponent placeComponent = Game.CityRoot.GetPlaceComponent(_cellId.Id);
		// The tutorial is notified before the construction tab opens, and afterwards the place's
		// id and world position are recorded on the city root.
		Game.UI.Manager.NotifyOnTutorialAction(this);
		Game.UI.GetTabForConstruction(_buildingType).OpenForConstruction(_buildingType, placeComponent);
		Game.CityRoot.SetLastPlaceInfo(placeComponent.PlaceID, placeComponent.transform.position);
	}
}
