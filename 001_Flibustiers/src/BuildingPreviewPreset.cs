/*
 * Holds per-building camera preview settings in a ScriptableObject list, looked up by building
 * type, with a context-menu helper that seeds one entry per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;

    public class BuildingPreviewPreset : ScriptableObject
    {
        [SerializeField] private List<BuildingPreviewSettings> _previewSettings = new List<BuildingPreviewSettings>();

        public BuildingPreviewSettings GetPreviewSettings(BuildingType building)
        {
            // The first match wins; a type with no entry gets fresh defaults (offset (0, 0, 3),
            // distance 25), which are not added to the list.
            return _previewSettings.Find(i => i.buildingType == building) ?? new BuildingPreviewSettings() {buildingType = building};
        }

        [ContextMenu("FillEmptyList")]
        public void FillEmptyList()
        {
            // Seeds only an empty list, so existing tuning is never overwritten.
            if (_previewSettings.Count > 0)
            {
                return;
            }

            foreach (var buildingType in (BuildingType[]) Enum.GetValues(typeof(BuildingType)))
            {
                _previewSettings.Add(new BuildingPreviewSettings() {Name = buildingType.ToString(), buildingType = buildingType});
            }
        }
    }
