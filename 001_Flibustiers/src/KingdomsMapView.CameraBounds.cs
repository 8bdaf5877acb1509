using UnityEngine;

public partial class KingdomsMapView
{
    /// <summary>
    /// The part of the map plane (x, y at the map's depth) the camera sees: the rectangle between
    /// the world points under the view's lower-left and upper-right corners, from the map's lower
    /// edge on. False with no camera.
    /// </summary>
    bool GetCameraBounds(out Rect rect)
    {
        Camera camera = TouchCamera != null && TouchCamera.Cam != null ? TouchCamera.Cam : _camera;
        if (camera == null)
        {
            rect = new Rect();
            return false;
        }

        // The map lies at z = 0, so for a perspective camera the corners are taken at the
        // camera's distance from that plane.
        float depth = Mathf.Abs(camera.transform.position.z);
        Vector3 min = camera.ViewportToWorldPoint(new Vector3(0f, 0f, depth));
        Vector3 max = camera.ViewportToWorldPoint(new Vector3(1f, 1f, depth));
        // Only the map's part counts: it begins half a tile before the first tile's centre.
        rect = Rect.MinMaxRect(Mathf.Max(Mathf.Min(min.x, max.x), -_tileSize.x / 2), Mathf.Max(Mathf.Min(min.y, max.y), -_tileSize.y / 2),
            Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
        return true;
    }
}
