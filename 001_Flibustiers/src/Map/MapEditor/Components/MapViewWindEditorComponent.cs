/*
 * Draws an editor gizmo box for a fixed 20 by 30 area that extends from the object along +x and
 * -z. Both outline and fill turn green when Show is set and gray otherwise, and red is drawn while
 * selected.
 */
using Utils;
using UnityEngine;

namespace Map.MapEditor.Components
{
	public class MapViewWindEditorComponent : MonoBehaviour
	{
		public Point Size
		{
			get
			{
				return new Point(20, 30);
			}
		}

		public Point Position { get; set; }

		public bool Show { get; set; }

		private void OnDrawGizmos()
		{
			Gizmos.color = (Show ? new Color(0, 1, 0, 0.3f) : Color.gray);
			// localPosition is used directly as world space because the matrix is reset to
			// identity.
			Gizmos.matrix = Matrix4x4.identity;
			// For 20 by 30 the center is localPosition plus (10, 5, -15), making the box 10 high
			// from the object's base.
			Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
			// Unlike the outline, the fill keeps a 0.1 alpha in both states.
			Gizmos.color = (Show ? new Color(0, 1, 0, 0.1f) : ColorExtension.WithAlpha(Color.gray, 0.1f));
			Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x / 2f, 5f, -Size.y / 2f),
			new Vector3(Size.x, 10f, Size.y));
		}

		/// <summary>
		/// This is called only while selected, overlaying red outline and fill.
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
