/*
 * Turns a box collider on or off to match a bool getter, which Awake hands by reference to the
 * base Init before any Bind uses it.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Extensions.Binding {
    [global::Binding.BindTo(typeof(bool))]
    public class BoxColliderBinder : global::Binding.ABinder
    {
        [SerializeField] private BoxCollider _collider;
        private Func<bool> _getter;

        protected override void Bind(bool init) => _collider.enabled =  _getter();

        private void Awake() => Init(ref _getter);
    }
}
