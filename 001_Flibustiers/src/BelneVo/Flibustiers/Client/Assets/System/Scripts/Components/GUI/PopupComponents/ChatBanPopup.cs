/*
 * Picks a chat-ban duration for the author of one message. Show stores the message, destroys the
 * previous item widgets and builds one toggle widget per hour count in the game consts'
 * ChatBanDurations_Hours. Each widget's GameObject is mapped to its hours in _items. The first
 * duration starts selected, and any toggle switched on updates _selectedHours through
 * OnHoursSelect. OnBanClick passes the user id and the selected hours to the moderation manager
 * and closes all popups.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
  public class ChatBanPopup : PopupContent
  {
    [SerializeField]
    private Transform _itemsContainer;
    [SerializeField]
    private GenericBindableWidget _itemPrefab;
    private int _selectedHours;
    private ChatMessageEntry _message;
    private Dictionary<GameObject, int> _items = new Dictionary<GameObject, int>();

    protected override void Show(object data)
    {
      if (data == null || !(data is ChatMessageEntry))
        return;
      this._message = (ChatMessageEntry) data;
      this.Init();
      base.Show(data);
    }

    private void Init()
    {
      this.ClearButtonsContainer();
      this.FillItems();
    }

    private void ClearButtonsContainer()
    {
      foreach (Transform transform in this._itemsContainer)
      {
        // Destroy only takes effect at the end of the frame, so deactivating first hides the old
        // item at once.
        transform.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(transform.gameObject);
      }
    }

    private void FillItems()
    {
      // Old keys refer to widgets destroyed above, so the map is rebuilt from scratch.
      this._items.Clear();
      bool hasPreselected = false;
      foreach (int hour in Game.Data.GetGameConsts().ChatBanDurations_Hours)
      {
        GenericBindableWidget instance = UnityEngine.Object.Instantiate<GenericBindableWidget>(this._itemPrefab, this._itemsContainer);
        Toggle componentInChildren = instance.GetComponentInChildren<Toggle>();
        // Only the first duration is preselected. With an empty list, _selectedHours keeps its
        // previous value, which is 0 on the first show.
        if (!hasPreselected)
        {
          this._selectedHours = hour;
          componentInChildren.isOn = true;
          hasPreselected = true;
        }
        componentInChildren.onValueChanged.AddListener(b =>
        {
          // Only a toggle turning on changes the selection; the matching off event is ignored.
          if (!b)
            return;
          this.OnHoursSelect(instance.gameObject);
        });
        instance.SetValue("Value", this.GetHourStr(hour));
        instance.gameObject.SetActive(true);
        instance.MakeBindReadyAndRebindAll();
        this._items.Add(instance.gameObject, hour);
      }
    }

    private string GetHourStr(int h)
    {
      // Hours go through a TimeSpan, so 48 becomes a span of 2 days before formatting.
      return new TimeSpan(h, 0, 0).ToTimeString();
    }

    public void OnHoursSelect(GameObject sender)
    {
      // A sender that is not one of the built items leaves the selection unchanged.
      if (!this._items.ContainsKey(sender))
        return;
      this._selectedHours = this._items[sender];
    }

    public void OnBanClick()
    {
      Game.State.ModerationManager.BanUser(_message.UserId, _selectedHours);
      Game.UI.Popups.CloseAll(this);
    }
  }
}
