/*
 * Profile tab whose bindable getters read almost everything straight from the global game state:
 * names, avatar, influence, city, hero, coordinates and alliance. Values are recomputed on each
 * rebind instead of cached. TimeInGame is the exception: it is fetched from the server on
 * activation and pushed with RaisePropertyChanged when the reply arrives. Button handlers open
 * popups or other tabs. The rename popups refresh only the affected property on close, while the
 * avatar popup triggers a full rebind.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Citadel_ProfileTab : ATab
{
  [Bindable]
  private AsyncSprite PlayerIcon
  {
    get
    {
      // Loads the game avatar only when the social icon is off; otherwise it returns null and
      // PlayerFBIcon supplies the picture.
      return !Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon ? IconPreloader.LoadAvatar(Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.UserAvatarInfo, false) : null;
    }
  }

  [Bindable]
  private UserInfoCropped UserInfo
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo;
    }
  }

  [Bindable]
  private string PlayerFBIcon
  {
    get
    {
      // Gives the profile photo URL only while Facebook is linked; otherwise null.
      return !Flibustiers.Client.Assets.System.Core.Game.State.SocialManager.IsFacebookLinked ? null : Flibustiers.Client.Assets.System.Core.Game.State.SocialManager.ProfilePhotoUrl;
    }
  }

  [Bindable]
  private bool UseSocialIcon
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon;
    }
  }

  [Bindable]
  private string PlayerName
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.PlayerName;
    }
  }

  [Bindable]
  private string Influence
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.Inventory.Influence.Count.ToCommaString();
    }
  }

  /// <summary>
  /// The only stored bindable; it stays empty until the online-time reply arrives.
  /// </summary>
  [Bindable]
  private string TimeInGame { get; set; }

  [Bindable]
  private AsyncSprite CityIcon
  {
    get
    {
      // The icon key is the cell id of the citadel building.
      return IconPreloader.LoadIcon(Flibustiers.Client.Assets.System.Core.Game.State.City.GetCellId(BuildingType.Citadel));
    }
  }

  [Bindable]
  private string CityName
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.CityName;
    }
  }

  [Bindable]
  private string KingdomName
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.GetKingdomName();
    }
  }

  [Bindable]
  private string PalacesLevel
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Citadel).ToString();
    }
  }

  [Bindable]
  private string Coordinates
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.MapManager.Context.User.Location.ToString();
    }
  }

  [Bindable]
  private AsyncSprite HeroIcon
  {
    get
    {
      return IconPreloader.LoadHeroAvatar(Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo);
    }
  }

  [Bindable]
  private string HeroName
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo.NameInfo.Name;
    }
  }

  [Bindable]
  private string HeroLevel
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo.Level.ToString();
    }
  }

  [Bindable]
  private AllianceBanner Banner
  {
    get
    {
      // With no alliance, the banner is null, the name is empty and InAlliance is false.
      return Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo == null ? null : Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo.AllianceBanner;
    }
  }

  [Bindable]
  private string ClanName
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo == null ? string.Empty : Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo.GetNameWithTag();
    }
  }

  [Bindable]
  private bool InAlliance
  {
    get
    {
      return Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo != null;
    }
  }

  public override void Open()
  {
    CityCellId cellId = Flibustiers.Client.Assets.System.Core.Game.State.City.GetCellId(BuildingType.Citadel);
    // Cleared on each open so an earlier value is not shown before the new reply.
    this.TimeInGame = string.Empty;
    this.OpenWindow(cellId);
  }

  protected override void ActivateCore(object data)
  {
    // The request is asynchronous, so the rebind below runs first with the empty string, and only
    // TimeInGame is refreshed when the reply comes.
    Flibustiers.Client.Assets.System.Core.Game.Rpc.GetUserOnlineTime(Void.Instance).Then(time =>
    {
      this.TimeInGame = time.SecondsOnline.ToTimeString(false);
      // The string must match the property name exactly, or the view is not updated.
      this.RaisePropertyChanged("TimeInGame");
    });
    this.MakeBindReadyAndRebindAll();
  }

  public void ChangePlayerName()
  {
    Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.UserChangeNamePopup, new UserChangeNameContent.Data()
    {
      OnCloseEvent = () => this.RaisePropertyChanged("PlayerName")
    });
  }

  public void ChangeUserpic()
  {
    // A new avatar affects PlayerIcon, UseSocialIcon and PlayerFBIcon, so everything is rebound
    // instead of one property.
    Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.UserChangeAvatarPopup, new UserChangeAvatarContent.Data()
    {
      OnCloseEvent = () => this.MakeBindReadyAndRebindAll()
    });
  }

  public void ChangeCityName()
  {
    Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.CityChangeNamePopUp, new CityChangeNameContent.Data()
    {
      OnCloseEvent = () => this.RaisePropertyChanged("CityName")
    });
  }

  public void ChangeSkin()
  {
  }

  public void ShowHeroInfo()
  {
    Flibustiers.Client.Assets.System.Core.Game.UI.GetTab(WindowId.HeroHouseWide, 1).Open();
  }

  public void ShowMyAllianceTab()
  {
    // Passes the current alliance info as the tab's open data.
    Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<Alliance_MyAllianceTab>(WindowId.Alliance, 0).Open((object) Flibustiers.Client.Assets.System.Core.Game.State.AlliancesManager.UserAllianceInfo);
  }

  public void ShowAlliancesListTab()
  {
    Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<Alliance_ListTab>(WindowId.AllianceCreate, 1).Open();
  }

  public void GoToCoordinates()
  {
  }
}
