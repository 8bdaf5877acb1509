/*
 * Rebuilds the campaign chapter list each time the tab activates. It clears the container, moves
 * it back to the origin, then spawns one prefab instance for each claimed chapter and one for the
 * current chapter.
 */
using System.Collections.Generic;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Core = Flibustiers.Client.Assets.System.Core;

public class CampaignChapterTab : AnItemsTab
{
	[SerializeField]
	private CampaignChapterItem _chapterPrefab;

	private List<CampaignChapterItem> _chapterItemList;

	protected override void ActivateCore(object data)
	{
		SetTitleKey("Campaign/С_Campaign_Name");
		ClearContainer(_itemsContainer);
		_itemsContainer.localPosition = Vector3.zero;
		_chapterItemList = new List<CampaignChapterItem>();
		SpawnChapteritems();
	}

	private void SpawnChapteritems()
	{
		var chapters = new List<ChapterState>();
		chapters.AddRange(Core.Game.State.CampaignManager.State.ClaimedChapters);
		// The current chapter is added last, so its index equals the claimed count. A null entry
		// is skipped but still uses up an index, which leaves a gap in the indices.
		chapters.Add(Core.Game.State.CampaignManager.State.CurrentChapter);
		for (int i = 0; i < chapters.Count; i++)
		{
			if (chapters[i] == null)
			{
				continue;
			}

			var item = Instantiate(_chapterPrefab, _itemsContainer);
			item.gameObject.SetActive(true);
			item.Init(chapters[i], i);
			_chapterItemList.Add(item);
		}
	}
}
