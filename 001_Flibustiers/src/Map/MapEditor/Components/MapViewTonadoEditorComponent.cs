/*
 * Draws an editor gizmo box for a fixed 10 by 10 area that starts at the object's position. The
 * outline is green when Show is set and gray otherwise, and a red version is added while selected.
 */
using UnityEngine;

namespace Map.MapEditor.Components
{
	public class MapViewTonadoEditorComponent : MonoBehaviour
	{
		public Point Size
		{
			get
			{
				return new Point(10, 10);
			}
		}

		public Point Position { get; set; }

		public bool Show { get; set; }

		private void OnDrawGizmos()
		{
			Gizmos.color = (Show ? new Color(0, 1, 0, 0.3f) : Color.gray);
			// The identity matrix makes localPosition act as a world position, ignoring any parent
			// transform.
			Gizmos.matrix = Matrix4x4.identity;
			// Half the size is added to the center, so 10 by 10 yields (5, 5, -5), and the box
			// spans heights 0 to 10.
			Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
			// The translucent fill is green regardless of Show.
			Gizmos.color = new Color(0, 1, 0, 0.05f);
			Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
		}
		/// <summary>
		/// This is only called for a selected object, so red is drawn on top of the OnDrawGizmos
		/// result.
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
			Gizmos.color = new Color(1, 0, 0, 0.1f);
			Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
		}
	}
}
