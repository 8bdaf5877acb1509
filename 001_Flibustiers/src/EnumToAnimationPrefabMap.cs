/*
 * Maps a monster kind string to a Spine SkeletonAnimation prefab through a serialized list. Lookup
 * scans the list in order, ignores case, and returns the first match, or null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class EnumToAnimationPrefabMap : ScriptableObject
{
    public List<EnumPrefab> prefabs;

    public SkeletonAnimation GetAnimationPrefab(string kind)
    {
        foreach (var prefab in prefabs)
        {
            if (prefab.MonsterKind.ToLower() == kind.ToLower())
            {
                return prefab.SpinePrefab;
            }
        }

        return null;
    }

    [Serializable]
    public class EnumPrefab
    {
        public SkeletonAnimation SpinePrefab;
        public string MonsterKind;
    }
}
