/*
 * Fills an InfiniteScroll below it from callbacks handed over by Init, for a screen that feeds
 * more than one scroll.
 */
using System;
using UnityEngine;

public class InfiniteScrollFiller : MonoBehaviour, IContentFiller
{
	[SerializeField]
	private InfiniteScroll _infiniteScroll;

	private Func<int, int, GameObject, GameObject> _getListItem;
	private Func<int> _getItemCount;
	private Func<int, int> _getItemType;

	public InfiniteScroll InfiniteScroll
	{
		get { return _infiniteScroll; }
	}

	public void Init(Func<int, int, GameObject, GameObject> getListItem, Func<int> getItemCount, Func<int, int> getItemType)
	{
		_getListItem = getListItem;
		_getItemCount = getItemCount;
		_getItemType = getItemType;
	}

	public GameObject GetListItem(int index, int itemType, GameObject obj)
	{
		return _getListItem(index, itemType, obj);
	}

	public int GetItemCount()
	{
		return _getItemCount != null ? _getItemCount() : 0;
	}

	public int GetItemType(int index)
	{
		return _getItemType(index);
	}
}
