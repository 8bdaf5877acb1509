/*
 * Marks a member of an APropertyBindableBehaviour that binders may name: a property, or a method
 * whose parameters the binder supplies. ReturnType tells which enum a member typed Enum returns.
 */
using System;

namespace Binding {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class BindableAttribute : Attribute {
        public Type ReturnType { get; set; }

        public BindableAttribute() {
        }

        public BindableAttribute(Type returnType) {
            ReturnType = returnType;
        }
    }
}
