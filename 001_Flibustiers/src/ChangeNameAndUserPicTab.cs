/*
 * Runs the name-and-avatar screen. On activation it loads one sprite for each UserAvatarKind
 * value, passes them to a horizontal infinite scroller and reselects the last index used. Scroller
 * picks, random-name requests, Facebook login and social name or avatar choices all update bound
 * properties through RaisePropertyChanged. Save checks the trimmed name and sends it with the
 * avatar in one RPC. The avatar's social-icon flag is written straight into the shared
 * StartUserInfo, and deactivation reports the "TutorialSetName" tutorial action.
 */
using System.Collections.Generic;
using Binding;
using I2.Loc;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using System;
using BelneVo.Shared;
using Core = Flibustiers.Client.Assets.System.Core;

public class ChangeNameAndUserPicTab : ATab
{
    [SerializeField] private HorizontalInfinityScrollRect IconsScroll;
    private Gender               gender;
    private int                  _lastIndex;
    private int                  _selectedAvatarId;
    private RandomNameResponse   _randomNameData;
    private string               _randomName;
    /// <summary>
    /// Maps an avatar id, which is the numeric enum value, to its loaded sprite. OnSelectAvatar
    /// reads from it and ActivateCore refills it.
    /// </summary>
    private Dictionary<int, AsyncSprite> _Avas = new Dictionary<int, AsyncSprite>();

    /// <summary>
    /// Maps a scroller position to an avatar id, because enum values need not run 0, 1, 2. For
    /// values 0, 2 and 5, position 1 maps to id 2.
    /// </summary>
    private Dictionary<int, int> _IndToId = new Dictionary<int, int>();
    private List<InfinityScrollData> _list = new List<InfinityScrollData>();
    private enum Gender
    {
        Male =0,
        Female = 1,
    }

    [Bindable]
    private bool MaleToggleIsActive
    {
        get
        {
            return gender == Gender.Male;
        }
    }

    [Bindable]
    private bool FemaleToggleIsActive
    {
        get
        {
            // This is the negation of MaleToggleIsActive, so exactly one of the two toggles is
            // active at any time.
            return gender != Gender.Male;
        }
    }

    [Bindable]
    private AsyncSprite SelectedIcon
    {
        get;
        set;
    }

    [Bindable]
    private string PlayerName
    {
        get;
        set;
    }

    [Bindable]
    private string FacebookLoginReward
    {
        get
        {
            // The reward text is the fixed number 1000; it is not read from game state.
            return 1000.ToString();
        }
    }

    [Bindable]
    private string FacebookAvatar
    {
        get
        {
            return Core.Game.State.SocialManager.ProfilePhotoUrl;
        }
    }

    [Bindable]
    private UserInfoCropped UserInfo
    {
        get
        {
            return Core.Game.State.StartUserInfo;
        }
    }

    [Bindable]
    private string SocialName
    {
        get
        {
            return Core.Game.State.SocialManager.FullName;
        }
    }

    [Bindable]
    private bool SocialControlsIsActive
    {
        get
        {
            return Core.Game.State.SocialManager.IsFacebookLoggedIn;
        }
    }

    [Bindable]
    private bool IsSocialAvatarSelected
    {
        get;
        set;
    }

