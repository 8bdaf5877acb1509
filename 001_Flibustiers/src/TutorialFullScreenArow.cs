/*
 * Tutorial arrow that runs a click callback and then removes itself; a background click removes it
 * without running the callback.
 */
using Flibustiers.Client.Assets.System.Scripts;
using UnityEngine;

public class TutorialFullScreenArow : MonoBehaviour
{
    private System.Action _onClickCallback;

    public void Init(System.Action onClickCallback)
    {
        _onClickCallback = onClickCallback;
    }

    public void OnButtonClick()
    {
        // With no callback set, a button click neither calls anything nor removes the arrow.
        if(_onClickCallback != null)
        {
            _onClickCallback();
            OnBackgroundClick();
        }
    }

    public void OnBackgroundClick()
    {
        Destroy(gameObject);
    }
}
