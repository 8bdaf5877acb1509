/*
 * Fills a watchtower list item for a monster: its name, health bar and percent, an attack or
 * recall button, and a countdown to the monster's remind time. InitItem pulls these values from
 * the monster descriptor and the stored object. A coroutine refreshes the countdown while the
 * object is active. OnNeedUpdateItem refetches the cell, then updates the health or removes the
 * item when the cell no longer holds a monster.
 */
using System.Collections;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class WatchtowerItemMonster : WatchtowerItem
{
    public override void Init(WatchTowerObject watchTowerObj)
    {
        base.Init(watchTowerObj);
        InitItem();
        base.MakeBindReadyAndRebindAll();
    }

    private void InitItem()
    {
        MonsterDescriptor monsterDescriptor = Game.Data.GetMonsterDescriptor(_obj.MonsterKindId, _obj.ObjectLevel);
        _textMonsterName.text = monsterDescriptor.GetName();
        // The cast makes this a float division, so 300 of 1200 health gives 0.25 rather than 0.
        float healthFraction = (float)_obj.MonsterHealth / monsterDescriptor.Health;
        _sliderMonsterHealth.value = healthFraction;
        _textMonsterHealth.text = healthFraction.ToPersentString();
        _remind = Game.State.EventsCalendarManager.GetRemindMonsterTime(_obj.MonsterKindId);
        // While a march is under way, the recall button shows and the countdown is hidden;
        // otherwise the attack button and countdown show.
        ButtonAttack.gameObject.SetActive(_marchInfo == null);
        ButtonRecall.gameObject.SetActive(_marchInfo != null);
        _objectRemindTimer.gameObject.SetActive(_marchInfo == null);
        SetRemindTimer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Started by name so that OnDisable can stop it by name.
        StartCoroutine("UpdateRemindTimer");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopCoroutine("UpdateRemindTimer");
    }

    private IEnumerator UpdateRemindTimer()
    {
        // The period is 60 s while 7 or more whole days remain and 1 s after that; once it is 1 s,
        // it is no longer recomputed.
        float secondsPeriod = SetSecondsPeriod();
        while (gameObject && gameObject.activeSelf)
        {
            SetRemindTimer();
            if (secondsPeriod > 1f)
            {
                secondsPeriod = SetSecondsPeriod();
            }
            yield return new WaitForSeconds(secondsPeriod);
        }
        yield break;
    }

    protected override void OnNeedUpdateItem()
    {
        Game.Rpc.GetSingleObject(_obj.Location).Then(delegate (KingdomCellObjectRpc info)
        {
            // The cell no longer holds a monster, so this item is destroyed.
            if (info.ObjectType != (int)KingdomCellObjectType.Monster)
            {
                Destroy(gameObject);
                return;
            }
            _obj.MonsterHealth = info.MonsterHealth;
            // InitItem does not rebind; it writes to the UI components directly.
            InitItem();
        }, null, null);
    }

    private void SetRemindTimer()
    {
        _textRemindTime.text = GetRemindeTime();
    }

    private float SetSecondsPeriod()
    {
        System.TimeSpan timeSpan = new System.TimeSpan(_remind);
        timeSpan = timeSpan.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks));
        // TimeSpan.Days counts whole days, so 7 days 3 hours gives 60, and 6 days 23 hours gives
        // 1.
        return timeSpan.Days >= 7 ? 60 : 1;
    }

    private string GetRemindeTime()
    {
        System.TimeSpan timeSpan = new System.TimeSpan(_remind);
        // The remaining time is _remind, read as ticks, minus the current UTC ticks.
        return timeSpan.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr(true);
    }

    public void AttackMonster()
    {
        CheckAndSetupCellObject();
        Game.UI.OpenPopup(PopupId.MonsterPopUp, _obj.Location);
    }

    [SerializeField]
    [Header("City components")]
    private Slider _sliderMonsterHealth;

    [SerializeField]
    private Text _textMonsterName;

    [SerializeField]
    private Text _textMonsterHealth;

    [SerializeField]
    private Text _textRemindTime;

    [SerializeField]
    private GameObject _objectRemindTimer;

    [SerializeField]
    [Header("Buttons")]
    private Button ButtonAttack;

    private long _remind;
}
