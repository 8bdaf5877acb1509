/*
 * Hero skin picker. Init loads one avatar per HeroKind value, builds a scroll item for each and
 * shows the big skin for the current choice. Clicking an item calls LoadBigSkin, which records the
 * selection, refreshes every item's state and swaps the big image. Save sends ChangeHero only when
 * the selection differs from the skin read at Init. On success it updates local hero state, and
 * either way it reports the result through CloseAction.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HeroChangeSkinPanel : APropertyBindableBehaviour
{
	[SerializeField]
	private Image _bigSkinImage;

	[SerializeField]
	private HeroSkinItem _scrollItemRef;

	[SerializeField]
	private HorizontalLayoutGroup _group;

	/// <summary>
	/// The skin the hero wore when Init ran; OnSaveButtonClick compares the selection against it.
	/// </summary>
	private uint _oldSkinIndex;

	private uint _selectedIndex;

	private List<AsyncSprite> _avatars;

	private float _startPosition;

	private List<HeroSkinItem> _items = new List<HeroSkinItem>();

	private Action<bool> _closeAction;

	private int _avatarsCount;

	/// <summary>
	/// Set when the server rejects a skin, so a following Init restores the rejected pick instead
	/// of the worn skin; Init and OnDisable clear it.
	/// </summary>
	private bool _onPopUpCancel;

	[Bindable]
	private string Name => Game.State.Hero.HeroInfo.NameInfo.Name;

	public Action<bool> CloseAction
	{
		get
		{
			return _closeAction;
		}
		set
		{
			_closeAction = value;
		}
	}

	public AsyncSprite SelectedSkin => IconPreloader.LoadHeroSkin((HeroKind)(int)_selectedIndex);

	private Rect ScrolItemRect => ((RectTransform)(object)(_scrollItemRef).transform).rect;

	public void Init(Lifetime lifetime)
	{
		_avatarsCount = Enum.GetValues(typeof(HeroKind)).Length;
		_oldSkinIndex = Game.State.Hero.HeroInfo.SkinInfo.Skin;
		LoadAvatars();
		FillGroup();
		// For example, if saving skin 3 fails while wearing skin 1, an Init that runs while the
		// flag is still set selects 3; otherwise it selects 1.
		uint selectedIconIndex = ((!_onPopUpCancel) ? _oldSkinIndex : _selectedIndex);
		int scrollIndex = (int)selectedIconIndex;
		LoadBigSkin(selectedIconIndex, scrollIndex);
		_onPopUpCancel = false;
		MakeBindReadyAndRebindAll();
	}

	private void LoadAvatars()
	{
		_avatars = new List<AsyncSprite>(_avatarsCount);
		for (int i = 0; i < _avatarsCount; i++)
		{
			_avatars.Add(IconPreloader.LoadHeroAvatar((HeroKind)i));
		}
	}

	private void FillGroup()
	{
		_group.transform.ClearChilds();
		for (int i = 0; i < _avatarsCount; i++)
		{
			// Each item gets its index, its avatar and LoadBigSkin as its click callback.
			HeroSkinItem heroSkinItem = Instantiate(_scrollItemRef, _group.transform);
			heroSkinItem.gameObject.SetActive(true);
			heroSkinItem.Init((uint)i, _avatars[i], LoadBigSkin, i);
			heroSkinItem.UpdateState(_selectedIndex);
		}
	}

	private void UpdateContent(uint index)
	{
		_selectedIndex = index;
		// Queries the group's current children, so it reaches the items FillGroup built.
		List<HeroSkinItem> list = _group.GetComponentsInChildren<HeroSkinItem>().ToList();
		foreach (HeroSkinItem item in list)
		{
			item.UpdateState(index);
		}
	}

	private void LoadBigSkin(uint selectedIconIndex, int scrollIndex)
	{
		UpdateContent(selectedIconIndex);
		AsyncSprite sprite = IconPreloader.LoadHeroSkin((HeroKind)(int)selectedIconIndex);
		AsyncImageUtils.Set(_bigSkinImage, sprite);
	}

	public void LoadHeroSkin()
	{
		AsyncSprite sprite = IconPreloader.LoadHeroSkin(Game.State.Hero.HeroInfo);
		AsyncImageUtils.Set(_bigSkinImage, sprite);
	}

	public void OnSaveButtonClick()
	{
		// An unchanged selection just navigates back without a server call.
		if (_oldSkinIndex == _selectedIndex)
		{
			Game.UI.Manager.Back();
		}
		else
		{
			ApplySkin(_selectedIndex);
		}
	}

	public void ApplySkin(uint index)
	{
		HeroSkinInfo skinData = new HeroSkinInfo
		{
			Skin = index
		};
		Game.Rpc.ChangeHero(skinData).Then(delegate(BoolAck ans)
		{
			if (ans.Result)
			{
				Game.State.Hero.HeroInfo.SkinInfo.Skin = index;
			}
			else
			{
				_onPopUpCancel = true;
				Game.UI.Manager.ShowError(ans.ErrorMessageId);
			}
			// The result goes to CloseAction on success and failure alike.
			if (_closeAction != null)
			{
				_closeAction(ans.Result);
			}
		});
	}

	private void OnDisable()
	{
		_onPopUpCancel = false;
	}

	public void ChangeName()
	{
		Game.UI.OpenPopup(PopupId.HeroChangeNamePopup);
	}

	public int GetItemCount()
	{
		return _avatarsCount;
	}

	public int GetItemType(int index)
	{
		// Every item shares one type, 0.
		return 0;
	}
}
