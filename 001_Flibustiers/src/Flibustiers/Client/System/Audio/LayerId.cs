/*
 * Serializable wrapper around an integer layer id, compared and hashed by that id alone.
 */
using System;
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    [Serializable]
    public struct LayerId
    {
        [SerializeField]
        private int _id;

        /// <summary>
        /// Since equality uses only _id, default(LayerId) equals None.
        /// </summary>
        public static LayerId None = new LayerId { _id = 0 };

        public LayerId(int uid)
        {
            _id = uid;
        }

        public static bool operator ==(LayerId one, LayerId two)
        {
            return one._id == two._id;
        }

        public static bool operator !=(LayerId one, LayerId two)
        {
            return !(one == two);
        }

        /// <summary>
        /// The hash is the id itself, consistent with Equals and ==.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }

        public override bool Equals(object obj)
        {
            return obj is LayerId && _id == ((LayerId)obj)._id;
        }
    }
}
