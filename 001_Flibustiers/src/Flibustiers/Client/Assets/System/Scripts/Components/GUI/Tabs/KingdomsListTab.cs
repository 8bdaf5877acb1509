/*
 * Fills an infinite scroll with one GenericKingdomInfoWidget per kingdom from the kingdom list
 * request, each wrapped together with its list position.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class KingdomsListTab : ATab, IContentFiller
    {
		[SerializeField]
		private InfiniteScroll _infiniteScroll;

		[SerializeField]
		private GenericKingdomInfoWidget _itemPrefab;

	    private List<KingdomInfoCropped> _kingdomsList = new List<KingdomInfoCropped>();

	    protected override void ActivateCore(object data)
	    {
			// When returning through history, the list loaded earlier is kept and no new request
			// is sent.
			if(!HistoryMovingForward)
				return;
	        Flibustiers.Client.Assets.System.Core.Game.State.KingdomsMapManager.GetKingdomsList().Then(
				result => {
					_kingdomsList = result.List;
					_infiniteScroll.RebuildContent();
				});
	    }

		public int GetItemCount()
		{
			return _kingdomsList.Count;
		}

		public int GetItemType(int index)
		{
			// There is a single item type, so every row uses the same prefab.
			return 0;
		}

		public GameObject GetListItem(int index, int itemType, GameObject obj)
	    {
	        // Reuses the recycled object when the scroll passes one in.
	        obj = obj ?? Object.Instantiate(_itemPrefab.gameObject);
		    var itemComponent = obj.GetComponent<GenericKingdomInfoWidget>();
		    var info = new KingdomInfoCroppedEx(_kingdomsList[index], index);
			itemComponent.Init(info, false);
			itemComponent.gameObject.SetActive(true);
			return obj;
	    }
    }
}
