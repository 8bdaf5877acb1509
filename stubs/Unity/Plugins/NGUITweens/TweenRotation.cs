// Stands in for the NGUI-style tween components (UITweener family): a rotation tween (only named by the game's fields).
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
}
