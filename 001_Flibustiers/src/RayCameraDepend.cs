using UnityEngine;

/// <summary>
/// Turns this object (a light ray on the map) to face the given camera every frame.
/// </summary>
public class RayCameraDepend : MonoBehaviour
{
    public Camera camera;

    private void LateUpdate()
    {
        if (camera == null)
        {
            return;
        }

        transform.rotation = Quaternion.LookRotation(transform.position - camera.transform.position);
    }
}
