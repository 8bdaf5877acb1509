/*
 * An invisible Graphic that draws no vertices yet accepts raycasts at every point, so it can catch
 * clicks over its area.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.System.Scripts.Components.GUI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class EmptyGraphic : Graphic, ICanvasRaycastFilter
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => true;
    }
}
