/*
 * Empty store configuration object that carries no settings or state.
 */
using UnityEngine.Purchasing.Extension;

namespace PrireVo.WebGL
{
    public class StoreConfiguration : IStoreConfiguration
    {

    }
}
