/*
 * Keeps one instantiated prefab copy per item of a bound collection and reuses copies across
 * rebinds. It looks copies up in a dictionary keyed by the item, using the collection's comparer
 * when one is given. Each pass places copies in collection order, runs the inspector setup event
 * with the copy, the item and whether the copy is new, and then activates it. Copies whose items
 * are no longer present are destroyed. A null or empty Collection destroys every copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Binding {

	public struct Collection : IEnumerable {
		private readonly IEnumerable _collection;
		private readonly IEqualityComparer<object> _comparer;

		public Collection(IEnumerable collection, IEqualityComparer<object> comparer = null) {
			_collection = collection;
			_comparer = comparer;
		}

		public IEqualityComparer<object> Comparer => _comparer;
		/// <summary>
		/// A null source counts as empty. Otherwise a fresh enumerator is checked for a first
		/// element, so Default, which wraps null, is empty.
		/// </summary>
		public bool IsEmpty => _collection == null || !_collection.GetEnumerator().MoveNext();

		public IEnumerator GetEnumerator() => _collection.GetEnumerator();
		
		public static Collection Default = default; 
	}
	
	[BindTo(typeof(Collection))]
	public class CollectionBinder : ABinder {
      [Tooltip("Container for items"), SerializeField]
      private Transform _container;

      [Tooltip("Prefab to instantiate in collection"), SerializeField]
      private GameObject _prefab;

      [Tooltip("Methot to setup data to component from item (Item, Data, IsNew)")]
      [SerializeField]
      private SetupEvent _setupEvent;

      [Serializable]
      class SetupEvent : UnityEvent<GameObject, object, bool> { }

      private Func<Collection> _getter;

      private Dictionary<object, GameObject> _items;

      protected override void Bind(bool init) {
         if (_container == null || _prefab == null || _getter == null) return;
         // The template is hidden so that it never shows as an item, and clones made from it start
         // inactive until setup has run.
         _prefab.SetActive(false);
         var collection = _getter();
         if (collection.IsEmpty) {
            foreach (var item in _items) {
               Destroy(item.Value);
            }

            _items.Clear();
         } else {
            // The dictionary is rebuilt under the new comparer with the same entries, so existing
            // copies are found by the new equality rule.
            if (collection.Comparer != null && collection.Comparer != _items.Comparer) {
               _items = new Dictionary<object, GameObject>(_items, collection.Comparer);
            }

            var i = 0;
            var itemsKeys = new HashSet<object>(_items.Comparer);
            foreach (var item in collection) {
               // Null items are skipped without advancing i, so they take no sibling slot.
               if (item == null) {
                  continue;
               }
               
               var isNew = false;
               // A duplicate item finds the copy made for its first occurrence. That copy moves to
               // the later index and is set up again with isNew false, so duplicates share one
               // copy.
               if (!_items.TryGetValue(item, out var itemObj)) {
                  itemObj = Instantiate(_prefab);
                  itemObj.transform.SetParent(_container, false);
                  itemObj.transform.localScale = Vector3.one;
                  _items.Add(item, itemObj);
                  isNew = true;
               }
               
               itemObj.transform.SetSiblingIndex(i);
               if (_setupEvent != null) {
                  _setupEvent.Invoke(itemObj, item, isNew);
               }

               if (!itemObj.activeSelf) {
                  itemObj.SetActive(true);
               }

               itemsKeys.Add(item);
               i++;
            }

            // Example: old keys {B, C} and new items [A, B] give A a new copy at index 0 and reuse
            // B at index 1. C is missing from itemsKeys and is destroyed here.
            var garbage = _items.Keys.Where(key => !itemsKeys.Contains(key)).ToArray();
            foreach (var key in garbage) {
               Destroy(_items[key]);
               _items.Remove(key);
            }
         }
      }

	    public void SetPrefab(GameObject prefab){
		    _prefab = prefab;
	    }

      private void Awake() {
         Init(ref _getter);
         _items = new Dictionary<object, GameObject>();
      }
   }
}
