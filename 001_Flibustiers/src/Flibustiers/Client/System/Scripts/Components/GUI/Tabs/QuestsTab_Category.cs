/*
 * Category header widget with a bindable title and icon set by the quests tab, plus the serialized
 * transform that holds the category's quest rows.
 */
using Binding;
using UnityEngine;

using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	internal class QuestsTab_Category : APropertyBindableBehaviour
	{
		[SerializeField] private Transform _items;

        private string _title;

        [Bindable]
        public string Title { get { return _title; } set { _title = value; } }

        [Bindable]
        public AsyncSprite Icon { get; set; }

        public Transform ItemsContainer { get { return _items; } }
    }
}
