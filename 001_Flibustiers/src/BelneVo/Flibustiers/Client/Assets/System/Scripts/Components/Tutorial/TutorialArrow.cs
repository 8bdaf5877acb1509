/*
 * Shows one tutorial arrow over the UI that points at a target transform, either a UI element or a
 * world object seen through the city or map camera. GetInstance builds the single instance from a
 * Resources prefab on first use, sets up its lifetime and show signal, and starts it hidden. Show
 * stores the target, turns the arrow at once, picks the canvas sorting, fades the image in and
 * fires the signal. Update then re-positions the arrow every frame while it is visible, and Hide
 * fades it out and drops the target.
 */
namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
  using DG.Tweening;
  using global::Flibustiers.Client.Assets.System.Core;
  using global::Flibustiers.Client.Assets.System.Scripts.Components.State;
  using BelneVo.Flibustiers.Client.Api.Lifetimes;
  using UnityEngine;
  using UnityEngine.UI;
  using Utils;


  public class TutorialArrow : MonoBehaviour
  {
    [SerializeField]
    private GameObject _arrowObject;

    [SerializeField]
    private Image _image;

    /// <summary>
    /// Shared by every caller; Unity reports a destroyed instance as null, so GetInstance would
    /// then build a new one.
    /// </summary>
    private static TutorialArrow _instance;

    private bool _isVisible;
    private ArrowDirection _arrowDirection;

    private Transform _target;
    private Transform _targetContainer;
    /// <summary>
    /// Z coordinate given to the arrow object in each branch of SetArrowPosition.
    /// </summary>
    private float Zposition = -100.0f;

    /// <summary>
    /// When set, CheckDirection switches the arrow between up and down every frame based on its
    /// world y.
    /// </summary>
    private bool _autorotate;

    public bool IsVisible => this._isVisible;
    
    private Signal _onArrowShow;

    private LifetimeDefinition _lifetimeDefinition;

    public static TutorialArrow GetInstance()
    {
      if (_instance == null)
      {
        var prefabComponent = Resources.Load<GameObject>("CampaignTutorialArrow");
        var go = Instantiate(prefabComponent, Game.UI.Manager.UIContent);
        _instance = go.GetComponent<TutorialArrow>();
        // Runs right after instantiation so _onArrowShow exists before any SubscribeOnArrowShow
        // call can reach it.
        _instance.InitLifetime();
        // A forced hide fades alpha to 0 with zero duration, so a new arrow starts hidden until
        // the first Show.
        _instance.Hide(true);
        _instance.transform.position = Vector3.zero;
        _instance.transform.localScale = Vector3.one;
        var rt = _instance.GetComponent<RectTransform>();
        // Zero offsets make the rect match its anchors exactly, with no inset.
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
      }
      return _instance;
    }

    private void InitLifetime()
    {
      // Child of the game lifetime; OnDestroy terminates it.
      this._lifetimeDefinition = Lifetimes.Define(Game.Lifetime, null);
      this._onArrowShow = new Signal(this._lifetimeDefinition.Lifetime);
    }
    
    public void SubscribeOnArrowShow(Lifetime lifetime, global::System.Action action)
    {
      this._onArrowShow.Subscribe(lifetime, action);
    }

    private void ConfigureCanvas()
    {
      // Without a target there is nothing to sort or place, for example after Hide has cleared it.
      if (this._target == null) return;
      var childCanvas = GetComponent<Canvas>();
      childCanvas.overrideSorting = true;
      var rect = this._target.GetComponent<RectTransform>();
      // A target without a RectTransform is a world object projected onto the UI, so the arrow
      // goes on the base UI layer at order 0; a UI target puts it on the overlay layer at order 9.
      if (null == rect)
      {
        childCanvas.sortingLayerName = "UI_Base";
        childCanvas.sortingOrder = 0;
      }
      else
      {
        childCanvas.sortingLayerName = "UI_Overlay";
        childCanvas.sortingOrder = 9;
      }

      this.SetArrowPosition();
    }

    public void Hide(bool force = false)
    {
      this._isVisible = false;
      this._image.DOKill();
      // Only alpha changes; DOKill first stops any fade still running from Show so the two tweens
      // don't fight.
      this._image.DOColor(new Color(1, 1, 1, 0), force ? 0 : 0.2f);
      // Clearing the target makes SetArrowPosition and ConfigureCanvas return early.
      this._target = null;
    }

    public void Show(Transform target, Transform targetContainer = null, ArrowDirection arrowDirection = ArrowDirection.ToDown, bool autorotate = false)
    {
      // A null target is treated as a request to hide at once.
      if (target == null)
      {
        this.Hide(true);
        return;
      }

      this._target = target;
      this._targetContainer = targetContainer;
      
      this._arrowDirection = arrowDirection;

      this._autorotate = autorotate;
      
      // Called with the default force, so the rotation tween has zero duration.
      this.SetArrowDirection(arrowDirection);
      this.ConfigureCanvas();

      this._isVisible = true;
      this._image.DOColor(new Color(1, 1, 1, 1), 0.5f);
      
      // Subscribers run on every Show with a non-null target, including repeated shows of an arrow
      // that is already visible.
      this._onArrowShow.Fire();
    }

    public void Update()
    {
      // Hidden arrows are neither moved nor turned.
      if (this._isVisible == false) return;
      this.SetArrowPosition();
      this.CheckDirection();
    }

    private void SetArrowPosition()
    {
      if (this._target == null) return;
      
      var position = this._target.transform.position;
      // With a container, the arrow keeps the target's x, but its y is clamped between the
      // container's bottom and top world edges; for example, edges at y 0 and 200 and a target at
      // y 250 give an arrow at y 200.
      if (this._targetContainer != null)
      {
        var rect = this._targetContainer.GetComponent<RectTransform>();
        var corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        position.y = Mathf.Clamp(position.y, corners[0].y, corners[1].y);
        position.z = Zposition;
        this._arrowObject.transform.position = position;
      }
      else
      {
        // A target with no RectTransform lives in the 3D scene: its position goes to screen space
        // through the city camera in the City state, otherwise through the map camera, and then
        // back to world space through the UI camera.
        if (this._target.GetComponent<RectTransform>() == null)
        {
          var z3Pos = Game.Manager.CurrentState == GameState.City ? Game.CityRoot.Viewport.Camera.WorldToScreenPoint(this._target.position) : Game.State.MapManager.View.Camera.WorldToScreenPoint(this._target.position); 
          position = Game.UI.Camera.ScreenToWorldPoint(z3Pos);
          position.z = Zposition;
          this._arrowObject.transform.position = position;
          return;
        }
        // A UI target already shares the arrow's space, so only z is overridden.
        position.z = this.Zposition;
        this._arrowObject.transform.position = position; 
      }
      
    }

    /// <summary>
    /// Maps each direction to a z rotation of the arrow object: down 0, up 180, left -90 and right
    /// 90 degrees. force chooses an instant turn over a 0.3 second one, and _arrowDirection is only
    /// updated when the tween completes.
    /// </summary>
    private void SetArrowDirection(ArrowDirection dir, bool force = true)
    {
      var ZRotation = 0f;
      switch (dir)
      {
        case ArrowDirection.ToDown:
          ZRotation = 0f;
          break;
        case ArrowDirection.ToUp:
          ZRotation = 180f;
          break;
        case ArrowDirection.ToLeft:
          ZRotation = -90f;
          break;
        case ArrowDirection.ToRight:
          ZRotation = 90f;
          break;
      }
      var newEuler = new Vector3(0, 0, ZRotation);
      // Kills the previous rotation tween so that calls made every frame by CheckDirection restart
      // it rather than stack.
      this._arrowObject.transform.DOKill();
      this._arrowObject.transform.DOLocalRotate(newEuler, force ? 0f : 0.3f).OnComplete(() => { this._arrowDirection = dir; });
    }

    private void CheckDirection()
    {
      // Compares the arrow's world y with 0: below it the arrow points down, above it points up,
      // and exactly 0 leaves the rotation alone.
      if (_autorotate == false) return;

      var position = this._arrowObject.transform.position;
      if (position.y < 0)
      {
        this.SetArrowDirection(ArrowDirection.ToDown, false);
      }

      if (position.y > 0)
      {
        this.SetArrowDirection(ArrowDirection.ToUp, false);
      }
    }
    
    private void OnDestroy()
    {
      // Ends the lifetime that the show signal was built on.
      _lifetimeDefinition.Terminate();
    }
  }
}
