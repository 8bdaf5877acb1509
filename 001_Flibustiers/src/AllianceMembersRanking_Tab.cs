/*
 * Lists alliance ladder contributors in an infinite scroll, ranked by points. Open sorts the list
 * and passes it to the window. ActivateCore stores the list and rebuilds the scroll, which then
 * calls GetItemCount, GetItemType and GetListItem to fill its rows. Clicking a row opens that
 * player's info tab.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using BelneVo.Shared;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityTools.Threading;

public class AllianceMembersRanking_Tab : AnItemsTab, IContentFiller
{
    [SerializeField]
    private Flibustiers.Client.System.Scripts.Components.GUI.Tabs.GenericBindableWidget _itemPrefab;
    [SerializeField]
    private InfiniteScroll _infiniteScroll;
    private List<AllianceLadderContributorInfo> _list;

    public void Open(AllianceLadderContributorsList list)
    {
        // The sort happens in place on the caller's list, highest points first. For example,
        // points 50, 200 and 120 become 200, 120, 50.
        list.List.Sort(SortByPoints);
        ResetScrollPosition(true);
        OpenWindow(list);
    }

    private int SortByPoints(AllianceLadderContributorInfo c1, AllianceLadderContributorInfo c2)
    {
        // The comparison is reversed (c2 against c1), which gives the descending order.
        return c2.Points.CompareTo(c1.Points);
    }

    protected override void ActivateCore(object data)
    {
        // When history moves backward, activation does nothing, so the previous list and scroll
        // content are kept.
        if (!HistoryMovingForward)
            return;

        // Data of any other type leaves the current list and content untouched.
        if (data != null && data is AllianceLadderContributorsList)
        {
            _list = (data as AllianceLadderContributorsList).List;
            _infiniteScroll.RebuildContent();
        }
    }

    private void ShowPlayerInfo(UserId id)
    {
        Game.UI.GetTab<PlayerInfoTab>(WindowId.PlayerInfo).Open(id);
    }

    /// <summary>
    /// The scroll passes back a recycled row in obj. A new row is instantiated only when there is
    /// none to reuse, and each row is then rebound to the entry at index.
    /// </summary>
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (obj == null)
            obj = Instantiate(_itemPrefab.gameObject);
        var widgetItem = obj.GetComponent<Flibustiers.Client.System.Scripts.Components.GUI.Tabs.GenericBindableWidget>();
        var item = _list[index];
        widgetItem.SetValue("Icon", IconPreloader.LoadAvatar(item.UserShortInfo.UserAvatarInfo, false));
        widgetItem.SetValue("Name", item.UserShortInfo.UserName);
        widgetItem.SetValue("Points", item.Points.ToCommaString());
        // ItsMe flags the local player's own row by comparing the entry's user id with the start
        // user's id.
        widgetItem.SetValue("ItsMe", item.UserId.Equals(Game.State.StartUserInfo.UserId));
        widgetItem.Click = () => ShowPlayerInfo(item.UserShortInfo.UserId);
        return obj;
    }

    public int GetItemCount()
    {
        return _list.Count;
    }

    public int GetItemType(int index)
    {
        // All rows use one layout, so the item type is always 0.
        return 0;
    }
}
