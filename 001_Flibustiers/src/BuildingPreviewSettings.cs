/*
 * Per-building preview tuning: the offset added to the cell position and the camera's distance
 * from that point.
 */
using System;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;

[Serializable]
public class BuildingPreviewSettings
{  
   [HideInInspector]
   public string Name;
   
   public BuildingType buildingType;
   
   public Vector3 deltaPosition = new Vector3(0, 0, 3f);

   public float distance = 25;
}
