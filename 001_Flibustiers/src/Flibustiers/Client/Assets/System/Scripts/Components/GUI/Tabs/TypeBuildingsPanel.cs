/*
 * Lists the city's buildings of one type, plus one free cell where another could be built. Init
 * must run before the bindings are used. It captures the type, the matching buildings, the free
 * cell and the sprite, then rebinds. BuildingCollection turns these into cell ids, and
 * SetupBuilding turns each id back into a BuildingData for its row widget, passing along the
 * active cell given to Init.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
  public class TypeBuildingsPanel : APropertyBindableBehaviour
  {
    private BuildingType _buildingType;
    private CityCellId _emptyCell;
    private BuildingData _activeCell;
    private List<BuildingWithCell> _buildingList = new List<BuildingWithCell>();

    [Bindable]
    private AsyncSprite Image { get;  set; }

    [Bindable]
    private Binding.Collection BuildingCollection
    {
      get
      {
        var cells = new List<CityCellId>();

        foreach (var building in _buildingList)
        {
          cells.Add(building.CellId);
        }

        // The free cell is added last, so it always appears after the existing buildings.
        if (_emptyCell != null)
          cells.Add(_emptyCell);

        // With no buildings and no free cell, the Default collection is returned instead of an
        // empty one.
        return cells.Count == 0 ? Binding.Collection.Default : new Binding.Collection(cells);
      }
    }
    
    [Bindable]
    private string TypeName => _buildingType.GetLocalizedName();

    public void Init(BuildingType type, BuildingData activeCell)
    {
      _activeCell = activeCell;
      _buildingType = type;
      // The matching buildings are selected by comparing each cell's building type to the
      // requested type.
      _buildingList = Game.State.City.GetAllBuildingWithCells().FindAll((building) => building.Cell.Building.BuildingType == type);
      _emptyCell = Game.State.City.GetCellforBuilding(type);
      Image = _buildingType.GetBuildingSprite();

      MakeBindReadyAndRebindAll();
    }

    public void SetupBuilding(UnityEngine.GameObject obj, object data, bool isNew)
    {
      var cell = data as CityCellId;
      var typeBuilding = obj.GetComponent<CityCellTypeBuilding>();
      if (cell != null && typeBuilding != null)
      {
        // A fresh BuildingData is built from the cell id and the panel's type. For the empty cell,
        // this describes where a building of this type would go.
        var building = new BuildingData() {CellId = cell, Type = _buildingType};
        typeBuilding.Init(building, _activeCell);
      }
    }

  }
}
