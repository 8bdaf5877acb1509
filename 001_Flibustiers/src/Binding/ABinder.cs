/*
 * The target side of binding: a component that shows one member of a source behaviour. Its source
 * and the member's name (with the arguments a bindable method takes) are set in the inspector.
 * Awake calls Init to get the member's getter or setter and to attach to the source; Bind runs
 * whenever the source is ready and the binder enabled, with init true the first time.
 */
using System;
using UnityEngine;

namespace Binding {
    public abstract class ABinder : MonoBehaviour {
        [SerializeField]
        private APropertyBindableBehaviour _source;

        [SerializeField]
        private string _path;

        [SerializeField]
        private string[] _arguments;

        private bool _hasGetter;
        private bool _bound;
        private bool _attached;

        public string Path {
            get { return _path; }
        }

        /// <summary>The object whose bindable members this binder reads and writes.</summary>
        protected APropertyBindableBehaviour Target {
            get { return _source; }
        }

        protected abstract void Bind(bool init);

        public void Rebind() {
            if (!_hasGetter || !isActiveAndEnabled || !_source.ReadyForBind)
                return;
            var init = !_bound;
            _bound = true;
            Bind(init);
        }

        protected void Init<T>(ref Func<T> getter, bool required = true) {
            var read = _source != null && !string.IsNullOrEmpty(_path) ? _source.GetBindableGetter(_path, _arguments) : null;
            if (read == null) {
                if (required)
                    Debug.LogWarning(name + ": " + GetType().Name + " finds no bindable '" + _path + "' to read");
                return;
            }
            getter = () => ConvertValue<T>(read());
            _hasGetter = true;
            Attach();
        }

        protected void Init<T>(ref Action<T> setter, bool required = true) {
            var write = _source != null && !string.IsNullOrEmpty(_path) ? _source.GetBindableSetter(_path) : null;
            if (write == null) {
                if (required)
                    Debug.LogWarning(name + ": " + GetType().Name + " finds no bindable '" + _path + "' to write");
                return;
            }
            setter = value => write(value);
            Attach();
        }

        protected virtual void OnEnable() {
            Rebind();
        }

        protected virtual void OnDisable() {
        }

        protected virtual void OnDestroy() {
            if (_attached && _source != null)
                _source.DetachBinder(this);
        }

        private void Attach() {
            if (_attached)
                return;
            _attached = true;
            _source.AttachBinder(this);
        }

        private static T ConvertValue<T>(object value) {
            if (value is T)
                return (T)value;
            if (value == null)
                return default(T);
            if (typeof(T) == typeof(string))
                return (T)(object)value.ToString();
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
