/*
 * Lists gems at one chosen level in an infinite scroll, grouped by boost type. UpdateItems
 * flattens the gem descriptors into one list in which each boost type is followed by its gems. The
 * IContentFiller methods give the scroll the count, the kind of each index and the built widgets.
 * Changing the bound Filter level rebuilds the list and then the scroll content.
 */
using System.Collections.Generic;
using UnityEngine;

using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs {
    public class Workshop_GeneralInfoStandaloneTab : GeneralInfoTab, IContentFiller {
        [SerializeField]
        WorkshopTypeSeparatorItem _workshopTypeSeparatorPrefab;

        [SerializeField]
        GenericItemGemWidget _gemInfoPrefab;

        [SerializeField]
        InfiniteScroll _infiniteScroll;

        /// <summary>
        /// Mixed list: a boxed BoostType marks a separator, and the GemLevelDescriptor entries
        /// after it are its gems. For example, with boost types A and B it could read [A, g1, g3,
        /// B, g2].
        /// </summary>
        List<object> _items = new List<object>();

        /// <summary>
        /// Index into each gem's Levels, so every gem descriptor needs a level at this index when
        /// UpdateItems runs.
        /// </summary>
        int _filterLevel = 0;

        [Binding.Bindable]
        int Filter {
            get {
                return _filterLevel;
            }
            // The list is refilled before RebuildContent so the scroll reads the new count and
            // types.
            set {
                _filterLevel = value;
                UpdateItems();
                _infiniteScroll.RebuildContent();
            }
        }

        List<GemDescriptor> _gemDescriptors;

        protected override void ActivateCore(object data) {
            // Descriptors are fetched on the first activation only and reused afterwards.
            if (_gemDescriptors == null) {
                _gemDescriptors = Game.Data.GetAllGems();
            }

            UpdateItems();

            base.ActivateCore(data);
        }

        private void UpdateItems() {
            _items.Clear();

            var allBoostTypes = global::System.Enum.GetValues(typeof(BoostType));
            foreach (var type in allBoostTypes) {

                var typeGemList = new List<GemLevelDescriptor>();
                // Takes the filtered level of every gem, then keeps only those whose first boost
                // maps to the current type. Grouping looks at Boosts[0] alone, so each level needs
                // at least one boost.
                _gemDescriptors.ForEach(desc => { typeGemList.Add(desc.Levels[_filterLevel]); });
                typeGemList = typeGemList.FindAll(gem => gem.Boosts[0].Kind.GetBoostType() == (BoostType)type);

                // A type with no gems gets no separator entry.
                if (typeGemList.Count == 0)
                    continue;

                _items.Add(type);
                typeGemList.ForEach(item => _items.Add(item));
            }
        }

        /// <summary>
        /// Item type 0 builds a gem widget and type 1 a separator. A non-null obj is reused as it
        /// is, so it must already carry the component that matches itemType.
        /// </summary>
        public GameObject GetListItem(int index, int itemType, GameObject obj) {
            if (obj == null) {
                if (itemType == 0) {
                    obj = Instantiate(_gemInfoPrefab.gameObject);
                }

                if (itemType == 1) {
                    obj = Instantiate(_workshopTypeSeparatorPrefab.gameObject);
                }
            }

            if (itemType == 0) {
                var item = obj.GetComponent<GenericItemGemWidget>();
                item.Init((GemLevelDescriptor)_items[index]);
            }

            if (itemType == 1) {
                var item = obj.GetComponent<WorkshopTypeSeparatorItem>();
                item.Init((BoostType)_items[index]);
            }

            return obj;
        }

        public int GetItemCount() {
            return _items.Count;
        }

        public int GetItemType(int index) {
            // Anything that is not a gem level is a boxed BoostType, so it reads as a separator
            // (1).
            return _items[index] is GemLevelDescriptor ? 0 : 1;
        }
    }

}