    [Bindable]
    private bool ShowFacebookControls
    {
        get
        {
            // On WebGL the Facebook controls are never shown. On other platforms they show only
            // while no Facebook account is linked.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return false;
            }

            return !Core.Game.State.SocialManager.IsFacebookLinked;
        }
    }

    protected override void ActivateCore(object data)
    {
        // The collections are emptied before being refilled because the tab can activate more than
        // once. Dictionary.Add would throw on a repeated key.
        PlayerName              = Core.Game.State.PlayerName;
        int i = 0;
        _list.Clear();
        _Avas.Clear();
        _IndToId.Clear();
        // i counts the enum values in the order Enum.GetValues returns them. This keeps each
        // scroller position in step with the same entry in _list and _IndToId.
        foreach (var item in Enum.GetValues(typeof(UserAvatarKind)))
        {
            _Avas.Add((int)item,IconPreloader.LoadExternalSprite(item.ToString()));
            _list.Add(new SpriteData(_Avas[(int)item]));
            _IndToId.Add(i++,(int)item);
        }
        // The listener is bound to the tab Lifetime. A social id change only raises change notices
        // for UserInfo and SocialControlsIsActive.
        Core.Game.State.SocialManager.ListenSocialIdChanged(Lifetime, UserInfoUpdate);
        InitScroller();
        // Rebinding comes after the scroller and the selection are set, so the bindings read the
        // selected icon and the name.
        MakeBindReadyAndRebindAll();
    }

    private void UserInfoUpdate(SocialIdList idLiast)
    {
        RaisePropertyChanged("UserInfo");
        RaisePropertyChanged("SocialControlsIsActive");
    }

    private void InitScroller()
    {
        IconsScroll.Initialize(_list,_lastIndex,OnSelectAvatar);
        // The selection handler is called directly so that _selectedAvatarId and SelectedIcon are
        // set for _lastIndex before the first bind.
        OnSelectAvatar(_lastIndex);
    }

    private void OnSelectAvatar(int index)
    {
        _lastIndex        = index;
        // The index must be a key in _IndToId. An index beyond the number of enum values throws
        // KeyNotFoundException.
        _selectedAvatarId = _IndToId[index];
        SelectedIcon      = _Avas[_selectedAvatarId];
        IsSocialAvatarSelected = false;
        RaisePropertyChanged("IsSocialAvatarSelected");
        RaisePropertyChanged("SelectedIcon");
        // Choosing a built-in avatar clears the social-icon flag in shared state. Save later
        // copies this flag into the request.
        Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon = false;
        RaisePropertyChanged("UserInfo");
    }

    private Gender GetCurrentGender()
    {
        return _selectedAvatarId.IsMale() ? Gender.Male : Gender.Female;
    }
    

    public void ButtonClick_NextAvatar()
    {
        IconsScroll.DragToNext();
    }

    public void ButtonClick_PrevAvatar()
    {
        IconsScroll.DragToPrev();
    }

    public void ButtonClick_RandomName()
    {
        // Asks the server for a random name, with changes applied to the last name. The response
        // is kept so Save can tell whether the name was left unchanged.
        Core.Game.Rpc
             .GetRandomNameData(new GetRandomNameDataRequest()
                                {
                                    ApplyChangesTo = ApplyNameChangesTo.LastName,
                                    IsMale         = new NBoolean { Value = gender == GetCurrentGender() }
                                })
             .Then(res =>
                   {
                       _randomNameData = res;
                       // A non-empty particle is padded with spaces on both sides; otherwise a
                       // single space separates the names. For example "A", "de", "B" gives "A de
                       // B", and an empty particle gives "A B".
                       var particle = StringUtil.IsNullOrEmpty(_randomNameData.Particle.Content) ? " " : $" {_randomNameData.Particle.Content} ";
                       _randomName = $"{_randomNameData.FirstName.Content}{particle}{_randomNameData.LastName.Content}";
                       PlayerName  = _randomName;
                       RaisePropertyChanged("PlayerName");
                       return;
                   });
    }

    public void ButtonClick_Save()
    {
        // Only space characters are trimmed. The name must then be 4 to 25 characters long, so "
        // abc  " (3 after trimming) gets the localized length-error popup.
        PlayerName = PlayerName.Trim(' ');
        if (PlayerName.Length < 4 || PlayerName.Length > 25)
        {
            Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data() { Content = ScriptLocalization.Error_length_name });
            return;
        }
        ApplyRandomNameChanges apply = null;
        // Name indices are sent only when the final name exactly equals the last generated one. An
        // edited name goes as plain text with RandomNameChanges left null.
        if (PlayerName == _randomName)
        {
            apply = new ApplyRandomNameChanges
                    {
                        ApplyTo = ApplyNameChangesTo.LastName,
                        FirstName  = _randomNameData.FirstName.NameIndex,
                        Particle   = _randomNameData.Particle.NameIndex,
                        LastName   = _randomNameData.LastName.NameIndex
                    };
        }

        var request = new TutorialNameAndAvatar
                      {
                          Name              = PlayerName,
                          Avatar            = new UserAvatarInfo
                                              {
                                                  Avatar       = (uint)_selectedAvatarId,
                                                  UseSocialIcon = Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon
                                              },
                          RandomNameChanges = apply
                      };

        Core.Game.Rpc
             .SetTutorialNameAndAvatar(request)
             .Then(ack =>
                   {
                       // On failure only a warning is logged and the screen stays open. On success
                       // the sent avatar and name are written into shared state and the UI goes
                       // back.
                       if (!ack.Result)
                       {
                           Debug.LogWarning("SetTutorialNameAndAvatar Error = " + ack.ErrorMessageId);
                           return;
                       }

                       Core.Game.State.StartUserInfo.UserAvatarInfo = request.Avatar;
                       Core.Game.State.StartUserInfo.UserName       = PlayerName;
                       OnSuccessSetName();
                       return;
                   });
    }

    private void OnSuccessSetName()
    {
        Core.Game.UI.Manager.Back(true);
    }

    public void ButtonClick_FacebookLogin()
    {
        // A successful Facebook login moves on to the linked-account check. A failed login does
        // nothing.
        Core.Game.State.SocialManager.LoginService(SocialPlatformKind.FB)
            .Then(res =>
                  {
                      if (res)
                      {
                          ProcessFBLinking();
                      }
                      return;
                  });
    }

    private void ProcessFBLinking()
    {
        Core.Game.State.SocialManager.CheckLinkedAccount(SocialPlatformKind.FB)
            .Then(response =>
                  {
                      // A true result opens the link-conflict popup with the whole response. A
                      // false result links Facebook directly and shows the error id if linking
                      // fails.
                      if (response.Result.Result)
                      {
                          Core.Game.UI.OpenPopup(PopupId.SocialLinkConflictPopup,
                                                 new SocialLinkConflictContent.SocialData(response, SocialPlatformKind.FB));
                      }
                      else
                      {
                          Core.Game.State.SocialManager.LinkService(SocialPlatformKind.FB)
                              .Then(resp =>
                                    {
                                        if (!resp.Result)
                                        {
                                            Core.Game.UI.Manager.ShowError(resp.ErrorMessageId);
                                        }

                                        return;
                                    });
                      }

                      return;
                  });
    }

    public void OnClick_SelectFBAvatar()
    {
        // Only the social-icon flag changes. The built-in avatar id stays as it was and is still
        // sent as Avatar on Save.
        Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon = true;
        RaisePropertyChanged("UserInfo");
        IsSocialAvatarSelected = true;
        RaisePropertyChanged("IsSocialAvatarSelected");
    }

    public void OnClick_SelectFBName()
    {
        // The social full name is copied as-is and is length-checked only when Save runs.
        PlayerName = SocialName;
        RaisePropertyChanged("PlayerName");
    }

    protected override void DeactivateCore()
    {
        // The tutorial is notified before the base deactivation, whether or not a name was saved.
        Core.Game.UI.Manager.NotifyOnTutorialAction("TutorialSetName");
        base.DeactivateCore();
    }
}
