/*
 * The base row for one map object listed by the watchtower. Init stores the object, fills the
 * preview, level, location and distance, and then looks up the user's march to that location that
 * is gathering or marching. SetMarchState keeps only spy, army and rent-object marches in those
 * states. It toggles the timer block, restarts a once-a-second timer coroutine while the row is
 * active, and calls the OnNeedUpdateItem and OnMarchStateChanged hooks that subclasses override.
 * OnMarchUpdated feeds later changes in, filtered by destination. DestroyItem fires OnItemDestroy
 * and then clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using I2.Loc;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;

public abstract class WatchtowerItem : APropertyBindableBehaviour
{
	#region Fields

	[Header("Common components")]
	[SerializeField] Image _imagePreview;
	[SerializeField] Text _textLevel;
	[SerializeField] Text _textLocation;
	[SerializeField] Text _textDistance;
	[SerializeField] Text _textMarchTimer;
	[SerializeField] GameObject _objectMarchTimer;
	[SerializeField] protected Button ButtonRecall;

	protected WatchTowerObject _obj;
	protected MarchInfo _marchInfo;

	#endregion

	[Bindable]
	string TimerText
	{
		// This shows the same text that SetMarchTimer writes directly into the label; this copy
		// serves the bindings.
		get { return _marchInfo == null ? "0" : _marchInfo.TimerInfo.SecondsToFinish(TimeSource.Now).ToTimerStr(); }
	}

	#region Init

	public virtual void Init(WatchTowerObject watchTowerObj)
	{
		_obj = watchTowerObj;
		InitItem();
	}

	void InitItem()
	{
		AsyncImageUtils.Set(_imagePreview, GetMapObjectImage(), false);
		_textLevel.text = _obj.ObjectLevel.ToString();
		_textLocation.text = _obj.Location.ToTagString();
		// The distance is cast to int before formatting, so 12.8 shows as 12.
		_textDistance.text = string.Format(ScriptLocalization.distance_to, (int) Game.State.MapManager.Context.User.Location.DistanceTo(_obj.Location));

		// FindLast picks the latest match in list order when several marches target this cell. It
		// returns null when none match, and SetMarchState treats that as having no march.
		var marchInfo = Game.State.MapManager.Context.UserMarches
		                .GetList()
		                .FindLast(l => l.DestinationLocation.Equals(_obj.Location)
		                               && (l.MarchState == (int) MarchState.Gathering
		                                   || l.MarchState == (int) MarchState.Marching));

		SetMarchState(marchInfo);

		// Subscribers from an earlier Init are removed so a reused row does not notify old
		// listeners. GetInvocationList returns a snapshot array, so unsubscribing while iterating
		// it is allowed.
		if (OnItemDestroy != null)
			OnItemDestroy.GetInvocationList().ForEach(action => OnItemDestroy -= (Action) action);
	}

	#endregion

	#region March

	public void OnMarchUpdated(MarchInfo data)
	{
		// Only marches to this row's location change its state.
		if (data.DestinationLocation.Equals(_obj.Location))
		{
			SetMarchState(data);
		}
	}

	void SetMarchState(MarchInfo data)
	{
		// This ends up true whenever a march was already tracked before the call, whether it is
		// replaced or cleared. The first march on an empty row does not set it.
		var needUpdateItem = false;

		if (data != null)
		{
			// Any other march kind or state clears the tracked march, exactly as null data does.
			var isTrainingMarch = data.MarchKind == (int) BelneVo.Flibustiers.Common.Api.MarchKind.SpyMarch 
				|| data.MarchKind == (int) BelneVo.Flibustiers.Common.Api.MarchKind.ArmyMarch
				|| data.MarchKind == (int) BelneVo.Flibustiers.Common.Api.MarchKind.MarchToRentObject;

			var isSomethingToDo = data.MarchState == (int) MarchState.Marching
			                      || data.MarchState == (int) MarchState.Gathering;

			if (isTrainingMarch && isSomethingToDo)
			{
				needUpdateItem = _marchInfo != null;

				_marchInfo = data;
			}
			else
			{
				needUpdateItem = _marchInfo != null;

				_marchInfo = null;
			}
		}
		else
		{
			needUpdateItem = _marchInfo != null;

			_marchInfo = null;
		}

		_objectMarchTimer.SetActive(_marchInfo != null);

		// Stopping first keeps a single timer coroutine running. StopCoroutine by name only stops
		// coroutines that were started by name, so the string pair must stay matched. Inactive
		// rows skip this step and rely on OnEnable.
		if (_marchInfo != null && isActiveAndEnabled)
		{
			StopCoroutine("UpdateMarchTimer");
			StartCoroutine("UpdateMarchTimer");
		}

		if (needUpdateItem)
			OnNeedUpdateItem();

		// Subclass hooks see every non-null update, including ones the filter above rejected.
		if(data != null)
			OnMarchStateChanged(data);
	}

	/// <summary>
	/// The timer starts if a march is already tracked when the row becomes active; a march set
	/// later while active starts it from SetMarchState.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (_marchInfo != null)
		{
			StartCoroutine("UpdateMarchTimer");
		}
	}

	protected virtual void OnDisable()
	{
		// This stops the timer while the row is hidden; OnEnable restarts it if a march is still
		// tracked.
		StopCoroutine("UpdateMarchTimer");
	}

	IEnumerator UpdateMarchTimer()
	{
		// The loop ends once the object is destroyed or deactivated. The one-second wait means the
		// text changes at most once per second.
		while (gameObject && gameObject.activeSelf)
		{
			SetMarchTimer();
			yield return new WaitForSeconds(1f);
		}
	}

	void SetMarchTimer()
	{
		_textMarchTimer.text = _marchInfo == null ? "0" : _marchInfo.TimerInfo.SecondsToFinish(TimeSource.Now).ToTimerStr();
	}

	protected virtual void OnMarchStateChanged(MarchInfo data)
	{}

	protected virtual void OnNeedUpdateItem()
	{
	}

	#endregion

	#region API

	public event Action OnItemDestroy;

	#endregion

	protected void DestroyItem()
	{
		// Listeners run once and are then all removed, so a second call does nothing.
		if (OnItemDestroy != null)
		{
			OnItemDestroy();
			OnItemDestroy.GetInvocationList().ForEach(action => OnItemDestroy -= (Action) action);
		}
	}

	#region Helpers

	AsyncSprite GetMapObjectImage()
	{
		return IconPreloader.LoadPreview(_obj);
	}

	#endregion

	#region API

	public void GoToLocation(object locationObj)
	{
		var location = locationObj as KingdomLocation;
		if (location != null)
			location.Open();
	}

	public void ShowUserInfo()
	{
		_obj.UserInfo.ShowInfo();
	}

	public virtual void Spy()
	{
		// A shielded owner gets a popup instead of the army chooser. Objects with no owner info
		// pass straight through.
		if (_obj.UserInfo != null && _obj.UserInfo.IsShielded)
		{
			UI.Popups.PopupsTemplate.ShowCantAttackShield();
			return;
		}

		var tab = Game.UI.Manager.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
		tab.OpenSpy(_obj.Location);
	}

	public virtual void Attack()
	{
		if (_obj.UserInfo != null && _obj.UserInfo.IsShielded)
		{
			UI.Popups.PopupsTemplate.ShowCantAttackShield();
			return;
		}

		var tab = Game.UI.Manager.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
		tab.OpenAttack(_obj.Location);
	}

	public void Capture()
	{
		// When the current kingdom grid has no cell at this location, one is seeded from the
		// watchtower data before the attack chooser opens.
		CheckAndSetupCellObject();

		var tab = Game.UI.Manager.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
		tab.OpenAttack(_obj.Location);
	}

	public void Recall()
	{
		if (_marchInfo != null)
		{
			// RebindAll refreshes bound values such as TimerText after the popup opens.
			Game.UI.Manager.OpenPopup(PopupId.RecallMarchPopup, _marchInfo.MarchId);
		    RebindAll();
		}
	}

	protected void CheckAndSetupCellObject()
	{
		var cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_obj.Location);
		if (cell == null)
		{
			// Only the fields that the watchtower object carries are copied, and MarchId is left
			// null.
			var data = new KingdomCellObjectRpc
			{
				CityAllianceId = _obj.CityAllianceId,
				ContextAllianceInfoCropped = _obj.ContextAllianceInfo,
				CityName = (_obj.UserInfo == null ? null : _obj.UserInfo.CityName),
				GeneratorKind = _obj.GeneratorKind,
				MarchAllianceId = _obj.MarchAllianceId,
				MarchId = null,
				MonsterHealth = _obj.MonsterHealth,
				MonsterKindId = _obj.MonsterKindId,
				ObjectLevel = _obj.ObjectLevel,
				ObjectType = _obj.ObjectType
			};

			Game.State.MapManager.Context.CurrentKingdom.Grid.Update(_obj.Location, data, false);
		}
	}

	#endregion
}
