/*
 * Plays the tutorial comic intro: Init instantiates and activates the prefab, and Awake fades in a
 * swap-scene screen, hides both buttons and stops the animator. Once the fade-in ends, a coroutine
 * waits until the first comic background sprite reports ready, then StartIntro enables the
 * background button and plays ShowComix. A comic click jumps to FinishComix. The continue click
 * fades the canvas group out over 1 second, then fades the swap screen out and destroys the whole
 * object.
 */
namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
  using DG.Tweening;
  using global::Flibustiers.Client.Assets.System.Core;
  using global::Flibustiers.Client.Assets.System.Scripts.Components.GUI;
  using global::System.Collections;
  using UnityEngine;
  using UnityEngine.UI;

  public class TutorialComixIntroController : MonoBehaviour
  {
    [SerializeField]
    private SwapSceneScreen swapSceneScreen;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private ButtonColored _buttonContinue;
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private Button _backgroundButton;

    private SwapSceneScreen _swapScene;

    public static TutorialComixIntroController Init()
    {
      var prefabComponent = Resources.Load<GameObject>("UIPrefabs/Misc/TutorialComixIntro");
      var introObject = Instantiate(prefabComponent);
      introObject.SetActive(true);
      return introObject.GetComponent<TutorialComixIntroController>();
    }

    private void Awake()
    {
      this._swapScene = Instantiate(this.swapSceneScreen, transform);
      this._swapScene.FadeIn(() =>
      {
        StartCoroutine(WaitForImagePreloaded());
      });

      this._buttonContinue.gameObject.SetActive(false);
      this._backgroundButton.gameObject.SetActive(false);
      this._animator.StopPlayback();
    }

    private IEnumerator WaitForImagePreloaded()
    {
      var spr = Game.ResourceProvider.GetSprite("tut_comix_back_1");
      // One frame passes before the first readiness check and another after it, before the intro
      // starts.
      yield return null;
      while (!spr.IsReady)
      {
        yield return null;
      }

      yield return null;
      this.StartIntro();
    }

    private void StartIntro()
    {
      this._backgroundButton.gameObject.SetActive(true);
      _animator.SetBool("CanStartComix", true);
      this._animator.Play("ShowComix");
    }

    public void OnComixClick()
    {
      this._animator.Play("FinishComix");
    }

    public void OnContinueClick()
    {
      this._canvasGroup.DOFade(0, 1).OnComplete(OnAlphaFadeComplete);
    }

    private void OnAlphaFadeComplete()
    {
      this._swapScene.FadeOut(() => Destroy(gameObject));
    }
  }
}
