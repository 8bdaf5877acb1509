/*
 * Shows a popup listing troops with a non-zero amount, their description and, when a timer id is
 * given, a progress timer. Show takes a Data object and closes at once if no troop remains. It
 * then listens to army changes for the popup's lifetime, closing when the list empties and
 * rebinding otherwise.
 */
using System;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using System.Linq;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class UnitsProcessInfoContent : PopupContent
    {
        /// <summary>
        /// Payload passed to Show. TimerId may be null, in which case the progress widget isn't
        /// initialised.
        /// </summary>
        public class Data
        {
            public IEnumerable<Troop> Troops;
            public string Description;
            public TimerId TimerId;
        }

        [UnityEngine.SerializeField]
        private Flibustiers.Client.System.Scripts.Components.TimerWidget _trainingProgress;

        private Data _data;

        #region Bind
        [Binding.Bindable]
        public string Name
        {
            get
            {
                // A single troop entry shows its unit type's localized name; zero or several
                // entries fall back to the generic units label.
                return ProperTroops.Count() == 1 ? ProperTroops.First().CombatUnitType.GetLocalizedName() : I2.Loc.ScriptLocalization.Units;
            }
        }

        [Binding.Bindable]
        public string Description
        {
            get
            {
                return _data.Description;
            }
        }

        [Binding.Bindable]
        public Binding.Collection Troops
        {
            get
            {
                return new Binding.Collection(ProperTroops);
            }
        }
        #endregion

        private IEnumerable<Troop> ProperTroops
        {
            // Re-filtered on each access rather than cached, so every read sees the current
            // amounts in _data.Troops.
            get { return _data.Troops.Where(troop => troop.Amount != 0); }
        }

        #region content

        protected override void Show(object data)
        {
            _data = (Data)data;
            // base.Show runs before the empty check, so the popup is shown first and then closed
            // by CloseSelf when no troop has an amount.
            base.Show(data);

            if (ProperTroops.Count() == 0)
            {
                CloseSelf();
                return;
            }

            if (_data.TimerId != null)
                _trainingProgress.Initialize(_data.TimerId);

            Game.State.UserArmy.ListenArmyChange(LifetimeDefinition.Lifetime, OnArmyStateChanged_Close);
        }

        private void OnArmyStateChanged_Close(CityArmyChangedNotification notifications)
        {
            if (ProperTroops.Count() == 0)
                CloseSelf();
            else
                RebindAll();
        }
        #endregion

        public void SetupTroop(UnityEngine.GameObject gObj, object data, bool isNew)
        {
            var troop = (Troop)data;

            gObj.GetComponent<TroopItem>().Initialize(troop.CombatUnitType, troop.Amount,
                true);
        }
    }
}
