// Stand-in for the Unity player: what the scene Scene_Hud_Mobile held. The HUD controller with the
// mobile HUD, its top panels (city, kingdom) and bottom panel, the HUD controls each on an object
// with a Button whose click calls the control's handler, the chat strip, and the resource bar with one item per
// resource, and the notice panel over the bottom bar (ClientNotificationController: its message label, its reward
// rows copied from the view table's NotificationRewardItem). Classes are named, so a control that is not in the build
// is left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class HudScene
    {
        const string Hud = "BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud.";
        const string Buttons = "GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons.";
        const string Bottom = "GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.BottomButtons.";
        const string Controls = "GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Controls.";

        /// <summary>The top city panel's controls and the handler each one's button calls.</summary>
        static readonly (string type, string click)[] TopCity =
        {
            ("HudHeroControl", "OnpenHeroInfo"),
            ("HudButtonQuests", "OpenQuests"),
            ("HudButtonEvents", "OpenEvents"),
            ("HudButtonDailyBonus", "OpenDailyBonus"),
            ("HudButtonBank", "OpenBank"),
            ("HudButtonSpecialOffer", "OpenOffer"),
            ("HudButtonVip", "OpenVip"),
            ("HudButtonBoostersShop", "OpenBoostersShop"),
            ("HudButtonNews", "OpenNews"),
            ("HudButtonTaskQueue", "OpenTaskQueue"),
            ("HudButtonMaintenanceChest", "OpenMaintenanceChest"),
            ("HudButtonAllianceHalls", "OpenAllianceHalls"),
            ("HudButtonAllianceHelp", "OpenAllianceHelp"),
            ("HudButtonIncomingAttack", "OpenIncomingAttacks"),
            ("HudButtonFreeShield", "OpenFreeShield"),
            ("HudButtonClanWars", "OpenClanWars"),
            ("HudButtonSurvey", "OpenSurvey"),
            ("HudButtonReferral", "OpenReferral"),
            ("HudButtonTakeScreenshot", "OpenTaskQueue"),
        };

        static readonly (string type, string click)[] TopKingdom =
        {
            ("HudButtonMinimap", "OpenMinimap"),
        };

        static readonly (string type, string click)[] BottomBar =
        {
            ("HudBottomMain", "OnButtonClick"),
            ("HudBottomMenu", "OpenMenu"),
            ("HudBottomTroops", "OpenTroops"),
            ("HudBottomMail", "OpenMail"),
            ("HudBottomItems", "OpenItems"),
            ("HudBottomAlliance", "OpenAlliance"),
        };

        /// <summary>The resources the bar shows, in its order.</summary>
        static readonly string[] Resources = { "Food", "Wood", "Stone", "Iron", "Silver", "Gold" };

        public static void Build()
        {
            var root = Host.Root("HudController", false, "HudController");

            var hud = Host.Child(root, "Hud", Hud + "HudMobile");
            Host.Replace(root, "HudController", "_hud", Host.Part(hud));

            var topCity = Panel(hud, "TopCityHud", true);
            var topKingdom = Panel(hud, "TopKingdomHud", false);
            var topKingdomsMap = Panel(hud, "TopKingdomsMapHud", false);
            var bottom = Panel(hud, "BottomHud", true);
            bottom.AddComponent<Canvas>();
            Host.Replace(hud, Hud + "HudMobile", "TopCityHud", topCity.transform);
            Host.Replace(hud, Hud + "HudMobile", "TopKingdomHud", topKingdom.transform);
            Host.Replace(hud, Hud + "HudMobile", "TopKingdomsMapHud", topKingdomsMap.transform);
            Host.Replace(hud, Hud + "HudMobile", "BottomHud", bottom.GetComponent<Canvas>());

            ResourceBar(topCity);
            foreach (var (type, click) in TopCity)
            {
                Control(topCity, Buttons + type, click);
            }
            // The triggered offers' button beside the special offer's (its class is in no namespace).
            Control(topCity, "HudButtonTriggeredOffers", "OpenTriggeredOffers");
            foreach (var (type, click) in TopKingdom)
            {
                Control(topKingdom, Buttons + type, click);
            }
            // The kingdom map's button to the kingdoms overview, and its navigation panel (go to coordinates).
            Control(topKingdom, "BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.KingdomsMapButtonController", "OpenKingdomsMap");
            Control(topKingdom, "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.NavigationUI", "ShowMoveController");
            // The kingdoms overview's button to the list of kingdoms.
            Control(topKingdomsMap, "BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.KingdomsListButtonController", "OpenKingdomsList");
            foreach (var (type, click) in BottomBar)
            {
                Control(bottom, (type == "HudBottomMain" ? Buttons : Bottom) + type, click);
            }
            // The chat strip above the bottom bar: the last messages of the active chat; a tap opens the chat.
            Control(bottom, "ClientChatController", "OpenChatWindow");
            Notices(hud, bottom);

            root.SetActive(true);
        }

        static GameObject Panel(GameObject parent, string name, bool active)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>One HUD control on its own object, and the button that calls its handler.</summary>
        static GameObject Control(GameObject parent, string type, string click)
        {
            if (Host.TypeOf(type) == null)
            {
                return null;
            }
            var go = Host.Child(parent, type.Substring(type.LastIndexOf('.') + 1), type);
            if (click != null)
            {
                Click(go, Host.Part(go), click);
            }
            return go;
        }

        static void Click(GameObject go, Component target, string method)
        {
            var handler = target == null ? null : target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (handler == null)
            {
                Console.WriteLine("[Player] " + go.name + " has no handler " + method);
                return;
            }
            go.AddComponent<Button>().onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, handler));
        }

        /// <summary>
        /// The notice panel beside the bottom bar, which it keeps above (its _parentBottomPanel): the panel shows a
        /// queued notice's text on its label (a binder of MessageText) and its reward rows, stays a few seconds, then hides.
        /// </summary>
        static void Notices(GameObject hud, GameObject bottom)
        {
            const string type = "Flibustiers.Client.Assets.System.Core.ClientNotificationController";
            var go = Control(hud, type, null);
            if (go == null)
            {
                return;
            }
            var controller = Host.Part(go);
            foreach (var (field, value) in new (string, object)[] { ("_parentBottomPanel", bottom.GetComponent<RectTransform>()),
                ("_itemPrefab", UnityEngine.Resources.Load<GameObject>("NotificationRewardItem").GetComponent(Host.TypeOf("GenericItemWidget"))),
                ("_timeToShow", 0.3f), ("_timeShowDuration", 3f), ("_timeToHide", 0.3f), ("_timeToHideByClick", 0.2f) })
            {
                Host.Replace(go, type, field, value);
            }
            // The panel's countdown bar: its tween component only lends its transform to the scale tween.
            ((Behaviour)Host.Field(controller, "_tweenScale")).enabled = false;
            var panel = ((Component)Host.Field(controller, "_notificationPanel")).gameObject;
            ((Component)Host.Field(controller, "_itemsContainer")).transform.SetParent(panel.transform, false);
            var message = new GameObject("message");
            message.transform.SetParent(panel.transform, false);
            var label = message.AddComponent<Text>();
            Host.Add(message, "Binding.TextBinder", ("_source", controller), ("_path", "MessageText"));
            Host.Replace(message, "Binding.TextBinder", "_label", label);
        }

        /// <summary>The resource bar: a HudResourcesControl listing one HudResourceItem per resource.</summary>
        static void ResourceBar(GameObject parent)
        {
            var control = Controls + "HudResourcesControl";
            var itemType = Host.TypeOf(Controls + "HudResourceItem");
            var bar = Control(parent, control, null);
            if (bar == null || itemType == null)
            {
                return;
            }
            var resourceType = itemType.GetField("_resourceType").FieldType;
            var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (var resource in Resources)
            {
                if (!Enum.IsDefined(resourceType, resource))
                {
                    continue;
                }
                var item = Host.Child(bar, resource, itemType.FullName, ("_resourceType", Enum.Parse(resourceType, resource)));
                var component = Host.Part(item);
                Click(item, component, "OnValueClick");
                items.Add(component);
            }
            Host.Set(bar, control, "_resourcesList", items);
        }
    }
}
