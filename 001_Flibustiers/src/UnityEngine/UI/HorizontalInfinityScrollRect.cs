/*
 * Shows a looping horizontal strip of item instances over a list of data entries, reusing a fixed
 * number of instances rather than one per entry. Initialize stores the list and callback, and
 * FillItems builds an odd-count row centred on x = 0. Dragging, DragToNext and DragToPrev shift
 * every child's x through ApplyDragDelta. That method moves an item that leaves one side of the
 * view to the other end and gives it the neighbouring entry. When a drag ends, GetSnapTarget picks
 * the child nearest x = 0 and reports its list index, and Update eases the row until that child
 * sits at 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalInfinityScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// Its direct children are the item instances, and sibling order must follow left-to-right
        /// order, because first and last child are treated as the row's ends.
        /// </summary>
        [SerializeField]
        private RectTransform m_Content;
        /// <summary>
        /// View bounds decide when an item is recycled and how many items FillItems builds.
        /// </summary>
        [SerializeField]
        private RectTransform m_RectTransform;
        [SerializeField]
        private InfinityScrollContent m_ContentPrefab;
        /// <summary>
        /// The x component is the item width used for spacing, centring and the
        /// DragToNext/DragToPrev step.
        /// </summary>
        [SerializeField]
        private Vector2 m_ItemSize;
        [SerializeField]
        private float m_HorizontalSpacing;

        /// <summary>
        /// Receives a list index from IndexOf, which is -1 if the entry is not in the list.
        /// </summary>
        private Action<int> _onItemSelected;
        private List<InfinityScrollData> _data;
        private bool m_Dragging;
        /// <summary>
        /// Read only by FillItems to choose which entry lands in the centre.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Last pointer position, so each OnDrag applies only the movement since the previous
        /// event.
        /// </summary>
        private Vector2 m_currentPoint;
        /// <summary>
        /// Child being eased to x = 0 by Update; null means no snap is running.
        /// </summary>
        private RectTransform m_TargetSnap;

        public RectTransform content
        {
            get
            {
                return m_Content;
            }
            set
            {
                m_Content = value;
            }
        }

        public RectTransform ViewRectTransform
        {
            get
            {
                return m_RectTransform;
            }
            set
            {
                m_RectTransform = value;
            }
        }

        public InfinityScrollContent contentPrefab
        {
            get
            {
                return m_ContentPrefab;
            }
            set
            {
                m_ContentPrefab = value;
            }
        }

        public Vector2 ItemSize
        {
            get
            {
                return m_ItemSize;
            }
            set
            {
                m_ItemSize = value;
            }
        }

        public float HorizontalSpacing
        {
            get
            {
                return m_HorizontalSpacing;
            }
            set
            {
                m_HorizontalSpacing = value;
            }
        }

        public override bool IsActive()
        {
            // Drags are ignored until a content RectTransform is assigned.
            return base.IsActive() && m_Content != null;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }
            m_currentPoint = eventData.position;
            // Cancels any running snap and blocks Update, so easing does not fight the pointer.
            m_TargetSnap = null;
            m_Dragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }

            // Only the x part of this delta is used by ApplyDragDelta.
            Vector2 delta = eventData.position - m_currentPoint;
            m_currentPoint = eventData.position;

            ApplyDragDelta(delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Has no IsActive check. It needs at least one child and a prior Initialize, since
            // GetSnapTarget reads child 0 and invokes _onItemSelected.
            m_Dragging = false;
            m_TargetSnap = GetSnapTarget();
        }

        public void DragToNext()
        {
            // Shifts left by the item width without spacing. With width 200 and spacing 20, the
            // next item moves from 220 to 20 and the old centre to -200, so the next item becomes
            // the snap target. The null argument is never read by OnEndDrag.
            ApplyDragDelta(new Vector2(-m_ItemSize.x, 0));
            OnEndDrag(null);
        }

        public void DragToPrev()
        {
            ApplyDragDelta(new Vector2(m_ItemSize.x, 0));
            OnEndDrag(null);
        }

        /// <summary>
        /// Shifts every child by delta.x and then recycles at most one item from each end per call.
        /// </summary>
        private void ApplyDragDelta(Vector2 delta)
        {
            foreach (RectTransform child in m_Content)
            {
                Vector2 pos = child.anchoredPosition;
                pos.x += delta.x;
                child.anchoredPosition = pos;
            }

            Transform firstChild = m_Content.GetChild(0);
            // The first item's right edge has passed the view's left edge, so it is moved after
            // the last item.
            if (firstChild.GetComponent<RectTransform>().offsetMax.x < m_RectTransform.rect.xMin)
            {
                FromBeginToEnd();
            }

            Transform lastChild = m_Content.GetChild(m_Content.childCount - 1);
            // The last item's left edge has passed the view's right edge, so it is moved before
            // the first item.
            if (lastChild.GetComponent<RectTransform>().offsetMin.x > m_RectTransform.rect.xMax)
            {
                FromEndToBegin();
            }
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {

        }

        /// <summary>
        /// Needs a non-empty list and a view with its final width, since FillItems reads both.
        /// selectedIndex should lie inside the list.
        /// </summary>
        public void Initialize(List<InfinityScrollData> data, int selectedIndex, Action<int> OnItemSelected)
        {
            _data = data;
            _selectedIndex = selectedIndex;
            _onItemSelected = OnItemSelected;

            FillItems();
        }

        void Update()
        {
            if (!m_Dragging && m_TargetSnap != null && _data != null)
            {
                float updateSpeed = 16f;
                // Eases by a fraction of 16 × deltaTime of the remaining offset. At 60 fps that is
                // about 0.27, so x = 100 becomes about 73.3. Frames longer than 1/16 s clamp to 1
                // and snap at once.
                Vector2 newPosition = Vector2.Lerp(m_TargetSnap.anchoredPosition, Vector2.zero, updateSpeed * Time.deltaTime);

                // Moving every child by the same delta keeps the spacing intact, and recycling
                // still applies.
                ApplyDragDelta(newPosition - m_TargetSnap.anchoredPosition);
                // Stops within 0.01 of centre; there is no final exact set to 0.
                if (Mathf.Abs(m_TargetSnap.anchoredPosition.x) < 0.01)
                {
                    m_TargetSnap = null;
                }
            }
        }

        private void OnItemClick(InfinityScrollContent sender)
        {
            // Snapping starts on the next Update that is not inside a drag. The callback gets the
            // index now, before the easing.
            m_TargetSnap = sender.GetComponent<RectTransform>();
            _onItemSelected.Invoke(_data.IndexOf(sender.GetCurrentContent()));
        }

        private void FillItems()
        {
            foreach (Transform child in m_Content.transform)
            {
                Destroy(child.gameObject);
            }

            // Covers the view width plus one spare item per side, forced odd so one item sits at
            // the centre. Width 800, item 200, spacing 20: ceil(3.64)=4, +2=6, bumped to 7.
            int needItemsCount = Mathf.CeilToInt(m_RectTransform.rect.width / (m_ItemSize.x + m_HorizontalSpacing)) + 2;

            if (needItemsCount % 2 == 0)
                ++needItemsCount;

            int dataCount = _data.Count;
            int startIndex = needItemsCount / 2;
            // Steps back half the row from the selection and wraps negatives. With selection 1,
            // count 5 and startIndex 3: -2 becomes 3, so the items show 3,4,0,1,2,3,4 and entry 1
            // is in the middle.
            int dataIndex = _selectedIndex - startIndex;
            while (dataIndex < 0)
            {
                dataIndex += dataCount;
            }

            Vector2 commonPosition = Vector2.zero;

            // Total row span, halved and negated, then shifted by half an item to reach the first
            // centre. With n=7, w=200, s=20: 1520 becomes -760, then -660; the items sit at -660 …
            // 660, with the fourth at 0.
            commonPosition.x = needItemsCount * m_ItemSize.x + m_HorizontalSpacing * (needItemsCount - 1);
            commonPosition.x *= -0.5f;
            commonPosition.x += m_ItemSize.x * 0.5f;

            InfinityScrollData data = _data[dataIndex];
            for (int i = 0; i < needItemsCount; i++)
            {
                var item = AddInstanceAtPosition(commonPosition);
                item.InitContent(data, OnItemClick);
                commonPosition.x += m_ItemSize.x + m_HorizontalSpacing;
                // Each item gets the entry after the previous one, wrapping, so short lists repeat
                // along the row.
                data = GetNextData(data);
            }
        }

        private InfinityScrollContent AddInstanceAtPosition(Vector2 pos)
        {
            var item = GameObject.Instantiate(m_ContentPrefab);
            // worldPositionStays false keeps the prefab's local layout under the content.
            // SetActive lets a disabled template be used.
            item.transform.SetParent(m_Content.transform, false);
            item.gameObject.SetActive(true);
            item.GetComponent<RectTransform>().anchoredPosition = pos;
            return item;
        }

        /// <summary>
        /// Puts the first item one step (width + spacing) right of the last, makes it the last
        /// sibling and loads the entry after the last item's entry. Last at 660 with step 220 gives
        /// 880.
        /// </summary>
        private void FromBeginToEnd()
        {
            Transform firstChild = m_Content.GetChild(0);
            Transform lastChild = m_Content.GetChild(m_Content.childCount - 1);
            Vector2 position = Vector2.zero;
            position.x = m_ItemSize.x + m_HorizontalSpacing;
            firstChild.GetComponent<RectTransform>().anchoredPosition = lastChild.GetComponent<RectTransform>().anchoredPosition + position;
            firstChild.SetAsLastSibling();

            var firstContent = firstChild.GetComponent<InfinityScrollContent>();
            var lastContent = lastChild.GetComponent<InfinityScrollContent>();

            firstContent.InitContent(GetNextData(lastContent.GetCurrentContent()), OnItemClick);
        }

        /// <summary>
        /// Mirror of FromBeginToEnd: the last item goes one step left of the first, becomes the
        /// first sibling and loads the preceding entry.
        /// </summary>
        private void FromEndToBegin()
        {
            Transform firstChild = m_Content.GetChild(0);
            Transform lastChild = m_Content.GetChild(m_Content.childCount - 1);
            Vector2 position = Vector2.zero;
            position.x = -m_ItemSize.x - m_HorizontalSpacing;
            lastChild.GetComponent<RectTransform>().anchoredPosition = firstChild.GetComponent<RectTransform>().anchoredPosition + position;
            lastChild.SetAsFirstSibling();

            var firstContent = firstChild.GetComponent<InfinityScrollContent>();
            var lastContent = lastChild.GetComponent<InfinityScrollContent>();

            lastContent.InitContent(GetPrevData(firstContent.GetCurrentContent()), OnItemClick);
        }

        /// <summary>
        /// Picks the child closest to (0,0), with y included in the distance. On ties the earlier
        /// sibling wins because the comparison is strict. It reports that child's index on every
        /// drag end and every DragToNext/DragToPrev call.
        /// </summary>
        RectTransform GetSnapTarget()
        {
            RectTransform target = m_Content.GetChild(0) as RectTransform;
            float nearestDistance = Vector2.Distance(target.anchoredPosition, Vector2.zero);
            foreach (RectTransform child in m_Content)
            {
                float childDistance = Vector2.Distance(child.anchoredPosition, Vector2.zero);
                if (nearestDistance > childDistance)
                {
                    nearestDistance = childDistance;
                    target = child;
                }
            }

            var item = target.GetComponent<InfinityScrollContent>().GetCurrentContent();
            _onItemSelected.Invoke(_data.IndexOf(item));

            return target;
        }

        /// <summary>
        /// Wraps from the last entry to the first. If currentData is not in the list, IndexOf gives -1 and
        /// entry 0 is returned.
        /// </summary>
        private InfinityScrollData GetNextData(InfinityScrollData currentData)
        {
            // IndexOf finds the first match, so the same instance listed twice sends the sequence
            // back to its first position.
            int idx = _data.IndexOf(currentData);
            if ((idx + 1) >= _data.Count)
            {
                return _data[0];
            }
            return _data[idx + 1];
        }

        /// <summary>
        /// Wraps from the first entry to the last, which also covers a missing currentData (-1).
        /// </summary>
        private InfinityScrollData GetPrevData(InfinityScrollData currentData)
        {
            int idx = _data.IndexOf(currentData);
            if (idx > 0)
            {
                return _data[idx - 1];
            }
            return _data[_data.Count - 1];
        }
    }
}
