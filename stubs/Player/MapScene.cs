// Stand-in for the Unity player: what the kingdom map's prefab held beyond its components (Prefabs/Map,
// MapViewPrefab): one camera object looking down on the map (Camera, MobileTouchCamera, the touch input and the
// camera angle) and the ground the camera's rays hit (a flat BoxCollider under the whole map). A tap on a map
// object is a finger on the map: the touch input reports the object's point on screen. The kingdoms overview's
// prefab (KingdomsMap) held its camera and a tile of eight kingdom slots. The empty cell's and the monster's popups held
// the row their restrictions are cloned from, the markers' tab its marker and filter rows, the marker's popup its type rows and comment field; the convoy's resource rows (the market's and the alliance hall's) a slider, its range bound to the row's MaxValue; the army picker's tab held its list of troops: a CollectionBinder on "Troops" cloning a TroopSelectItem row, set up by the tab's SetupTroop, the row's slider bound to its SliderProgress.
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class MapScene
    {
        const string View = "Map.View.MapViewPrefab";

        public const string ChooseArmyTab = "UIPrefabs/Tabs/ChooseArmy/ChooseArmyTab";
        public const string EmptyCellPopUp = "UIPrefabs/Popups/EmptyCellPopUp";
        public const string MonsterPopUp = "UIPrefabs/Popups/MonsterPopUp";
        public const string MarkersTab = "UIPrefabs/Tabs/Markers/MarkersTab";
        public const string MarkerInfoPopUp = "UIPrefabs/Popups/MarkerInfoPopUp";
        public const string KingdomsMap = "KingdomsMap";
        public const string ResourcesHelpTab = "UIPrefabs/Tabs/MarketResourcesHelp/MarketResourcesHelpTab";
        public const string HallResourcesHelpTab = "UIPrefabs/Tabs/AllianceHalls/AllianceHallResourcesHelpTab";

        /// <summary>What a loaded prefab held beyond the view table's components, for the prefabs named here.</summary>
        public static void Build(string path, GameObject prefab)
        {
            const string restriction = "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.RestrictionItem";
            if (path == EmptyCellPopUp)
            {
                Row(prefab, "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.MoveCityRestrictionsContent", "_restrictionItem", restriction);
                return;
            }
            if (path == MonsterPopUp)
            {
                Row(prefab, "Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom.MonsterRestrictionsInfo", "_restrictionItem", restriction);
                return;
            }
            if (path == KingdomsMap)
            {
                // The overview's view: one camera object (Camera and MobileTouchCamera), the tooltip and tile
                // templates kept inactive, a tile holding eight kingdom slots, each with its anchor.
                var view = (Component)Host.Field(prefab.GetComponent(Host.TypeOf("KingdomsMapPrefab")), "_mapView");
                var overviewCamera = new GameObject("Camera");
                overviewCamera.transform.SetParent(prefab.transform, false);
                overviewCamera.transform.localPosition = new Vector3(0, 0, -30);
                // The view lays its tiles out on its own x and z; turned up, they face the camera in the x, y plane
                // the view's camera bounds and FocusKingdom work in.
                view.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                overviewCamera.AddComponent<Camera>();
                Host.Set(view.gameObject, "KingdomsMapView", "_camera", overviewCamera.GetComponent<Camera>());
                Host.Set(view.gameObject, "KingdomsMapView", "_touchCamera", overviewCamera.AddComponent<BitBenderGames.MobileTouchCamera>());
                ((Component)Host.Field(view, "_tooltip")).gameObject.SetActive(false);
                var kingdomsTile = (Component)Host.Field(view, "_mapTile");
                var slots = new System.Collections.Generic.List<Component>();
                for (var i = 0; i < 8; i++)
                {
                    var slot = Host.Child(kingdomsTile.gameObject, "kingdom" + i, "KingdomPrefab");
                    Host.Set(slot, "KingdomPrefab", "_anchor", slot.transform);
                    slots.Add(Host.Part(slot));
                }
                var array = System.Array.CreateInstance(Host.TypeOf("KingdomPrefab"), slots.Count);
                for (var i = 0; i < slots.Count; i++)
                {
                    array.SetValue(slots[i], i);
                }
                Host.Set(kingdomsTile.gameObject, "KingdomsMapTilePrefab", "_kingdoms", array);
                kingdomsTile.gameObject.SetActive(false);
                return;
            }
            if (path == MarkerInfoPopUp)
            {
                const string content = "Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom.MarkerInfoContent";
                Row(prefab, content, "_markerTypePrefab", "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.MarkerTypeItem");
                // The marker's comment field, its text written into the popup's Comment.
                var comment = new GameObject("comment");
                comment.transform.SetParent(prefab.transform, false);
                comment.AddComponent<UnityEngine.UI.InputField>().onEndEdit.AddPersistentListener(prefab.GetComponent(Host.TypeOf(content)), "set_Comment");
                return;
            }
            if (path == MarkersTab)
            {
                const string tab = "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.Kingdom_MarkersTab";
                Row(prefab, tab, "_markerItemPrefab", "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.Kingdom_MarkersTabItem");
                Row(prefab, tab, "_filterItemPrefab", "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.MarkerTypeItem");
                return;
            }
            if (path == ResourcesHelpTab || path == HallResourcesHelpTab)
            {
                // Each resource row's amount field, its text read into the row's SelectedText.
                var tab = prefab.GetComponent(Host.TypeOf(path == ResourcesHelpTab ? "Market_ResourcesHelpTab" : "AllianceHall_ResourcesHelpTab"));
                var row = (Component)Host.Field(tab, "_itemPrefab");
                var amount = new GameObject("amount");
                amount.transform.SetParent(row.transform, false);
                var slider = amount.AddComponent<UnityEngine.UI.Slider>();
                slider.wholeNumbers = true;
                slider.onValueChanged.AddPersistentListener(row, "OnSliderValueChanged", slider);
                var range = amount.AddComponent<Binding.SliderMaxValueBinder>();
                Host.Set(amount, "Binding.SliderMaxValueBinder", "_source", row);
                Host.Set(amount, "Binding.SliderMaxValueBinder", "_path", "MaxValue");
                Host.Set(amount, "Binding.SliderMaxValueBinder", "_slider", slider);
                return;
            }
            if (path == ChooseArmyTab)
            {
                var troop = List(prefab, "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.ChooseArmyTab", "Troops",
                    "Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom.TroopSelectItem", "SetupTroop");
                // Each troop row's slider, bound both ways to the row's SliderProgress: a drag sets the row's count.
                var slider = (UnityEngine.UI.Slider)Host.Field(Host.Part(troop), "_slider");
                slider.wholeNumbers = true;
                slider.gameObject.AddComponent<Binding.SliderBinder>();
                Host.Set(slider.gameObject, "Binding.SliderBinder", "_source", Host.Part(troop));
                Host.Set(slider.gameObject, "Binding.SliderBinder", "_path", "SliderProgress");
                Host.Set(slider.gameObject, "Binding.SliderBinder", "_slider", slider);
                return;
            }

            var type = Host.TypeOf(View);
            if (path != "Prefabs/Map" || type == null || prefab.GetComponent(type) == null)
            {
                return;
            }
            var camera = new GameObject("Camera");
            camera.transform.SetParent(prefab.transform, false);
            camera.transform.localPosition = new Vector3(0, 30, 0);
            camera.transform.localRotation = Quaternion.Euler(60, 0, 0);
            camera.AddComponent<Camera>();
            var touch = camera.AddComponent<BitBenderGames.MobileTouchCamera>();
            touch.IsEnableInput = true;
            Host.Set(prefab, View, "_camera", camera.GetComponent<Camera>());
            Host.Set(prefab, View, "_touchCamera", touch);
            Host.Set(prefab, View, "_inputController", camera.AddComponent<BitBenderGames.TouchInputController>());
            Host.Set(prefab, View, "_cameraAngle", camera.AddComponent<BitBenderGames.MobileCameraAngle>());

            var ground = new GameObject("Ground");
            ground.transform.SetParent(prefab.transform, false);
            var collider = ground.AddComponent<BoxCollider>();
            collider.size = new Vector3(100000, 0, 100000);
            Host.Set(prefab, View, "_collider", collider);

            // The ground tile the map falls back to when its background data is missing (MapBackgroundProvider).
            const string tileType = "Map.View.Components.MapBackgroundCellPrefab";
            var tile = Host.Child(prefab, "Ground_04", tileType, ("_id", "Ground_04"));
            var tiles = System.Array.CreateInstance(Host.TypeOf(tileType), 1);
            tiles.SetValue(Host.Part(tile), 0);
            Host.Set(prefab, View, "_backgroundCellPrefabs", tiles);
        }

        /// <summary>The class on the row template a GameObject field of the prefab's view holds.</summary>
        static void Row(GameObject prefab, string view, string field, string row)
        {
            var content = prefab.GetComponent(Host.TypeOf(view));
            var template = (GameObject)Host.Field(content, field);
            Host.Add(template, row);
            StandIn.Fill(Host.Part(template));
        }

        /// <summary>
        /// A list the prefab's view held: a container with a CollectionBinder reading the tab's collection, an inactive
        /// row template with the row's class, and the setup call the inspector wired. Returns the row template.
        /// </summary>
        static GameObject List(GameObject prefab, string tab, string collection, string row, string setup)
        {
            var source = prefab.GetComponent(Host.TypeOf(tab));
            var list = new GameObject(collection.ToLowerInvariant());
            list.transform.SetParent(prefab.transform, false);
            var template = new GameObject(Host.TypeOf(row).Name);
            template.transform.SetParent(prefab.transform, false);
            Host.Add(template, row);
            StandIn.Fill(Host.Part(template));
            template.SetActive(false);
            var binder = list.AddComponent<Binding.CollectionBinder>();
            Host.Set(list, "Binding.CollectionBinder", "_source", source);
            Host.Set(list, "Binding.CollectionBinder", "_path", collection);
            Host.Set(list, "Binding.CollectionBinder", "_container", list.transform);
            Host.Set(list, "Binding.CollectionBinder", "_prefab", template);
            var field = typeof(Binding.CollectionBinder).GetField("_setupEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ((UnityEngine.Events.UnityEventBase)field.GetValue(binder)).AddPersistentListener(source, setup);
            return template;
        }

        /// <summary>The map cell a cell's view stands on ("x,y"), or null for any other object.</summary>
        public static string Cell(GameObject go)
        {
            var parent = go.transform.parent;
            if (parent == null || parent.name != "Cells" || parent.parent == null || parent.parent.parent != null)
            {
                return null;
            }
            var point = Flibustiers.Client.Assets.System.Core.Game.State.MapManager.View.Converter.WorldToMap(go.transform.position);
            return point.x + "," + point.y;
        }

        /// <summary>
        /// A finger on a map object: the map's touch input gets the object's point on the map camera's screen.
        /// False when the object is not under a map camera.
        /// </summary>
        public static bool Tap(GameObject go)
        {
            return go.activeInHierarchy && go.GetComponentInParent<Canvas>() == null && Tap(go.transform.position);
        }

        /// <summary>A finger on the map cell "x,y", whatever stands on it ("tap cell 101,201").</summary>
        public static bool TapCell(string cell)
        {
            var xy = cell.Split(',');
            var world = Flibustiers.Client.Assets.System.Core.Game.State.MapManager.View.Converter.MapToWorld(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
            return Tap((Vector3)world);
        }

        static bool Tap(Vector3 world)
        {
            var input = Object.FindObjectsOfType<BitBenderGames.TouchInputController>().FirstOrDefault(i => i.isActiveAndEnabled);
            var camera = input == null ? null : input.GetComponent<Camera>();
            if (camera == null)
            {
                return false;
            }
            var field = typeof(BitBenderGames.TouchInputController).GetField("OnInputClick",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var click = field.GetValue(input) as System.Action<Vector3, bool, bool>;
            click?.Invoke(camera.WorldToScreenPoint(world), false, false);
            return click != null;
        }
    }
}
