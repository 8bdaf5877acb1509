/*
 * Popup for the free shield: shows whether it can be applied, its duration and cooldown in hours,
 * the free shield timer and the time left on any active attack-immunity booster. Every bound
 * property reads live game state, and Show subscribes to free shield and booster changes so the
 * popup rebinds whenever either one changes. ApplyShield asks the server to activate the shield.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;

public class FreeShieldPopupContent : PopupContent
{
    [Bindable]
    bool CanApplyShield
    {
        get { return Game.State.FreeShieldManager.CanApplyFreeShield; }
    }

    [Bindable]
    string TextDescription1
    {
        get
        {
            // The cast cuts off fractions, e.g. a duration of 23.5 hours is shown as 23.
            int hours = (int) Game.Data.GetGameConsts().FreeShieldDuration.TotalHours;
            return string.Format(ScriptLocalization.Get("FreeShield_Desc1"), hours);
        }
    }

    [Bindable]
    string TextDescription2
    {
        get
        {
            int hours = (int)Game.Data.GetGameConsts().FreeShieldCooldown.TotalHours;
            return string.Format(ScriptLocalization.Get("FreeShield_Desc2"), hours);
        }
    }

    [Bindable]
    string ShieldTimer
    {
        get { return Game.State.FreeShieldManager.Timer; }
    }

    [Bindable]
    bool HaveActiveShield
    {
        get
        {
            return true;
        }
    }

    [Bindable]
    string ActiveShieldTimer
    {
        get
        {
            // With no active immunity booster a fixed message is shown instead of a timer.
            var shield = Game.State.Boosters.GetActiveBooster(BoostKind.AttackImmuneFlag);
            if (shield == null)
            {
                return ScriptLocalization.FreeShield_NoShield;
            }

            var timer = Game.Timers.GetTimerInfo(shield.TimerId);
            // The remaining time is appended only when the booster's timer is found; otherwise
            // just the label is shown.
            return ScriptLocalization.FreeShield_Unavailable + " " + (timer == null ? string.Empty : timer.SecondsToFinish().ToTimerStr());
        }
    }


    protected override void Show(object data)
    {
        // Subscriptions are tied to this show's lifetime, so they end when the popup closes.
        Game.State.FreeShieldManager.SubscribeOnFreeChestStateChanged(LifetimeDefinition.Lifetime, () =>
        {
            RebindAll();
        });

        //модификатор фри щита изменен
        Game.State.Boosters.SubscribeMarkerChanged(LifetimeDefinition.Lifetime, boost =>
        {
            RebindAll();
        });
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    public void ApplyShield()
    {
        // Success closes the popup and failure shows the server's error; either way the
        // subscriptions above handle any state change.
        Game.Rpc.ActivateFreeShield(Void.Instance)
            .Then(req =>
            {
                if (req.Result)
                {
                    CloseSelf();
                }
                else
                {
                    Game.UI.Manager.ShowError(req.ErrorMessageId);
                }
            });
    }
}
