/*
 * Tags a binder class or field with the value type it binds, kept in BindToType.
 */
using System;
using UnityEngine;

namespace Binding {
   [AttributeUsage(
      AttributeTargets.Class
      | AttributeTargets.Field
   )]
    public class BindToAttribute : PropertyAttribute {
        public Type BindToType;

        public BindToAttribute(Type bindToType) {
            this.BindToType = bindToType;
        }
    }
}
