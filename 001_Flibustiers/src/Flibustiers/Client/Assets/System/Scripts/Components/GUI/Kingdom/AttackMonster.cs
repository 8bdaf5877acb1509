/*
 * Drives the attack-a-monster panel for one kingdom cell. Init reads the monster at the location,
 * prices a single hit in energy from the boosts bag, and asynchronously requests the cell's streak
 * info, rebinding every property when it arrives. The bound getters work out bonus, march time,
 * hit counts and affordability from that info and the current energy inventory each time they are
 * read. Each attack method checks energy, disables its button and sends a march request; the
 * answer either closes the UI or shows an error and re-enables the button. When the panel is
 * disabled while energy falls short, a matching bank offer trigger is registered.
 */
using Map.Managers;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System.Linq;
using System;
using Common = BelneVo.Flibustiers.Common;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class AttackMonster : APropertyBindableBehaviour, IMapObjectContent
    {
        Common.Api.KingdomLocation _location;
        Common.Api.KingdomCellInfo _cellInfo;
        /// <summary>
        /// Monster data captured once in Init; its kind and level set the energy cost and the offer
        /// registered in OnDisable.
        /// </summary>
        Common.Api.KingdomCellObjectRpc _monster;

        Common.Api.SpeedContainer _speedContainer;
        /// <summary>
        /// Lifetime passed to Init; it scopes the cell-info request made in UpdateState.
        /// </summary>
        Lifetime _lifetime;


        [Bindable]
        public bool HaveBonuses
        {
            // True only once cell info has arrived, a streak exists and its expiration is still in
            // the future.
            get { return _cellInfo != null && _cellInfo.CurrentStreak != null && SustainedAttackDuration != 0; }
        }

        [Bindable]
        public string BonusValue
        {
            // The streak amount is scaled by 0.15 before percent formatting, so an amount of 2
            // gives 0.3.
            get { return HaveBonuses ? ((float)(_cellInfo.CurrentStreak.CurrentAmount * 0.15)).ToPersentString() : string.Empty; }
        }

        [Bindable]
        public string BonusTime
        {
            get
            {
                // Each read of the timer also signals HaveBonuses, so the flag is re-evaluated
                // with the countdown and drops once the remaining time reaches zero.
                RaisePropertyChanged("HaveBonuses");
                return HaveBonuses ? TimeSpan.FromTicks((long)SustainedAttackDuration).ToTimerStr(true) : string.Empty;
            }
        }

        [Bindable]
        public string OneHitEnergyText
        {
            get { return OneHitEnergy.ToString(); }
        }


        [Bindable]
        public long OneHitEnergy { get; private set; }

        [Bindable]
        public long EnchancedHitCount
        {
            get
            {
                // Avoids dividing by zero before Init has priced a hit.
                if (OneHitEnergy == 0)
                {
                    return 0;
                }
                
                // Counts the hits the whole energy stock pays for, but never fewer than 2. Energy
                // 1000 at cost 300 gives 3 hits. Energy 400 at cost 300 gives 1, which is raised
                // to 2; those 2 hits cost 600, so CanEnchancedHit is false.
                return (long)Math.Max(2ul, Game.State.Inventory.Energy.Count / (ulong)OneHitEnergy);
            }
        }

        [Bindable]
        public string EnchancedHitCountText
        {
            get { return EnchancedHitCount.ToString(); }
        }

        [Bindable]
        public string EnchanceHitEnergyText
        {
            // Total energy for the serial attack; the shortage popup is given the same amount.
            get { return (EnchancedHitCount * OneHitEnergy).ToCommaString(); }
        }

        private ulong SustainedAttackDuration
        {
            get
            {
                if (_cellInfo == null || _cellInfo.CurrentStreak == null)
                {
                    return 0;
                }

                // Ticks until the streak expires, worked out in decimal so a past expiration gives
                // a negative difference, which is then clamped to 0.
                var diff = Convert.ToDecimal(_cellInfo.CurrentStreak.AttackExpirationTime) - Game.TimeSource.Now.Ticks;
                return (diff <= 0 ? 0 : Convert.ToUInt64(diff));
            }
        }

        [Bindable]
        public string MarchTime
        {
            // March duration from the player's own location to this cell at the hero's current
            // moving speed.
            get { return _speedContainer.TimeRequired(Game.State.MapManager.Context.User.Location, _location).ToTimeString(false); }
        }

        [Bindable]
        public bool CanOneHit
        {
            // The energy count is unsigned and is cast to long for the comparison.
            get { return OneHitEnergy <= (long)Game.State.Inventory.Energy.Count; }
        }

        [Bindable]
        public bool CanEnchancedHit
        {
            get { return EnchancedHitCount * OneHitEnergy <= (long)Game.State.Inventory.Energy.Count; }
        }


        bool _enableOneHit;
        [Bindable]
        public bool EnableOneHit
        {
            get { return _enableOneHit; }
            set {
                if(_enableOneHit != value)
                {
                    _enableOneHit = value;
                    RaisePropertyChanged("EnableOneHit");
                }
            }
        }

        bool _enableEnchanceHit;
        [Bindable]
        public bool EnableEnchanceHit
        {
            get { return _enableEnchanceHit; }
            set {
                if(_enableEnchanceHit != value)
                {
                    _enableEnchanceHit = value;
                    RaisePropertyChanged("EnableEnchanceHit");
                }
            }
        }

        public void Init(Common.Api.KingdomLocation location, Lifetime lifetime)
        {
            _lifetime = lifetime;
            gameObject.SetActive(true);
            _location = location;

            Game.State.Hero.ListenHeroChange(lifetime, OnHeroChanged);

            Game.State.Inventory.OnListenInventoryChanged(lifetime, OnInventoryChanged);

            // These fields are set directly, not through the properties, so no change event fires
            // before binding is made ready below.
            _enableOneHit = true;
            _enableEnchanceHit = true;

            // Speed and hit cost are read once here, from the boosts bag and game data.
            _speedContainer = Common.Api.SpeedContainer.GetHeroMovingSpeed(Game.State.BoostsBag, Game.Data);
            _monster = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location).Data;
            OneHitEnergy = BoostBagEx.GetHeroEnergyCost(Game.State.BoostsBag, Game.Data, _monster.MonsterKindId, _monster.ObjectLevel);
            // The streak info arrives asynchronously; until it does, the bonus properties read as
            // absent.
            UpdateState();

            MakeBindReadyAndRebindAll();
        }

        private void OnInventoryChanged(InventoryItems items)
        {

        }

        private void OnHeroChanged(HeroInfo hero)
        {
            // A hero change requests the cell info again, which refreshes the streak bonus.
            UpdateState();
        }

        void UpdateState()
        {
            // The request is tied to the Init lifetime; its callback stores the info and rebinds
            // every property.
            Game.State.MapManager.Context.CurrentKingdom.Info.Request(_lifetime, _location, info =>
            {
                _cellInfo = info;
                RebindAll();
            });
        }

        /// <summary>
        /// Returns whether the chosen attack is affordable. If not, it opens the energy shortage
        /// popup with what that attack needs: the one-hit cost, or the hit count times the cost.
        /// </summary>
        bool CheckHit(bool enchanced)
        {
            if (enchanced)
            {
                if (CanEnchancedHit)
                {
                    return true;
                }
                else
                {
                    Game.UI.OpenPopup(PopupId.RemainEnergyPopUp, EnchancedHitCount * OneHitEnergy);
                    return false;
                }
            }
            else
            {
                if (CanOneHit)
                {
                    return true;
                }
                else
                {
                    Game.UI.OpenPopup(PopupId.RemainEnergyPopUp, OneHitEnergy);
                    return false;
                }
            }
        }

        public void OneHitAttack()
        {
            if (CheckHit(false))
            {
                // Disabling the button first blocks a second request while this one is pending.
                EnableOneHit = false;
                Game.State.MapManager.Context.UserMarches.AttackMonster(_location, HeroAttackType.UsualAttack).Then(serverAnswer =>
                {
                    if (serverAnswer.Result) 
                    {
                        // Unity's overloaded equality reports a destroyed component as null, so
                        // the UI is closed only if this panel still exists when the answer
                        // arrives.
                        if (this != null) 
                        {
                            Game.UI.Manager.CloseAll();
                        }
                    }
                    else 
                    {
                        // On a failed answer the error is shown and the button is enabled again,
                        // so the player can retry.
                        Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId);
                        EnableOneHit = true;
                    }
                });
            }
        }

        public void EnchancedHitAttack()
        {
            if (CheckHit(true))
            {
                // Same flow as OneHitAttack, but it sends a serial attack and toggles the enhanced
                // button.
                EnableEnchanceHit = false;
                Game.State.MapManager.Context.UserMarches.AttackMonster(_location, HeroAttackType.SerialAttack).Then(serverAnswer =>
                {
                    if (serverAnswer.Result) 
                    {
                        if (this != null) 
                        {
                            Game.UI.Manager.CloseAll();
                        }
                    }
                    else 
                    {
                        Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId);
                        EnableEnchanceHit = true;
                    }
                });
            }
        }
        
        void OnDisable()
        {
            // Registers at most one offer trigger: the plain-attack one when a single hit is
            // unaffordable, otherwise the enhanced one when only the serial attack is
            // unaffordable.
            if(!CanOneHit)
            {
                Game.State.BankOffersManager.RegisterTriggeredOffer(new AttackMonsterIdWithLevel()
                {
                    MonsterKindId = _monster.MonsterKindId,
                    Level = _monster.ObjectLevel,
                    EnhancedAttack = false
                });
            }
            else if(!CanEnchancedHit)
            {
                Game.State.BankOffersManager.RegisterTriggeredOffer(new AttackMonsterIdWithLevel()
                {
                    MonsterKindId = _monster.MonsterKindId,
                    Level = _monster.ObjectLevel,
                    EnhancedAttack = true
                });
            }
        }
    }
}
