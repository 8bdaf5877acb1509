/*
 * Builds a row of tab markers, one prefab instance per tab under _tabsContainer, and maps each tab
 * to its marker so the current tab's toggle can be switched on. With fewer than two tabs it hides
 * itself and activates the single tab directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI {
public class TabsContainer : MonoBehaviour {
	[SerializeField]
	Transform _tabsContainer;

	[SerializeField]
	TabMarker _tabPrefab;

	Dictionary<ATab, TabMarker> _tabMarkers = new Dictionary<ATab, TabMarker>();

		public void SetTabs( IEnumerable<ATab> tabs, ATab current )
		{
			foreach( Transform t in _tabsContainer )
			{
				// Destroy only takes effect at the end of the frame, so old markers are hidden now
				// and detached below. After that, childCount and GetChild see only the new
				// markers.
				t.gameObject.SetActive( false );
				Destroy( t.gameObject );
			}
			_tabsContainer.DetachChildren();
			_tabMarkers.Clear();

			// The list needs at least one tab, because First throws on an empty sequence.
			if( tabs.Count() < 2 )
			{
				gameObject.SetActive( false );
				tabs.First().Activate( true );

				return;
			}

			foreach( var tab in tabs )
			{
				var marker = Instantiate( _tabPrefab );
				marker.Tab = tab;
				// A tab listed twice makes Add throw, and current must be one of the tabs for the
				// lookup below.
				_tabMarkers.Add( tab, marker );

				marker.transform.SetParent( _tabsContainer, false );
                marker.gameObject.SetActive( true );	
			}
			
			_tabMarkers[current].Toggle.isOn = true;
			gameObject.SetActive( true );
		}

		public Transform GetTabByIndex(int index) {
			// Returns the marker transform at that position, or null for an index outside
			// 0..childCount-1.
			if (_tabsContainer.childCount <= index || index < 0) {
				return null;
			}
			return _tabsContainer.GetChild(index);
		}
	}
}
