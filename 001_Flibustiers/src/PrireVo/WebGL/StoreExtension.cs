/*
 * Empty store extension with no members, satisfying IStoreExtension.
 */
using UnityEngine.Purchasing;

namespace PrireVo.WebGL
{
    public class StoreExtension : IStoreExtension
    {
    }
}
