/*
 * Marks the start of each frame's measured work for PerfTools from Update.
 */
using UnityEngine;

public class PerfToolsStartFrameWatcher : MonoBehaviour
{
    void Update()
    {
        PerfTools.Internal.SetStart();
    }
}
