/*
 * A scroll list whose items come from the IContentFiller above it (on this object or a parent):
 * the filler gives the item count, each index's item type and the item object, which is handed
 * back for reuse while the index keeps its type. A list first fills when it starts. Refresh re-asks
 * the filler for every item and keeps the position; Rebuild drops every item first and starts at
 * the top.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class InfiniteScroll : ScrollRect
{
	public enum ListAnchor
	{
		Beginning,
		Middle,
		End
	}

	public class ScrollPosition
	{
		public int scrolToIndex;
		public float contentOffset;
	}

	private readonly List<GameObject> _items = new List<GameObject>();
	private readonly List<int> _itemTypes = new List<int>();
	private readonly List<Action> _initializedListeners = new List<Action>();
	private IContentFiller _filler;
	private int _firstIndex;
	private float _contentOffset;

	public bool Initialized { get; private set; }

	/// <summary>Set to have every item filled again on the next frame.</summary>
	public bool MarkForRefresh { get; set; }

	public float ViewportPosition
	{
		get { return _contentOffset; }
	}

	public void Initialize()
	{
		if (Initialized)
			return;
		_filler = GetComponentInParent<IContentFiller>();
		Initialized = true;
		foreach (var listener in _initializedListeners.ToArray())
			listener();
	}

	public void ListenInfiniteScrollInitialized(Lifetime lifetime, Action listener)
	{
		if (Initialized)
		{
			listener();
			return;
		}
		LifetimeUtls.Add(_initializedListeners, lifetime, listener);
	}

	public void RefreshContent()
	{
		Fill();
	}

	public void RefreshContent(int index)
	{
		Fill();
		GoToListItem(index);
	}

	public void RefreshContent(ScrollPosition position)
	{
		Fill();
		GoToListItem(position.scrolToIndex);
		_contentOffset = position.contentOffset;
	}

	public void RefreshContent(int index, float contentOffset)
	{
		RefreshContent(new ScrollPosition { scrolToIndex = index, contentOffset = contentOffset });
	}

	public void RebuildContent()
	{
		foreach (var item in _items)
		{
			if (item != null)
				Object.Destroy(item);
		}
		_items.Clear();
		_itemTypes.Clear();
		RefreshContent(0);
	}

	public ScrollPosition SaveScrollPosition()
	{
		return new ScrollPosition { scrolToIndex = _firstIndex, contentOffset = _contentOffset };
	}

	/// <summary>Nothing is drawn, so every item that exists counts as visible.</summary>
	public List<int> GetVisibleIndexList()
	{
		var result = new List<int>(_items.Count);
		for (var i = 0; i < _items.Count; i++)
			result.Add(i);
		return result;
	}

	public float GetItemPosition(int index, out float size)
	{
		size = 0f;
		if (index < 0 || index >= _items.Count)
			return 0f;
		var rect = _items[index].GetComponent<RectTransform>();
		if (rect == null)
			return 0f;
		size = rect.rect.height;
		return -rect.localPosition.y;
	}

	public void ScrollToListItem(int index, ListAnchor anchor, float offsetWithinElement = 0f, float speed = 0f, Action onCompleted = null)
	{
		GoToListItem(index);
		if (onCompleted != null)
			onCompleted();
	}

	public void GoToListItem(int index)
	{
		_firstIndex = Mathf.Clamp(index, 0, Mathf.Max(0, _items.Count - 1));
		_contentOffset = 0f;
		StopMovement();
	}

	/// <summary>A list nobody has filled yet asks its filler when it starts.</summary>
	private void Start()
	{
		if (!Initialized)
			Fill();
	}

	private void Update()
	{
		if (!MarkForRefresh)
			return;
		MarkForRefresh = false;
		Fill();
	}

	private void Fill()
	{
		Initialize();
		var count = _filler != null ? _filler.GetItemCount() : 0;
		Transform parent = content != null ? content : transform;
		for (var i = 0; i < count; i++)
		{
			var type = _filler.GetItemType(i);
			GameObject reused = null;
			if (i < _items.Count)
			{
				if (_itemTypes[i] == type)
					reused = _items[i];
				else if (_items[i] != null)
					Object.Destroy(_items[i]);
			}

			var item = _filler.GetListItem(i, type, reused);
			if (item != reused)
				item.transform.SetParent(parent, false);
			item.SetActive(true);

			if (i < _items.Count)
			{
				_items[i] = item;
				_itemTypes[i] = type;
			}
			else
			{
				_items.Add(item);
				_itemTypes.Add(type);
			}
		}

		for (var i = _items.Count - 1; i >= count; i--)
		{
			if (_items[i] != null)
				Object.Destroy(_items[i]);
			_items.RemoveAt(i);
			_itemTypes.RemoveAt(i);
		}
	}
}
