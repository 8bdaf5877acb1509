/*
 * The source side of binding. Binders name one of its [Bindable] members; it rebinds them all once
 * it is made ready, and afterwards only those that name a property raised as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Binding {
    public abstract class APropertyBindableBehaviour : MonoBehaviour, IBindersNotifier {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                                                 | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly List<ABinder> _binders = new List<ABinder>();
        // Ready from the start: a list's card (TroopTierItem) is only set up, never made ready, and
        // its binders bind when it is shown; a view that fills itself first makes itself unready.
        private bool _readyForBind = true;

        public bool ReadyForBind {
            get { return _readyForBind; }
        }

        public void AttachBinder(ABinder binder) {
            if (!_binders.Contains(binder))
                _binders.Add(binder);
        }

        public void DetachBinder(ABinder binder) {
            _binders.Remove(binder);
        }

        public void MakeBindReadyAndRebindAll() {
            _readyForBind = true;
            RebindAll();
        }

        public void RebindAll() {
            foreach (var binder in _binders.ToArray())
                binder.Rebind();
        }

        public void MakeBindUnready() {
            _readyForBind = false;
        }

        protected void RaisePropertyChanged(string propertyName) {
            if (!_readyForBind)
                return;
            foreach (var binder in _binders.ToArray()) {
                if (binder.Path == propertyName)
                    binder.Rebind();
            }
        }

        /// <summary>
        /// Reads the [Bindable] property or method named <paramref name="path"/>; a method gets
        /// <paramref name="arguments"/> converted to its parameter types. Null when there is none.
        /// </summary>
        protected internal virtual Func<object> GetBindableGetter(string path, string[] arguments) {
            for (var type = GetType(); type != null && type != typeof(APropertyBindableBehaviour); type = type.BaseType) {
                var property = type.GetProperty(path, MemberFlags);
                if (property != null && property.CanRead && property.IsDefined(typeof(BindableAttribute), true))
                    return () => property.GetValue(this, null);

                var method = type.GetMethods(MemberFlags)
                    .FirstOrDefault(m => m.Name == path && m.IsDefined(typeof(BindableAttribute), true));
                if (method != null) {
                    var parameters = method.GetParameters();
                    var values = new object[parameters.Length];
                    for (var i = 0; i < parameters.Length; i++) {
                        values[i] = arguments != null && i < arguments.Length
                            ? Convert.ChangeType(arguments[i], parameters[i].ParameterType)
                            : null;
                    }
                    return () => method.Invoke(this, values);
                }
            }
            return null;
        }

        /// <summary>Writes the [Bindable] property named <paramref name="path"/>; null when it has no setter.</summary>
        protected internal virtual Action<object> GetBindableSetter(string path) {
            for (var type = GetType(); type != null && type != typeof(APropertyBindableBehaviour); type = type.BaseType) {
                var property = type.GetProperty(path, MemberFlags);
                if (property != null && property.CanWrite && property.IsDefined(typeof(BindableAttribute), true))
                    return value => property.SetValue(this, value, null);
            }
            return null;
        }
    }
}
