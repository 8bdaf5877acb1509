// Stands in for the Unity engine: text layout types and canvas helpers of the core module (no glyphs are made).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    public enum VerticalWrapMode
    {
        Truncate,
        Overflow
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        public static UIVertex simpleVert { get { return new UIVertex { color = Color.white, normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f) }; } }
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    // Lays text out as fixed-size cells: each character is half the font size wide, each line the font size high.
    public sealed class TextGenerator
    {
        readonly List<UIVertex> _verts = new List<UIVertex>();
        readonly List<UICharInfo> _chars = new List<UICharInfo>();
        readonly List<UILineInfo> _lines = new List<UILineInfo>();

        public TextGenerator() { }

        public TextGenerator(int initialCapacity) { }

        public IList<UIVertex> verts { get { return _verts; } }
        public IList<UICharInfo> characters { get { return _chars; } }
        public IList<UILineInfo> lines { get { return _lines; } }
        public int vertexCount { get { return _verts.Count; } }
        public int characterCount { get { return _chars.Count; } }
        public int characterCountVisible { get { return _chars.Count; } }
        public int lineCount { get { return _lines.Count; } }
        public Rect rectExtents { get; private set; }

        /// <summary>
        /// Ignores the font, style, wrapping, extents, alignment, line spacing and rich-text tags,
        /// and always returns true, whereas Unity lays glyphs out from the font within
        /// generationExtents.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            _verts.Clear();
            _chars.Clear();
            _lines.Clear();
            str = str ?? "";
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            float w = size * 0.5f;
            float x = 0f;
            float y = 0f;
            _lines.Add(new UILineInfo { startCharIdx = 0, height = size, topY = 0f });
            for (int i = 0; i < str.Length; i++)
            {
                _chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = str[i] == '\n' ? 0f : w });
                for (int k = 0; k < 4; k++)
                    _verts.Add(new UIVertex { position = new Vector3(x + (k == 1 || k == 2 ? w : 0f), y - (k >= 2 ? size : 0f), 0f), color = settings.color });
                if (str[i] == '\n')
                {
                    x = 0f;
                    y -= size;
                    _lines.Add(new UILineInfo { startCharIdx = i + 1, height = size, topY = y });
                }
                else
                    x += w;
            }
            _chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = 0f });
            rectExtents = new Rect(0f, y - size, x, -y + size);
            return true;
        }

        /// <summary>
        /// The context object is ignored; Unity uses it for the messages it logs when generation
        /// fails.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) { return Populate(str, settings); }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            int longest = 0;
            foreach (string line in (str ?? "").Split('\n'))
                longest = Mathf.Max(longest, line.Length);
            return longest * size * 0.5f;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            return (str ?? "").Split('\n').Length * size * settings.lineSpacing;
        }

        public UIVertex[] GetVerticesArray() { return _verts.ToArray(); }
        public UICharInfo[] GetCharactersArray() { return _chars.ToArray(); }
        public UILineInfo[] GetLinesArray() { return _lines.ToArray(); }
        /// <summary>
        /// Does nothing here; Populate clears and rebuilds every time, so there is no cached layout
        /// to drop.
        /// </summary>
        public void Invalidate() { }
    }

    [System.Serializable]
    public class RectOffset
    {
        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = screenPoint;
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter))
            {
                worldPoint = Vector3.zero;
                return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                localPoint = Vector2.zero;
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        /// <summary>
        /// Both give back their input unchanged, whereas Unity snaps to whole pixels when the
        /// canvas is pixel perfect.
        /// </summary>
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) { return point; }
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
    }
}
