/*
 * A note for whoever wires binders to a bindable member: what it gives or what its parameter must
 * hold. Highlight marks a note that must not be missed.
 */
using System;

namespace Binding {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class BindableDescAttribute : Attribute {
        public string Description { get; private set; }

        public bool Highlight { get; private set; }

        public BindableDescAttribute(string description, bool highlight = false) {
            Description = description;
            Highlight = highlight;
        }
    }
}
