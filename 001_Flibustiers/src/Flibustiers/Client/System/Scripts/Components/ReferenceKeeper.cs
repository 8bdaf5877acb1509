/*
 * Keeps a serialized list of Unity objects referenced from this component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components
{
    public class ReferenceKeeper : MonoBehaviour
    {
        public List<Object> Objects = new List<Object>();
    }
}
