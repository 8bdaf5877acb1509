// Stands in for Mobile Touch Camera (BitBenderGames): reports taps on the scene. No touch reaches the
// stand-in, so no tap is reported.
using System;
using UnityEngine;

namespace BitBenderGames
{
    public class TouchInputController : MonoBehaviour
    {
        public event Action<Vector3, bool, bool> OnInputClick;
    }
}
