/*
 * Renders one building type as a bindable entry in a build list. It shows icons, localized texts,
 * the name of the first boost at level 1, and selected and active states. Initialize sets the
 * type, marks the entry active and rebinds everything. A click passes the building type to
 * onButtonclick, and the same type is the entry's tutorial value.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class BuildTabItem : Binding.APropertyBindableBehaviour, ITutorialValueObject
{
	private BuildingType _building;

	[Binding.Bindable]
	private AsyncSprite BuildingIcon
	{
		get
		{
			return IconPreloader.LoadIcon(this._building, ImageType.INVENTORY);
		}
	}

	[Binding.Bindable]
	private AsyncSprite ResourcesIcon
	{
		get
		{
			return IconPreloader.LoadResourceIcon(this._building);
		}
	}

	[Binding.Bindable]
	private bool ShowResourcesIcon
	{
		get
		{
			// Evaluating this calls LoadResourceIcon again; it does not reuse a cached result.
			return this.ResourcesIcon != null;
		}
	}

	[Binding.Bindable]
	private string BuildingName
	{
		get
		{
			return this._building.GetLocalizedName();
		}
	}

	[Binding.Bindable]
	private string BuildingDesc
	{
		get
		{
			return this._building.GetLocalizedDescription();
		}
	}

	[Binding.Bindable]
	private string BuildingShortDesc
	{
		get
		{
			return this._building.GetLocalizedShortDescription();
		}
	}

	[Binding.Bindable]
	private bool Selected { get; set; }

	[Binding.Bindable]
	private string BoostDesc
	{
		get
		{
			// Level 1 descriptor; the text is the name of its first listed boost.
			BuildingLevelDescriptor buildingLevelDescriptor = Game.Data.GetDescriptorForBuilding(this._building, 1);
			return buildingLevelDescriptor.Boosts.FirstOrDefault<SimpleBoostValue>().GetLocalizedName();
		}
	}

	[Binding.Bindable]
	private bool ItemIsActive
	{
		get
		{
			return this._isActive;
		}
	}

	public BuildingType Building
	{
		get
		{
			return this._building;
		}
	}

	public void Initialize(BuildingType buildingType)
	{
		this._building = buildingType;
		this._isActive = true;
		this.MakeBindReadyAndRebindAll();
	}

	public void SetSelected(bool selected)
	{
		this.Selected = selected;
		// Selected is a plain auto-property, so bindings learn of the change only through this
		// explicit notification.
		this.RaisePropertyChanged("Selected");
	}

	public void SelectBuildindClick()
	{
		// The delegate is copied to a local first, so the null check and the call use the same
		// value.
		Action<BuildingType> action = this.onButtonclick;
		if (action != null)
		{
			action(this._building);
		}
	}

	public void SetItemActive(bool _active)
	{
		this._isActive = _active;
		// The active flag is read through ItemIsActive, so all bindings are refreshed.
		this.RebindAll();
	}

	bool _isActive = true;

	public Action<BuildingType> onButtonclick;

	public object GetTutorialValue()
	{
		return this._building;
	}
}
