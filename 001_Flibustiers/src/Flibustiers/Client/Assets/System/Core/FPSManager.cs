/*
 * Raises Unity's target frame rate to 60 while there is touch or mouse input or a recent transform
 * change, but only when Game.Settings.IsShadowsOn; otherwise it sets 30. Registered transforms
 * keep a snapshot of local position, scale and rotation. Each Update compares every live transform
 * with its snapshot, calls Invalidate on any difference and then re-snapshots it. Invalidate keeps
 * the high rate for _maxCount further Update calls.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core {
    public class FPSManager {
        
        const int MaxFps = 60;
        const int DefaultFps = 30;
        private readonly Lifetime _lifetime;
        private readonly List<TransformCache> _transforms;

        private bool _invalidate;
        private int _count;
        private int _maxCount = 7;
        
        public FPSManager(Lifetime lifetime) {
            _lifetime = lifetime;
            _transforms = new List<TransformCache>();
        }
        
        public void RegisterTransformChange(Lifetime lifetime, Transform transform) {
            if(transform == null) return;
            // A transform already in the list is ignored, so each transform has at most one entry.
            if(_transforms.Any(t => t.Transform == transform)) return;
            
            var def = Lifetimes.CreateIntersection(_lifetime, lifetime);
            _transforms.Add(new TransformCache() {
                Transform = transform,
                Definition = def
            }.Save());
            
            // Whenever def's lifetime ends, whether here or through Terminate in Update, the entry
            // is dropped.
            def.Lifetime.AddAction(() => {
                _transforms.RemoveAll(t => t.Transform == transform);
            });
        }
        
        public void Update() {
            int fps = Application.targetFrameRate;
            // With shadows on, a touch gives 60 and no input with no pending invalidation gives
            // 30. With shadows off, the result is always 30.
            int target = (Input.touchCount != 0 || MousePressed || _invalidate) && Game.Settings.IsShadowsOn ? MaxFps : DefaultFps;

            if (target != fps) {
                Application.targetFrameRate = target;
            }    
            
            // After Invalidate, the next seven Updates see _invalidate true at the target line and
            // so request 60. The seventh Update reaches _count 7 and clears the flag.
            if (_invalidate) {
                _count++;
                if (_count >= _maxCount) {
                    _invalidate = false;
                }
            }

            var removeList = ListPool<TransformCache>.Pop();
            var list = ListPool<TransformCache>.Pop(_transforms);

            // Destroyed transforms are only collected here and are removed after the loop, so
            // _transforms is not changed during enumeration.
            foreach (var cache in list) {
                if(cache.NeedRemove) {
                    removeList.Add(cache);
                } else {
                    if (cache.IsInvalid) {
                        Invalidate();
                    }
                    cache.Save();
                }
            }

            if (removeList.Count > 0) {
                foreach (var remove in removeList) {
                    _transforms.Remove(remove);
                    remove.Definition.Terminate();
                }
            }
            
            ListPool.Push(list);
            ListPool.Push(removeList);
        }

        public void Invalidate() {
            _invalidate = true;
            _count = 0;
        }

        class TransformCache {
            public Transform Transform;
            public LifetimeDefinition Definition;
            public Vector3 LocalPosition;
            public Vector3 LocalScale;
            public Quaternion LocalRotation;

            public bool NeedRemove => Transform == null;
            /// <summary>
            /// This reads Transform, so it is only evaluated after NeedRemove has ruled out a
            /// destroyed transform.
            /// </summary>
            public bool IsInvalid => Transform.localPosition != LocalPosition ||
                                     Transform.localScale != LocalScale ||
                                     Transform.localRotation != LocalRotation;

            public TransformCache Save() {
                LocalPosition = Transform.localPosition;
                LocalScale = Transform.localScale;
                LocalRotation = Transform.localRotation;

                return this;
            }
        }

        bool MousePressed {
            get {
                // This checks buttons 0 to 2. The press and release frames count as input
                // alongside held buttons.
                for (int i = 0; i < 3; ++i) {
                    if (Input.GetMouseButton(i)) {
                        return true;
                    }

                    if (Input.GetMouseButtonDown(i)) {
                        return true;
                    }

                    if (Input.GetMouseButtonUp(i)) {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
