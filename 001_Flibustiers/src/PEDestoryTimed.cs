/*
 * Component whose Start and Update methods both do nothing.
 */
using UnityEngine;

public class PEDestoryTimed : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
