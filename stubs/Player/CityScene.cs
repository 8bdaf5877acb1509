// Stand-in for the Unity player: what the scene Scene_City held. The city root with its 52 build
// places (CityDescriptor's cells; the preset cells reserved for their building), the container the
// buildings load into, the city camera (Camera, MobileTouchCamera, CityViewport) and the level flag
// the badges are pooled from. Classes are named, so the scene still builds while one is out.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class CityScene
    {
        const string City = "Flibustiers.Client.System.Scripts.Components.City.";
        const int InsideCells = 26;
        const int CellsCount = 52;

        public static void Build()
        {
            var root = Host.Root("CityRoot", false, "CityRoot");
            if (Host.TypeOf("CityRoot") == null)
            {
                root.SetActive(true);
                return;
            }

            var places = Blank(root, "Places");
            var presets = Presets();
            var placeType = Host.TypeOf(City + "PlaceType");
            for (var i = 0; placeType != null && i < CellsCount; i++)
            {
                var place = Host.Child(places, "Place" + i, City + "PlaceComponent",
                    ("PlaceID", i), ("PlaceType", Enum.ToObject(placeType, i < InsideCells ? 0 : 1)));
                // A place bound to no building held None, the others their preset.
                var exact = presets != null && presets.Contains(Key(i)) ? presets[Key(i)]
                    : Enum.Parse(Host.TypeOf("BelneVo.Flibustiers.Common.Api.BuildingType"), "None");
                Host.Set(place, City + "PlaceComponent", "_exactBuilding", exact);
            }
            Host.Replace(root, "CityRoot", "Places", places);
            Host.Replace(root, "CityRoot", "Buildings", Blank(root, "Buildings"));

            // One camera object: the viewport, the touch camera and the root's main camera.
            var camera = Blank(root, "CityCamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<BitBenderGames.MobileTouchCamera>();
            Host.Add(camera, City + "CityViewport");
            Host.Replace(root, "CityRoot", "Viewport", Host.Part(camera));
            Host.Replace(root, "CityRoot", "TouchCamera", camera.GetComponent<BitBenderGames.MobileTouchCamera>());
            Host.Replace(root, "CityRoot", "MainCamera", camera.GetComponent<Camera>());

            // The badge template stays inactive; the tooltips take clones of it from a pool.
            var flag = Blank(root, "LevelFlag");
            Host.Add(flag, City + "BuildingLevelIconComponent");
            flag.SetActive(false);
            Host.Replace(root, "CityRoot", "LevelFlag", flag);

            // The city root shows and hides its own object.
            Host.Set(root, "CityRoot", "_roots", new[] { root });
            root.SetActive(true);
        }

        static GameObject Blank(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>The cells reserved for one building: CityDescriptor.BuildingPresetsWithBarracks.</summary>
        static IDictionary Presets()
        {
            var descriptor = Host.TypeOf("BelneVo.Flibustiers.Common.Descriptors.CityDescriptor");
            return descriptor?.GetField("BuildingPresetsWithBarracks", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as IDictionary;
        }

        static object Key(int cell)
        {
            return Activator.CreateInstance(Host.TypeOf("BelneVo.Flibustiers.Common.Api.CityCellId"), cell);
        }
    }
}
