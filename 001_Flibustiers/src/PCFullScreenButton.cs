/*
 * Toggles fullscreen through ScreenUtil and keeps the button icon in step with the screen mode,
 * including changes made elsewhere, through a listener disposed in OnDestroy. During campaign act
 * "1" it can also place a tutorial arrow on the button, once only, if the player has neither
 * clicked the button nor been in fullscreen since this object awoke. Clicking the arrow runs the
 * same toggle.
 */
using Flibustiers.Client.Assets.System.Core;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PCFullScreenButton : MonoBehaviour
{
    [SerializeField]
    private Sprite _spriteRestore;
    [SerializeField]
    private Sprite _spriteCollapse;
    [SerializeField]
    private Image  _imageButton;
    [SerializeField]
    private TutorialFullScreenArow _tutorialArrow;

    private bool _isCurrentStateFullScreen;
    private IDisposable _screenListener;
    /// <summary>
    /// Cleared by a click or once the arrow is created, so each button creates at most one arrow.
    /// </summary>
    private bool _canShowTutorialArrow = true;
    /// <summary>
    /// True until UpdateState first sees fullscreen, and never set back after that.
    /// </summary>
    private bool _fullScreenFlag = true;
    
    public void OnButtonClick()
    {
        ScreenUtil.IsFullscreen = !ScreenUtil.IsFullscreen;
        // Cleared before UpdateState so that the check inside it cannot create an arrow.
        _canShowTutorialArrow = false;
        UpdateState();
    }

    private void Awake()
    {
        UpdateState();
        _screenListener = ScreenUtil.SubscribeOnChange(UpdateState);
        
        // Without an arrow prefab nothing is subscribed; otherwise the check runs again on each
        // tutorial-start notification.
        if(_tutorialArrow != null)
            Game.TutorialManager.ListernOnTutorialStart(Game.Lifetime, CheckTutorialArrowState);
    }

    private void Start()
    {
        CheckTutorialArrowState();
    }
    
    private void CheckTutorialArrowState()
    {
        // Each step returns early, so the arrow is considered only when the current act id is
        // exactly "1".
        if(_tutorialArrow == null)
            return;
        
        if(Game.State.CampaignManager == null)
            return;
        
        if(Game.State.CampaignManager.CurrentAct == null)
            return;
        
        if(Game.State.CampaignManager.CurrentAct.ActId == null)
            return;

        if (Game.State.CampaignManager.CurrentAct.ActId.Id == null)
            return;

        if(Game.State.CampaignManager.CurrentAct.ActId.Id != "1")
            return;
           
        SetFullScreenArrowEnable(_canShowTutorialArrow && _fullScreenFlag);
    }

    private void OnDestroy()
    {
        _screenListener.Dispose();
    }

    private void UpdateState()
    {
        if (_fullScreenFlag && ScreenUtil.IsFullscreen)
        {
            _fullScreenFlag = false;
        }
        
         CheckTutorialArrowState();
         _isCurrentStateFullScreen = ScreenUtil.IsFullscreen;
        // Fullscreen shows the collapse sprite, and windowed mode shows the restore sprite.
        _imageButton.sprite = _isCurrentStateFullScreen ? _spriteCollapse : _spriteRestore;
    }

    private void SetFullScreenArrowEnable(bool setEnable)
    {
        if (!setEnable)
            return;
        
        _canShowTutorialArrow = false;
        var instance  = Instantiate(_tutorialArrow.gameObject, _imageButton.transform);
        var tutorialFullScreenArow = instance.GetComponent<TutorialFullScreenArow>();
        tutorialFullScreenArow.transform.localPosition = new Vector3(0,0,-1000);
        tutorialFullScreenArow.transform.localScale = Vector3.one;
        // Clicking the arrow toggles fullscreen just like the button itself.
        tutorialFullScreenArow.Init(OnButtonClick);
    }
}
