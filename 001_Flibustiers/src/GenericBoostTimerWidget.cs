/*
 * Displays one active booster. Init looks up the timer by the booster's timer id and builds an
 * item id from its booster id, then readies and refreshes the bindings. From then on, each
 * bindable getter reads those two fields live for the icon, progress, remaining-time text and
 * description. Init must run before any binding reads.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;


public class GenericBoostTimerWidget : APropertyBindableBehaviour
{
	private TimerInfo _timerInfo;
	private ItemId _item;

	public void Init(ActiveBoosterCardData boost)
	{
		_timerInfo = Game.Timers.GetTimerInfo(boost.TimerId);
		_item = new ItemId(boost.BoosterId);

		// Runs after both fields are assigned, so every bound view picks up the new booster in one
		// pass.
		MakeBindReadyAndRebindAll();
	}

	[Bindable]
	private AsyncSprite BoostIcon
	{
		get { return IconPreloader.LoadIcon(_item, preferSmallIcon: false); }
	}

	[Bindable]
	private float TimerProgress
	{
		get { return (float)_timerInfo.Progress(); }
	}

	[Bindable]
	private string TimerText
	{
		get { return _timerInfo.SecondsToFinish().ToTimeString(); }
	}

	[Bindable]
	private string BoostDescription
	{
		get
		{
			return _item.GetLocalizedDescription();
		}
	}
}
