/*
 * Draws an editor gizmo marking a fixed 10 by 10 area. The box is green-outlined when Show is set
 * and gray otherwise, and gets a red overlay while the object is selected.
 */
using UnityEngine;

namespace Map.MapEditor.Components
{
	public class MapViewSnowEditorComponent : MonoBehaviour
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
			// With the identity matrix, localPosition is read as world coordinates, so parent
			// transforms do not move the box.
			Gizmos.matrix = Matrix4x4.identity;
			// The center is offset by half the size, so a 10 by 10 area gives (5, 5, -5). The
			// 10-high box therefore starts at the object and extends along +x and -z.
			Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
			// The fill stays faint green whatever Show is.
			Gizmos.color = new Color(0, 1, 0, 0.05f);
			Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
		}

		/// <summary>
		/// Unity calls this only while the object is selected, drawing red over the normal gizmo.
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
