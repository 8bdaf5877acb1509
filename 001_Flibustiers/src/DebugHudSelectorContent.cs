/*
 * Debug selector of the HUD kind. Three bound bools act as radio options over one value stored in
 * PlayerPrefs, which defaults to Mobile. Switching an option on writes both Game.DebugHudKind and
 * the saved preference. Init must be called before the bindings are live.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using Binding;

public class DebugHudSelectorContent : APropertyBindableBehaviour
{
  private const string KIND_KEY = "DEBUG_HUD_KIND";

  private HudKind _hudKind
  {
    get
    {
      // Falls back to HudKind.Mobile when nothing has been stored.
      int defaultHudKind = (int)HudKind.Mobile;
      return (HudKind) PlayerPrefs.GetInt("DEBUG_HUD_KIND", defaultHudKind);
    }
    set
    {
      PlayerPrefs.SetInt("DEBUG_HUD_KIND", (int) value);
      PlayerPrefs.Save();
    }
  }

  [Bindable]
  private bool IsMobile
  {
    get => this._hudKind == HudKind.Mobile;
    set
    {
      // Switching an option off does nothing; only the option switched on changes the stored kind.
      if (!value)
        return;
      this._hudKind = Game.DebugHudKind = HudKind.Mobile;
    }
  }

  [Bindable]
  private bool IsStandalone
  {
    get => this._hudKind == HudKind.Standalone;
    set
    {
      if (!value)
        return;
      this._hudKind = Game.DebugHudKind = HudKind.Standalone;
    }
  }

  [Bindable]
  private bool IsWebGl
  {
    get => this._hudKind == HudKind.WebGl;
    set
    {
      if (!value)
        return;
      this._hudKind = Game.DebugHudKind = HudKind.WebGl;
    }
  }

  public void Init()
  {
    MakeBindReadyAndRebindAll();
  }
}
