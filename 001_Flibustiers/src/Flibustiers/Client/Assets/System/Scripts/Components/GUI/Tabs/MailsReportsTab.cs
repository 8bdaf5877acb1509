/*
 * Base tab for normal reports in an infinite-scroll pager, with multi-selection for bulk
 * mark-as-read and removal. On its first opening it clears the report cache and loads page 1.
 * After that, new-report and unread-count events reload the data. _checkedList holds the selected
 * report objects: OnCheckChange and SetCheckedAll change it, and the bindable properties read it.
 * The view learns of changes through RaisePropertyChanged or RebindAll. _items holds reports and,
 * when more pages exist, one trailing PageLoaderData.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class MailsReportsTab : AInfinityPagerTab<ReportItem>, IMailsItemsManager
    {
        /// <summary>
        /// Selected item objects; Contains and Remove compare them with Equals.
        /// </summary>
        protected List<object> _checkedList = new List<object>();
        
        [Binding.Bindable]
        private bool NoMessages
        {
            get
            {
                return _items.Count == 0;
            }
        }
        
        /// <summary>
        /// Kept false while OnCheckChange raises notifications, so a binding that writes CheckAll
        /// back at that moment neither checks nor clears everything.
        /// </summary>
        private bool _canCheckBindable = true;
        
        protected override void ActivateCore(object data)
        {
            // Runs only on the first opening; later activations keep the list and the selections.
            if (IsFirstTimeOpened)
            {
                ShowBottomPanel = false;
                Game.State.ReportsManager.ClearCache(ReportsManager.ReportType.normal);
                _checkedList.Clear();
                
                _currentPage = 1;
                _infiniteScroll.RebuildContent();
                RequestData();

                IsFirstTimeOpened = false;
            }
            
            // Both subscriptions are bounded by Lifetime, and each event reloads through
            // RequestData.
            Game.State.ReportsManager.ListenUnreadReportsChanged(Lifetime, OnUnreadReportChanged);
            Game.State.ReportsManager.ListenNewReportAdded(Lifetime, OnReportsChanged);
            
            base.ActivateCore(data);
        }

        void OnReportsChanged(ulong reportId, ReportsManager.ReportType type)
        {
            RequestData();
        }

        void OnUnreadReportChanged()
        {
            RequestData();
        }
        
        public override uint GetNotificationsCount()
        {
            return Game.State.ReportsManager.UnreadReports;
        }

        /// <summary>
        /// startIndex is (page − 1) × page size; for example, page 2 with 10 per page gives 10. The
        /// list is rebuilt from the whole cache after the reply.
        /// </summary>
        public override void RequestData()
        {            
            int count = _itemsPerPage;
            var startIndex = _currentPage * _itemsPerPage - _itemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.normal, startIndex, count)
                .Then(o =>
                {
                    _items.Clear();
                    Game.State.ReportsManager.PersonalReportsCache.ForEach(item => { _items.Add(item); });

                    if (o.HasMore)
                    {
                        _items.Add(new PageLoader.PageLoaderData());
                    }

                    _infiniteScroll.RefreshContent();
                    
                    RebindAll();
                });
        }

        protected override void InitItem(ReportItem item, int index)
        {
            var data = _items[index];
            item.Init(data, ItemIsChecked(data), false);
            item.OnCheckedChanged = isChecked => { OnCheckChange(data, isChecked); };
        }

        /// <summary>
        /// Returns 0 only for items whose exact type is ReportWrapperWithId; every other item, such
        /// as the loader, returns 1.
        /// </summary>
        public override int GetItemType(int index)
        {
            return _items[index].GetType() == typeof(ReportWrapperWithId) ? 0 : 1; 
        }

        #region IMailsItemsManager

        [Binding.Bindable]
        public bool ShowBottomPanel { get; set; }
        
        [Binding.Bindable]
        public bool CheckAll
        {
            get
            {
                // True only when every non-loader item is checked and at least one is.
                return _checkedList.Count == CountInList && _checkedList.Count > 0;
            }
            set
            {
                if (!_canCheckBindable)
                {
                    return;
                }
                // Unchecking with nothing selected is a no-op, which avoids a needless rebind.
                if (!value && _checkedList.Count > 0)
                {
                    SetCheckedAll(value);                    
                }

                if (value)
                {
                    SetCheckedAll(value);
                }                
            }
        }

        /// <summary>
        /// Counts the items without the loader entry, matching what SetCheckedAll selects.
        /// </summary>
        public int CountInList
        {
            get
            {
                return _items.Where(item => !(item is PageLoader.PageLoaderData)).Count();
            }
        }

        [Binding.Bindable]
        public string CheckedCount
        {
            get { return _checkedList.Count.ToString();  }
        }

        [Binding.Bindable]
        public bool CanMarkAsRead
        {
            // True when any checked report is unread.
            get { return _checkedList.Any(item => !(item as ReportWrapperWithId).IsRead); }
        }

        [Binding.Bindable]
        public bool CanRemove
        {
            get { return _checkedList.Count > 0; }
        }        

        /// <summary>
        /// Adds or removes target without duplicates. A null target changes nothing but still
        /// raises the notifications. The bottom panel is shown once anything is checked but is not
        /// hidden here when the list empties; Cancel hides it.
        /// </summary>
        public void OnCheckChange(object target, bool isChecked)
        {
            if (target != null)
            {
                if (!_checkedList.Contains(target) && isChecked)
                {
                    _checkedList.Add(target);
                }

                if (_checkedList.Contains(target) && !isChecked)
                {
                    _checkedList.Remove(target);
                }
            }

            if (_checkedList.Count > 0)
            {
                ShowBottomPanel = true;
            }

            _canCheckBindable = false;
            
            RaisePropertyChanged("ShowBottomPanel");
            RaisePropertyChanged("CheckedCount");
            RaisePropertyChanged("CheckAll");
            RaisePropertyChanged("CanMarkAsRead");
            RaisePropertyChanged("CanRemove");
            
            _canCheckBindable = true;
        }

        public bool ItemIsChecked(object target)
        {
            // A target that is not a ReportWrapperWithId becomes null before the lookup.
            return _checkedList.Contains(target as ReportWrapperWithId);
        }

        /// <summary>
        /// True replaces the selection with every item except nulls and the loader; false empties
        /// it. Both then redraw the rows.
        /// </summary>
        public void SetCheckedAll(bool chackAll)
        {
            if (chackAll)
            {
                _checkedList.Clear();
                _items.ForEach(item =>
                {
                    if (item != null && !(item is PageLoader.PageLoaderData))
                    {
                        _checkedList.Add(item as ReportWrapperWithId);
                    }
                });
            }
            else
            {
                _checkedList.Clear();
            }

            RebindAll();
            _infiniteScroll.RefreshContent();
        }

        /// <summary>
        /// Sends only the ids of unread checked reports. On success it flags all checked reports as
        /// read locally and clears the selection. With nothing unread it just clears the selection
        /// without a request.
        /// </summary>
        public void MarkAsRead()
        {
            var unreadReportsIds = new List<ulong>();
            
            for(int i = _checkedList.Count - 1; i >=0; i--)
            {
                var report = _checkedList[i] as ReportWrapperWithId;

                if (report.IsRead)
                {
                    continue;
                }

                unreadReportsIds.Add(report.ReportId);
            }

            if (unreadReportsIds.Count > 0)
            {
                Game.State.ReportsManager.MarkReportsAsRead(unreadReportsIds)
                    .Then(ack =>
                    {
                        if (ack.Result)
                        {
                            _checkedList.ForEach(item =>
                            {
                                (item as ReportWrapperWithId).IsRead = true;
                            });
                            _checkedList.Clear();
                            RebindAll();
                            _infiniteScroll.RefreshContent();
                        }
                    });
            }
            else
            {
                _checkedList.Clear();
                RebindAll();
                _infiniteScroll.RefreshContent();
            }
        }
        
        /// <summary>
        /// Deletes the checked reports by id. On success it only clears the selection; _items
        /// itself is left as is.
        /// </summary>
        public void Remove()
        {
            var listToRemove =  _checkedList.Select(report => (report as ReportWrapperWithId).ReportId).ToList();
            Game.State.ReportsManager.DeleteReports(listToRemove, ReportsManager.ReportType.normal)            
                .Then(ack =>
                {
                    if (ack.Result)
                    {
                        _checkedList.Clear();

                        RebindAll();
                        _infiniteScroll.RefreshContent();
                    }
                });           
        }

        public void Cancel()
        {         
            ShowBottomPanel = false;
            // Goes through the CheckAll setter, so any selection is cleared.
            CheckAll = false;
            RebindAll();
        }

        #endregion
               
    }
}
