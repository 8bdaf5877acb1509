/*
 * ScriptableObject asset pairing each BoostKind with a sprite name, searched in list order. The
 * context menu command fills the list only when it is null or empty.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class EnumToImageMap : ScriptableObject
{
    public List<EnumImage> images;
    
    [Serializable]
    public class EnumImage
    {
        public string ImageName;
        public BoostKind Kind;
    }

    public string GetSpriteName(BoostKind kind)
    {
        foreach (var image in images)
        {
            if(image.Kind == kind)
                return image.ImageName;
        }

        return null;
    }

    #region Editor
    [ContextMenu("Fill if empty")]
    public void FillList()
    {
        // New entries get only a Kind; ImageName stays null until set on the asset.
        if(images != null && images.Count > 0) return;
        
        images  = new List<EnumImage>();
        var values = Enum.GetValues(typeof(BoostKind));
        foreach (BoostKind value in values)
        {
            images.Add(new EnumImage{Kind = value});
        }
    }
    #endregion
}
