/*
 * Builds a horizontal strip of ten daily chest widgets, marks the current day as active, then
 * scrolls so that day's widget sits centred. Init stores the lifetime that runs the scroll
 * coroutine and rebuilds the whole strip on each call.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class DailyBonusDaysChests : MonoBehaviour
{
	[SerializeField]
	private GenericBindableWidget _dayChestItem;

	[SerializeField]
	private ScrollRect _dailyChestScrollRect;

	private int _currentDay;

	private Lifetime _lifetime;

	public void Init(Lifetime lifetime, int currentDay)
	{
		_lifetime = lifetime;
		// Clamping to 1..10 keeps the items[_currentDay - 1] lookup in WaitAndScroll within the
		// ten widgets.
		_currentDay = Mathf.Clamp(currentDay, 1, 10);
		FillChests();
	}

	private void FillChests()
	{
		foreach (Transform item in _dailyChestScrollRect.content)
		{
			Object.Destroy(item.gameObject);
		}
		for (int i = 1; i <= 10; i++)
		{
			GenericBindableWidget genericBindableWidget = Object.Instantiate(_dayChestItem, _dailyChestScrollRect.content, worldPositionStays: false);
			genericBindableWidget.SetValue("IsActive", i == _currentDay);
			genericBindableWidget.SetValue("DayText", $"{ScriptLocalization.Day} {i}");
			genericBindableWidget.SetValue("ChestImage", IconPreloader.LoadExternalSprite(GetChestSpriteName(i)));
			genericBindableWidget.gameObject.SetActive(value: true);
			genericBindableWidget.MakeBindReadyAndRebindAll();
		}
		Game.Run(_lifetime, WaitAndScroll());
	}

	private IEnumerator WaitAndScroll()
	{
		// Waits a frame so layout has positioned the new widgets before their positions are read.
		yield return new WaitForEndOfFrame();
		RectTransform scrollTrans = _dailyChestScrollRect.GetComponent<RectTransform>();
		GenericBindableWidget[] items = _dailyChestScrollRect.content.GetComponentsInChildren<GenericBindableWidget>();
		float scrollWidthHalf = scrollTrans.rect.width * 0.5f;
		GenericBindableWidget value = items[_currentDay - 1];
		Vector2 contentPosition = _dailyChestScrollRect.content.anchoredPosition;
		_dailyChestScrollRect.velocity = Vector2.zero;
		// The offset centres the widget and is then clamped so the content never leaves the
		// viewport; e.g. viewport 800, content 2000 and a widget at x 1500 give 400 - 1500 =
		// -1100, which lies within [-1200, 0].
		_dailyChestScrollRect.content.anchoredPosition = contentPosition.SetX(Mathf.Clamp(scrollWidthHalf - value.transform.localPosition.x, scrollTrans.rect.width - _dailyChestScrollRect.content.rect.width, 0f));
	}

	private string GetChestSpriteName(int idx)
	{
		return $"daily_chest_{idx}";
	}
}
