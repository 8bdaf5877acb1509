namespace UnityEngine
{
    /// <summary>
    /// Copies of a vector with one coordinate replaced, and the map's plane conversions: the map
    /// lies in the world's x-z plane, so a plane point (x, y) is the world point (x, 0, y).
    /// </summary>
    public static class VectorEx
    {
        public static Vector2 SetX(this Vector2 vector, float x)
        {
            vector.x = x;
            return vector;
        }

        public static Vector2 SetY(this Vector2 vector, float y)
        {
            vector.y = y;
            return vector;
        }

        public static Vector3 SetX(this Vector3 vector, float x)
        {
            vector.x = x;
            return vector;
        }

        public static Vector3 SetY(this Vector3 vector, float y)
        {
            vector.y = y;
            return vector;
        }

        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            vector.z = z;
            return vector;
        }

        public static Vector3 ToVector3ToXZ(this Vector2 vector)
        {
            return new Vector3(vector.x, 0f, vector.y);
        }

        public static Vector2 ToVector2FromXZ(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }

        public static Vector2 ToVector2FromXZ(this DVector3 vector)
        {
            return new Vector2((float)vector.x, (float)vector.z);
        }

        /// <summary>
        /// The two named components, in that order, as a Vector2: ToVector2FromYX gives (y, x).
        /// </summary>
        public static Vector2 ToVector2FromXY(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.y);
        }

        public static Vector2 ToVector2FromYX(this Vector3 vector)
        {
            return new Vector2(vector.y, vector.x);
        }

        public static Vector2 ToVector2FromYZ(this Vector3 vector)
        {
            return new Vector2(vector.y, vector.z);
        }

        public static Vector2 ToVector2FromZX(this Vector3 vector)
        {
            return new Vector2(vector.z, vector.x);
        }

        public static Vector2 ToVector2FromZY(this Vector3 vector)
        {
            return new Vector2(vector.z, vector.y);
        }

        /// <summary>
        /// This vector with the height (y) taken from another.
        /// </summary>
        public static Vector3 YFrom(this Vector3 vector, Vector3 other)
        {
            return new Vector3(vector.x, other.y, vector.z);
        }
    }
}
