/*
 * Shows a decor prefab under the decor transform and records every map point it covers. SetContent
 * expands the decor's offsets around its position into Positions, makes sure the position itself
 * is included, and then loads the prefab. OnSetPosition applies the decor's own yaw only for
 * rotatable decor without offsets.
 */
using Map.Converters;
using Map.Objects;
using Map.View.Components;
using Utils;

namespace Map.View
{
    public class MapViewDecorCell : MapViewCellBase
    {
        public MapViewDecorCell SetContent(MapViewContext context, DecorCell decor)
        {
            ViewContext = context;
            Position = decor.Position;
            _rotation = decor.Rotation;

            _cell = decor;
            var offsets = decor.Offset;
            if (offsets != null && offsets.Length > 0)
            {
                // проверяем position есть ли
                _positions = new Point[offsets.Length];
                var index = 0;
                var has = false;
                // A pooled list is borrowed as the buffer for GetPositions and returned once the
                // points are copied into the array.
                var buffer = ListPool<Point>.Pop();
                foreach (var point in MapConverter.GetPositions(Position, offsets, buffer, true))
                {
                    if (point.Equals(Position.x, Position.y))
                    {
                        has = true;
                    }

                    _positions[index] = point;
                    index++;
                }
                ListPool.Push(buffer);

                // If the offsets did not produce the position, it is appended. For example, two
                // offsets that yield neither position give three points, with Position last.
                if (!has)
                {
                    // добавить position
                    global::System.Array.Resize(ref _positions, _positions.Length + 1);
                    _positions[_positions.Length - 1] = Position;
                }
            }
            else
            {
                // With no offsets, the decor covers only its own position.
                _positions = new[] {decor.Position};
            }

            LoadView(decor.Prefab);
            return this;
        }

        public DecorCell Cell => _cell;
        public Point[] Positions => _positions;
        
        protected override UnityEngine.Transform ParentTransform => ViewContext.TransformProvider.DecorTransform;

        protected override void OnSetPosition(UnityEngine.Vector3 localPosition, UnityEngine.Quaternion localRotation, UnityEngine.Vector3 localScale)
        {
            base.OnSetPosition(localPosition, localRotation, localScale);
            var decorComponent = View.GetComponent<MapDecorComponent>();
            // Only the Y angle is replaced; X and Z come from the prefab asset's rotation passed
            // in. Decor with offsets keeps the prefab rotation.
            if (decorComponent.Rotate && !decorComponent.HasOffsets)
            {
                UnityEngine.Vector3 eulerAngles = localRotation.eulerAngles;
                eulerAngles.y = _rotation;
                View.localRotation = UnityEngine.Quaternion.Euler(eulerAngles);
            }
        }

        private float _rotation;
        private Point[] _positions;
        private DecorCell _cell;
    }
}
