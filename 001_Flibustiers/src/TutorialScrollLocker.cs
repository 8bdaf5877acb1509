/*
 * Disables the ScrollRect on its object while active, re-enables it on disable if it was enabled
 * before, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScrollLocker : UnityEngine.MonoBehaviour
{
	private bool scrollWasEnabled;
	private ScrollRect target;

	private void Awake()
	{
		target = GetComponent<ScrollRect>();
		if (target != null) {
			scrollWasEnabled = target.enabled;
			target.enabled = false;
		}
	}

	private void OnDisable()
	{
		if (target != null && scrollWasEnabled) {
			target.enabled = true;
		}

		Destroy(this);
	}
}
