/*
 * Asset listing audio layers, each with a name, numeric id, shared-source flag and volume; it only
 * stores data and exposes the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    public class AudioSettings : ScriptableObject
    {
        [SerializeField]
        private List<Layer> _layers;
        
        public List<Layer> Layers => _layers;
        
        [global::System.Serializable]
        public struct Layer
        {
            public string Name;
            public int Uid;
            public bool CommonSource;
            public float Volume;
        }
    }
}
