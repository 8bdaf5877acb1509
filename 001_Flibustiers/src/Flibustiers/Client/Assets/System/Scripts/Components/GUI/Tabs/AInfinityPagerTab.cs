/*
 * Base for tabs that act as an IContentFiller for an InfiniteScroll backed by _items. Item type 0
 * is built from _itemPrefab and type 1 from a page-loader prefab. Clicking the loader advances
 * _currentPage and calls RequestData, which does nothing in this class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public abstract class AInfinityPagerTab<TItem> : ATab, IContentFiller
    {
        [SerializeField] protected Transform _itemsContainer;
        [SerializeField] protected InfiniteScroll _infiniteScroll;
        [SerializeField] protected PageLoader _pageLoader;
        private PageLoader _loader;
        [SerializeField] protected TItem _itemPrefab;

        protected int _currentPage = 1;
        protected int _itemsPerPage = 20;
        protected List<object> _items = new List<object>();
        protected bool _isLoading = false;

        protected override void ActivateCore(object data)
        {
            MakeBindReadyAndRebindAll();
        }

        public virtual void RequestData()
        {
        }

        protected virtual void InitItem(TItem item, int index)
        {
        }

        protected void RemoveLoaderFromList()
        {
            // Matches the exact runtime type, so subclasses of PageLoaderData are not removed.
            _items.RemoveAll(o => o.GetType() == typeof(PageLoader.PageLoaderData));
        }

        protected virtual void InitLoader(PageLoader loader)
        {
            _loader = loader;
            // Replaces any earlier click handler on a recycled loader; a click increments the page
            // before RequestData runs, so page 1 becomes page 2.
            loader.OnClick = () =>
            {
                _currentPage++;
                RequestData();
            };
            loader.gameObject.SetActive(true);
            // _isLoading is read only when the view is built, so a later change shows only after
            // another GetListItem call.
            loader.SetLoadingState(_isLoading);
            loader.MakeBindReadyAndRebindAll();
        }

        public virtual GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            switch (itemType)
            {
                case 0:
                    // TItem is cast to MonoBehaviour to reach its GameObject.
                    obj = obj ?? Instantiate((_itemPrefab as MonoBehaviour).gameObject);
                    InitItem(obj.GetComponent<TItem>(), index);
                    break;
                case 1:
                    obj = obj ?? Instantiate(_pageLoader.gameObject);
                    InitLoader(obj.GetComponent<PageLoader>());
                    break;
            }

            return obj;
        }

        public virtual int GetItemCount()
        {
            return _items.Count;
        }

        public virtual int GetItemType(int index)
        {
            // Always 0 in this class, so the loader branch in GetListItem is reached only when a
            // subclass returns 1.
            return 0;
        }
    }
}
