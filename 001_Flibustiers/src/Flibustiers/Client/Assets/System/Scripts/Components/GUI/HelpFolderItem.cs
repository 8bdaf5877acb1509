/*
 * Builds a foldable help section. HelpFolderItem shows a header, spawns one HelpItem per child
 * entry under its content rect, and toggles its open state on request. After each toggle it waits
 * until the end of the frame and then asks the layout resizer to update, so the measured size
 * reflects the changed content. HelpItem only binds the header text of a single entry.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	using Binding;
	using BelneVo.Flibustiers.Client.Assets.Imported_Systems.Layout;
	using Flibustiers.Client.Assets.System.Core;

	using BelneVo.Flibustiers.Common.Api;

	using global::System.Collections.Generic;

	using UnityEngine;

	internal class HelpFolderItem : APropertyBindableBehaviour
	{

		[Bindable]
		public string HeaderName
		{
			get
			{
				return _entry.Item;
			}
		}		

		[Bindable]
		private bool IsDetailedViewOpened
		{
			get { return _isDetailedViewOpened; }
		}

		[Bindable]
		public AsyncSprite IconSprite
		{
			get
			{
				// The sprite key is fixed, so every folder shows the same icon.
				return Game.ResourceProvider.GetSprite("10_hero");
			}
		}

		[SerializeField]
		private HelpItem _itemPrefab;
		[SerializeField]
		private RectTransform _content;
		[SerializeField]
		private LayoutElementResizeByChilds _layoutResizer;
		
		private bool _isDetailedViewOpened;
		private HelpEntry _entry;
		private List<HelpItem> _childs;

		public void Init(HelpEntry entry, List<HelpEntry> childs)
		{
			_entry = entry;
			_childs = new List<HelpItem>();
			foreach (var child in childs)
			{
				// Each item is created directly under _content and activated, because the template
				// may be inactive.
				HelpItem itemInst = Instantiate(_itemPrefab, _content);
				itemInst.Init(child);
				itemInst.gameObject.SetActive(true);
				_childs.Add(itemInst);
			}
			MakeBindReadyAndRebindAll();
		}

		public void OpenDetailInfo()
		{
			_isDetailedViewOpened = !_isDetailedViewOpened;
			// The field has no setter, so the change event is raised by hand.
			RaisePropertyChanged(nameof(IsDetailedViewOpened));
			// The resize is put off to the end of the frame so the resizer measures after the
			// toggle has taken effect.
			StartCoroutine(nameof(UpdateLayoutSize));
		}

		IEnumerator<WaitForEndOfFrame> UpdateLayoutSize()
		{
			yield return new WaitForEndOfFrame();

			_layoutResizer.UpdateSize();
		}
	}

	public class HelpItem : APropertyBindableBehaviour
	{
		[Bindable]
		public string HeaderName
		{
			get
			{
				return _entry.Item;
			}
		}
		
		private HelpEntry _entry;
		
		public void Init(HelpEntry helpEntry)
		{
			_entry = helpEntry;

			MakeBindReadyAndRebindAll();
		}

		public void OpenHelpInfoTab()
		{

		}
	}
}
