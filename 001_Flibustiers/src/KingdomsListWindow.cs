/*
 * Shows all kingdoms in one scroll, grouped under localized headers into those the user can
 * migrate to and those they cannot, and offers a support mail link. Open requests the kingdom list
 * and fills _availableKingdoms with header strings and wrapped kingdoms, each mapped to its
 * availability. It then builds the scroll, and a coroutine reorders the map so available entries
 * come first before refreshing. The IContentFiller methods read the map's keys by position and
 * tell headers from kingdoms by their type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class KingdomsListWindow : TopWindow, IContentFiller
{
	[SerializeField]
	private InfiniteScroll _infiniteScroll;

    Dictionary<object, bool> _availableKingdoms = new Dictionary<object, bool>();

    [SerializeField] private GenericBindableWidget _separatorItemPrefab;

    [SerializeField]
    private GenericKingdomInfoWidget _itemPrefab;

    /// <summary>
    /// Compared with kingdom ids in GetListItem to decide which row is expanded; a widget's
    /// callback sets it.
    /// </summary>
    private int _detailedKingdomInfoIndex = int.MinValue;

    public void Open()
    {
        Game.State.KingdomsMapManager.GetKingdomsList().Then(result =>
        {
            _availableKingdoms.Clear();
            var isAvailableKingdomsAdded = false;
            var isNotAvailableKingdomsAdded = false;
            result.List.ForEach(k =>
            {
                // A kingdom is available when it has no migrate reasons. Each header is added only
                // once, just before the first kingdom of its group, and carries that group's
                // value.
                var isAvailable = Game.State.KingdomsMapManager.GetCantMigrateReasonList(k).ToList().Count == 0;
                if (isAvailable && !isAvailableKingdomsAdded)
                {
                    _availableKingdoms.Add(ScriptLocalization.Get("LimboCanMigrate"), true);
                    isAvailableKingdomsAdded = true;
                }
                if (!isAvailable && !isNotAvailableKingdomsAdded)
                {
                    _availableKingdoms.Add(ScriptLocalization.Get("LimboCantMigrate"), false);
                    isNotAvailableKingdomsAdded = true;
                }
                _availableKingdoms.Add(new KingdomInfoCroppedEx(k, result.List.IndexOf(k)), isAvailable);
            });
			// The coroutine yields before sorting, so RebuildContent below first draws the
			// unsorted order.
			Game.CoroutineProvider.StartCoroutine(SortDictionary());
            _infiniteScroll.RebuildContent();
        });
        base.Open();
    }

    public void MailTo()
    {
        // User id, native kingdom and build version come first in the body. The subject and the
        // body are escaped separately.
        var body = MyEscapeURL("Game ID:" + Game.State.StartUserInfo.UserId.Id
                               + ", Kingdom:" + Game.State.StartUserInfo.NativeKingdomId
                               + ", Version:" + SettingsHelper.BuildVersion + "\r\n"
                               + ScriptLocalization.MailBodyDefaultText + "\r\n\r\n");

        Application.OpenURL("mailto:" + SettingsHelper.SupportMail + "?subject=" + MyEscapeURL(ScriptLocalization.AskQuestion_Subject) + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        // EscapeDataString also escapes characters like & and ?, so text containing them stays
        // inside its mailto query field.
        return Uri.EscapeDataString(url);
    }

    private IEnumerator SortDictionary()
    {
        yield return null;
        yield return null;
        // OrderByDescending is stable. For example, [CantMigrate header, A, CanMigrate header, B,
        // C] with only B available becomes [CanMigrate header, B, CantMigrate header, A, C].
        _availableKingdoms = _availableKingdoms.OrderByDescending(pair => pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
		_infiniteScroll.RefreshContent();
    }

	public int GetItemCount()
	{
		return _availableKingdoms.Keys.ToArray().Length;
	}

	public int GetItemType(int index)
	{
		// Header strings give type 1 and kingdoms give type 2. GetListItem returns an item of any
		// other type unchanged.
		if (_availableKingdoms.Keys.ToArray()[index] is string)
		{
			return 1;
		}
		if (_availableKingdoms.Keys.ToArray()[index] is KingdomInfoCroppedEx)
		{
			return 2;
		}
		return 0;
	}

	public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (itemType == 1)
        {
            obj = obj ?? Instantiate(_separatorItemPrefab.gameObject);
            var item = obj.GetComponent<GenericBindableWidget>();
            item.SetValue("Text", _availableKingdoms.Keys.ToArray()[index].ToString());
            item.MakeBindReadyAndRebindAll();
        }
        else if (itemType == 2)
        {
            obj = obj ?? Instantiate(_itemPrefab.gameObject);
            var item = obj.GetComponent<GenericKingdomInfoWidget>();
            var info = _availableKingdoms.Keys.ToArray()[index] as KingdomInfoCroppedEx;
            if (info != null)
            {
                // A widget is expanded when its kingdom id equals the stored one. Choosing a
                // kingdom stores its id and schedules a refresh through the dispatcher, so every
                // visible row is redrawn.
                item.Init(info, _detailedKingdomInfoIndex == info.Info.KingdomId, kingdomIndex =>
                                                                                       {
                                                                                           _detailedKingdomInfoIndex = kingdomIndex;
                                                                                           UnityTools.Threading.UnityDispatcher.Instance.DispatchLater(_infiniteScroll.RefreshContent);
                                                                                       });
                item.gameObject.SetActive(true);
            }
        }
        return obj;
    }
}
