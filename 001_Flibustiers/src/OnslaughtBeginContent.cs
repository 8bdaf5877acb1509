/*
 * Popup where the player picks how long until a joint attack starts and then moves on to choosing
 * an army. Show stores the target data and rebuilds one toggle for each JointAttackStartSpan
 * value, pre-selecting the last chosen span. OnSelectClick reads the chosen span and picks a route
 * by target. An alliance hall target opens the join-attack army tab directly and an NPC target
 * opens the NPC joint attack. Any other target first asks the server for cell info to find the
 * owning user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class OnslaughtBeginContent : Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupContent
{
    [SerializeField]
    private Transform _itemsContainer;
    [SerializeField]
    private GenericBindableWidget _itemPrefab;
    /// <summary>
    /// Reset on each Show and filled only in the branch that asks for cell info.
    /// </summary>
    UserId _userId = null;

    /// <summary>
    /// Not reset in Show, so the last chosen span is pre-selected the next time the popup opens; it
    /// starts as Long.
    /// </summary>
    private JointAttackStartSpan selected = JointAttackStartSpan.Long;
    /// <summary>
    /// Maps each created toggle back to the span it stands for.
    /// </summary>
    Dictionary<Toggle, JointAttackStartSpan> toggles = new Dictionary<Toggle, JointAttackStartSpan>();

    public class Data
    {
        public KingdomLocation Location;
        public AllianceHallId HallId;
        public bool isNpc;
    }
    Data _targetData;

    protected override void Show(object data)
    {
        _userId = null;
        _targetData = (Data)data;
        if (_targetData == null) return;
        _inited = false;
        FillItems();

        base.Show(data);
    }

    /// <summary>
    /// Stays false while the toggles are rebuilt, so OnSelectClick does nothing until FillItems
    /// finishes.
    /// </summary>
    bool _inited = false;
    private void FillItems()
    {
        foreach (Transform child in _itemsContainer)
            Destroy(child.gameObject);
        toggles.Clear();
        foreach (JointAttackStartSpan s in Enum.GetValues(typeof(JointAttackStartSpan)))
        {
            var go = Instantiate(_itemPrefab);
            var bind = go.GetComponent<GenericBindableWidget>();
            // Each title is localized from the span's name followed by "_Name".
            bind.SetValue("Title", ScriptLocalization.Get(s.ToString() + "_Name"));
            bind.transform.SetParent(_itemsContainer, false);
            bind.gameObject.SetActive(true);
            bind.MakeBindReadyAndRebindAll();

            var toggle = go.GetComponentInChildren<Toggle>();
            toggle.isOn = (s == selected);
            toggles.Add(toggle, s);
        }
        _inited = true;
    }

    public void OnSelectClick()
    {
        if (!_inited) return;
        var tOn = toggles.Keys.ToList().Find(t => t.isOn);
        // The toggle that is on decides the span, which is then also kept for the next opening.
        selected = toggles[tOn];


        if (_targetData.HallId != null)
        {
            // Leaves this popup before the army tab opens.
            Game.UI.Manager.Back(true);
            // The unit filter excludes long-range units and harvesters from joint attacks.
            Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0).Open(_targetData.Location, MarchKind.JoinAttackMarch, unitType => unitType.Kind != CombatUnitKind.LongRange && unitType.Kind != CombatUnitKind.Harvester, _userId, _targetData.HallId, selected);
        }
        else
        { 
            if (_targetData.isNpc)
            {
                Game.UI.Manager.Back(true);
                Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0).OpenNpcJointAttack(_targetData.Location, selected);
            }
            else
            {
                Game.State.MapManager.Context.CurrentKingdom.Info.Request(LifetimeDefinition.Lifetime, _targetData.Location, cellInfo =>
                {
                    if (cellInfo != null)
                    {
                        // The city owner is preferred; the march owner is used only when the cell
                        // has no city owner.
                        UserInfoCropped userInfo = cellInfo.CityOwnerInfo ?? cellInfo.MarchOwnerInfo;
                        if (userInfo != null)
                            _userId = userInfo.UserId;
                    }

                    // Runs even when no cell info or owner is found; the army tab then gets a null
                    // user id.
                    Game.UI.Manager.Back(true);
                    Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy, 0).Open(_targetData.Location, MarchKind.JoinAttackMarch, unitType => unitType.Kind != CombatUnitKind.LongRange && unitType.Kind != CombatUnitKind.Harvester, _userId, _targetData.HallId, selected);
                });
            }
        }
    }
}
