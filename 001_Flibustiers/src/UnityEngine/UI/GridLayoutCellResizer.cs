/*
 * Stretches the cell size of the GridLayoutGroup on the same object so that a fixed column or row
 * count exactly fills the rect. As an ILayoutController it is called by Unity's layout pass
 * through SetLayoutHorizontal and SetLayoutVertical, and both recompute the size.
 */
namespace UnityEngine.UI
{
	[UnityEngine.AddComponentMenu("Layout/Grid Layout Group CellResizer")]
	[UnityEngine.RequireComponent(typeof(UnityEngine.UI.GridLayoutGroup))]
	public class GridLayoutCellResizer : UnityEngine.EventSystems.UIBehaviour, ILayoutGroup, ILayoutController
	{
		[UnityEngine.SerializeField]
		private GridLayoutGroup _grid;
		private RectTransform _rectTransform;

		private void Awake()
		{
			_grid = base.GetComponent<GridLayoutGroup>();
			_rectTransform = base.GetComponent<RectTransform>();
		}

		public void SetLayoutHorizontal()
		{
			CalculateCellSize();
		}

		public void SetLayoutVertical()
		{
			CalculateCellSize();
		}

		private void CalculateCellSize()
		{
			if (_grid == null || _rectTransform == null)
			{
				return;
			}

			// A flexible grid has no count to divide by, so its cell size is left as it is.
			if (_grid.constraint == GridLayoutGroup.Constraint.Flexible)
			{
				return;
			}

			if (_rectTransform == null)
			{
				return;
			}
			var fullWidth = _rectTransform.rect.width;
			var fullHeight = _rectTransform.rect.height;
			var curCellSize = _grid.cellSize;
			if (_grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
			{
				fullWidth -= _grid.padding.horizontal;
				fullWidth -= _grid.spacing.x * (_grid.constraintCount - 1);
				// For example, width 500, padding 10 + 10, spacing 20 and 3 columns give 500 − 20
				// − 40 = 440, so each cell is about 146.67 wide.
				curCellSize.x = fullWidth / _grid.constraintCount;
			}
			else
			{
				// A fixed row count changes only the cell height, spread the same way over the
				// height.
				fullHeight -= _grid.padding.vertical;
				fullHeight -= _grid.spacing.y * (_grid.constraintCount - 1);
				curCellSize.y = fullHeight / _grid.constraintCount;
			}
			_grid.cellSize = curCellSize;
		}
	}
}
