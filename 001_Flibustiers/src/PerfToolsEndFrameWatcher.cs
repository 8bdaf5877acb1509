/*
 * Marks the end of each frame's measured work for PerfTools from LateUpdate.
 */
using UnityEngine;

public class PerfToolsEndFrameWatcher : MonoBehaviour
{
    void LateUpdate()
    {
        PerfTools.Internal.SetEnd();
    }
}
