/*
 * Converts between logic grid coordinates, whose (x, y) maps to world x and z, and world space
 * through one transform: translate to the field start, rotate about Y, then scale by cell size.
 * Indentity builds that matrix and its inverse; the constructor only stores the values, so
 * Indentity must run before any conversion.
 */
using UnityEngine;

namespace PiratesCity
{
	public class CoordinateConverter
	{
		private Vector3 _fieldStartPoint;

		private float _cellSize;

		private float _locationRotation;

		private Matrix4x4 _matrixLogicToWorl;

		private Matrix4x4 _matrixWorldToLogic;

		public float Rotation
		{
			get;
			private set;
		}

		public float CellSize
		{
			get
			{
				return _cellSize;
			}
		}

		public CoordinateConverter(Vector3 fieldStartPoint, float cellSize, float locationRotation)
		{
			_fieldStartPoint = fieldStartPoint;
			_cellSize = cellSize;
			_locationRotation = locationRotation;
			Rotation = _locationRotation;
		}

		public void Indentity(Vector3 fieldStartPoint, float cellSize, float locationRotation)
		{
			_fieldStartPoint = fieldStartPoint;
			_cellSize = cellSize;
			_locationRotation = locationRotation;
			// Example: start (10,0,5), rotation 0 and cell size 2 map logic (1,3) to (12,0,11).
			_matrixLogicToWorl = Matrix4x4.TRS(_fieldStartPoint, Quaternion.Euler(0f, _locationRotation, 0f), new Vector3(_cellSize, _cellSize, _cellSize));
			_matrixWorldToLogic = _matrixLogicToWorl.inverse;
		}

		public Vector3 LogicToGameWorldPoint(PointF point)
		{
			Vector3 logicPoint = new Vector3(point.x, 0f, point.y);
			return _matrixLogicToWorl.MultiplyPoint(logicPoint);
		}

		/// <summary>
		/// Drops the world height; a supplied result is filled through SetTo instead of allocating
		/// a new one.
		/// </summary>
		public PointF GameWorldPoingToLogic(Vector3 position, PointF result = null)
		{
			if (result == null)
			{
				result = new PointF(0f, 0f);
			}
			Vector3 logicPosition = _matrixWorldToLogic.MultiplyPoint(position);
			return result.SetTo(logicPosition.x, logicPosition.z);
		}

		/// <summary>
		/// Scales a logic distance to world units, e.g. distance 3 with cell size 2 gives 6.
		/// </summary>
		public float LogicToGameWorldDistance(float distance)
		{
			return Vector3.Distance(LogicToGameWorldPoint(PointF.Zero), LogicToGameWorldPoint(new PointF(distance, 0f)));
		}
	}
}
