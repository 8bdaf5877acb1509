/*
 * Marks a serialized field with the Unity asset type it should refer to; the type passed to the
 * constructor is read back through AssetType.
 */
using System;
using UnityEngine;

namespace AssetRefUtil
{
/// <summary>
/// Asset type for a serialized AssetRef, mark with this
/// if it needs to point to an asset.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AssetTypeAttribute : PropertyAttribute
{
    private Type _assetType;
    
    public AssetTypeAttribute(Type assetType)
    {
        _assetType = assetType;
    }
    
    public Type AssetType { get { return _assetType; } }
}
}
