/*
 * Debug overlay that outlines a viewport in the scene. The constructor builds a root object
 * holding four corner spheres and four line objects. Each Set call moves the spheres to the
 * viewport's corners and draws the four edges between them. One overload converts a map-space
 * viewport through the MapConverter, and the other takes world-space corners as given. Dispose
 * destroys the objects and the line material, and the instance cannot be used afterwards.
 */
using Map.Converters;
using Map.Managers;
using Map.Objects;
using Map.Utils;
using Map.View;
using UnityEngine;
using Utils;

namespace Map.Test
{
    public class TestViweport
    {
        private GameObject _lt;
        private GameObject _rt;
        private GameObject _lb;
        private GameObject _rb;
        private LineRenderer _ltLine;
        private LineRenderer _rtLine;
        private LineRenderer _lbLine;
        private LineRenderer _rbLine;
        private MapConverter _converter;
        private readonly Color _color;
        /// <summary>
        /// Spheres are created either way; this flag only decides whether they are active.
        /// </summary>
        private readonly bool _drawPoints;
        private GameObject _root;
        private Material _lineMaterial;

        public TestViweport(MapConverter converter, Color color, bool drawPoints = false)
        {
            _converter = converter;
            _color = color;
            _drawPoints = drawPoints;
            // Every sphere and line object is added to this root with AddChild, so Dispose can
            // remove them with a single Destroy call.
            _root = new GameObject("TestViewport");
            
            _lt = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _lt.name = "LT";
            _lt.SetActive(drawPoints);
            _rt = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _rt.name = "RT";
            _rt.SetActive(drawPoints);
            _lb = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _lb.name = "LB";
            _lb.SetActive(drawPoints);
            _rb = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _rb.name = "RB";
            _rb.SetActive(drawPoints);

            // The line objects reuse the corner names, and each one draws the edge that starts at
            // its matching corner.
            _ltLine = new GameObject("LT").AddComponent<LineRenderer>();
            _rtLine = new GameObject("RT").AddComponent<LineRenderer>();
            _lbLine = new GameObject("LB").AddComponent<LineRenderer>();
            _rbLine = new GameObject("RB").AddComponent<LineRenderer>();
            
            _root.AddChild(_lt);
            _root.AddChild(_rt);
            _root.AddChild(_lb);
            _root.AddChild(_rb);
            
            _root.AddChild(_ltLine.transform);
            _root.AddChild(_rtLine.transform);
            _root.AddChild(_lbLine.transform);
            _root.AddChild(_rbLine.transform);
        }

        /// <summary>
        /// Right and Bottom are used directly as corner coordinates, and each corner goes through
        /// MapToWorld.
        /// </summary>
        public void Set(MapViewport viewport)
        {
            _lt.transform.position = _converter.MapToWorld(new Point(viewport.X, viewport.Y));
            _rt.transform.position = _converter.MapToWorld(new Point(viewport.Right, viewport.Y));
            _lb.transform.position = _converter.MapToWorld(new Point(viewport.X, viewport.Bottom));
            _rb.transform.position = _converter.MapToWorld(new Point(viewport.Right, viewport.Bottom));
            
            // Edges run LT to RT, RT to RB, RB to LB and LB back to LT, closing the outline. They
            // read the sphere positions just set, even when the spheres are inactive.
            DrawLine(_ltLine, _lt.transform.position, _rt.transform.position, _color);
            DrawLine(_rtLine, _rt.transform.position, _rb.transform.position, _color);
            DrawLine(_rbLine, _rb.transform.position, _lb.transform.position, _color);
            DrawLine(_lbLine, _lb.transform.position, _lt.transform.position, _color);
        }
        
        public void Set(WorldViewport viewport)
        {
            _lt.transform.position = viewport.TopLeft;
            _rt.transform.position = viewport.TopRight;
            _lb.transform.position = viewport.BottomLeft;
            _rb.transform.position = viewport.BottomRight;
            
            DrawLine(_ltLine, _lt.transform.position, _rt.transform.position, _color);
            DrawLine(_rtLine, _rt.transform.position, _rb.transform.position, _color);
            DrawLine(_rbLine, _rb.transform.position, _lb.transform.position, _color);
            DrawLine(_lbLine, _lb.transform.position, _lt.transform.position, _color);
        }

        private void DrawLine(LineRenderer renderer, Vector3 start, Vector3 end, Color color)
        {
            // Moves the line's object to the edge start; the two positions set below define the
            // drawn segment.
            renderer.transform.position = start;
            // One material is created on first use and shared by all lines.
            if (_lineMaterial == null)
                _lineMaterial = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
            renderer.sharedMaterial = _lineMaterial;
            renderer.startColor = color;
            renderer.endColor = color;
            renderer.startWidth = 0.1f;
            renderer.endWidth = 0.1f;
            // Only indices 0 and 1 are set, which fits a new LineRenderer's default of two
            // positions.
            renderer.SetPosition(0, start);
            renderer.SetPosition(1, end);
        }

        /// <summary>
        /// Destroying the root also removes the spheres and lines under it. The material is not in
        /// that hierarchy, so it is destroyed separately. After this call, Set fails because its
        /// objects are gone and, for the map overload, because the converter is null.
        /// </summary>
        public void Dispose()
        {
            Object.Destroy(_root);
            _root = null;
            if (_lineMaterial != null)
                Object.Destroy(_lineMaterial);
            _lineMaterial = null;
            _converter = null;
        }
    }
}
