/*
 * Chat-rules prompt that reports the answer through the Data callback passed to Show. Accepting
 * persists ChatRulesIsAccepted = 1 in PlayerPrefs before closing. The empty OnBackClick means the
 * back action cannot dismiss it without an answer.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using System;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
  public class ChatRulesContent : PopupContent
  {
    private ChatRulesContent.Data _data;

    protected override void Show(object data)
    {
      if (data == null || !(data is ChatRulesContent.Data))
        return;
      this._data = (ChatRulesContent.Data) data;
      base.Show(data);
    }

    public void OnAcceptClick()
    {
      PlayerPrefs.SetInt("ChatRulesIsAccepted", 1);
      PlayerPrefs.Save();
      this.CloseSelf();
      // The callback runs after CloseSelf, so the caller sees the popup already closing.
      this._data._popupResult(true);
    }

    public void OnDeclineClick()
    {
      this.CloseSelf();
      this._data._popupResult(false);
    }

    public override void OnBackClick()
    {
    }

    public class Data
    {
      public Action<bool> _popupResult;
    }
  }
}
