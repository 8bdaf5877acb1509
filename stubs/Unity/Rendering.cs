// Stands in for the Unity engine: cameras, canvases, renderers, particles, animator, audio source. Nothing is drawn;
// each keeps the state set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> Cameras = new List<Camera>();

        public Camera()
        {
            Cameras.Add(this);
        }

        public static Camera main
        {
            get
            {
                Cameras.RemoveAll(c => !c);
                // Falls back to any active, enabled camera when none is tagged MainCamera, while
                // Unity's Camera.main gives null.
                return Cameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")) ?? Cameras.Find(c => c.isActiveAndEnabled);
            }
        }

        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Cameras.FindAll(c => c && c.isActiveAndEnabled).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        /// <summary>
        /// Always the screen's width over height, and the setter is ignored, unlike Unity, where a
        /// set aspect holds until ResetAspect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { } }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }

        public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float a = aspect;
                float n = nearClipPlane;
                float f = farClipPlane;
                var m = new Matrix4x4();
                if (orthographic)
                {
                    m.m00 = 1f / (orthographicSize * a);
                    m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (f - n);
                    m.m23 = -(f + n) / (f - n);
                    m.m33 = 1f;
                }
                else
                {
                    float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                    m.m00 = t / a;
                    m.m11 = t;
                    m.m22 = -(f + n) / (f - n);
                    m.m23 = -2f * f * n / (f - n);
                    m.m32 = -1f;
                }
                return m;
            }
            // Setting a projection is ignored, and the getter always rebuilds the matrix from the
            // camera's fields, unlike Unity, which keeps a set matrix.
            set { }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) / 2f, (clip.y / w + 1f) / 2f, -c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Ray ray = ViewportPointToRay(position);
            return ray.GetPoint(position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 o = transform.position + transform.right * ((position.x * 2f - 1f) * orthographicSize * aspect) + transform.up * ((position.y * 2f - 1f) * orthographicSize);
                return new Ray(o, transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3((position.x * 2f - 1f) * t * aspect, (position.y * 2f - 1f) * t, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        public void Render() { }
        public void ResetAspect() { }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int targetDisplay { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas[] all = GetComponentsInParent<Canvas>();
                return all.Length > 0 ? all[all.Length - 1] : this;
            }
        }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color _color = Color.white;
        float _alpha = 1f;

        public bool cull { get; set; }
        public int materialCount { get; set; }
        public void SetColor(Color color) { _color = color; }
        public Color GetColor() { return _color; }
        public void SetAlpha(float alpha) { _alpha = alpha; }
        public float GetAlpha() { return _alpha; }
        public void SetMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { }
    }

    public class Renderer : Component
    {
        Material[] _materials = { new Material((Shader)null) };

        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and active, while Unity reports whether some
        /// camera actually sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// A unit box at the transform's position, not the bounds of what the renderer draws as in
        /// Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public bool receiveShadows { get; set; }

        public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } set { _materials = new[] { value }; } }
        /// <summary>
        /// Returns the shared material itself, while Unity's material getter hands back a copy for
        /// this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        public void GetMaterials(List<Material> m) { GetSharedMaterials(m); }

        public void GetSharedMaterials(List<Material> m)
        {
            m.Clear();
            m.AddRange(_materials);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        /// <summary>
        /// mesh and sharedMesh are one object here, while Unity's mesh getter makes an instance
        /// copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];

        public int positionCount { get { return _positions.Length; } set { Array.Resize(ref _positions, value); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) { return _positions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            positionCount = positions.Length;
            Array.Copy(positions, _positions, positions.Length);
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(_positions, positions, n);
            return n;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void Clear() { }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem _owner;

            public float duration { get; set; }
            public bool loop { get; set; }
            public float simulationSpeed { get; set; }
            public MinMaxGradient startColor { get; set; }
            public float startSizeMultiplier { get; set; }
            public float startLifetimeMultiplier { get; set; }
            public float startSpeedMultiplier { get; set; }
            public int maxParticles { get; set; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct EmissionModule
        {
            public bool enabled { get; set; }
            public float rateOverTimeMultiplier { get; set; }
        }

        bool _playing;

        /// <summary>
        /// Each read gives a fresh struct whose values go nowhere, so settings written through it
        /// are lost, unlike Unity's modules, which write through to the particle system.
        /// </summary>
        public MainModule main { get { return new MainModule { _owner = this }; } }
        public EmissionModule emission { get { return new EmissionModule { enabled = true }; } }
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }
        public bool isPaused { get; private set; }
        public bool isEmitting { get { return _playing; } }
        /// <summary>
        /// Always zero, since no particles are simulated.
        /// </summary>
        public int particleCount { get { return 0; } }
        public float time { get; set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { _playing = true; isPaused = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { _playing = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { _playing = false; }
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }
        public bool IsAlive() { return _playing; }
        public bool IsAlive(bool withChildren) { return _playing; }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    public struct AnimatorStateInfo
    {
        internal int _nameHash;

        public int fullPathHash { get { return _nameHash; } }
        public int shortNameHash { get { return _nameHash; } }
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }

        public bool IsName(string name) { return Animator.StringToHash(name) == _nameHash; }
        public bool IsTag(string tag) { return false; }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate,
        CullUpdateTransforms,
        CullCompletely
    }

    // Keeps parameters and the state last played; plays no clips.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> _params = new Dictionary<int, object>();
        int _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public int layerCount { get { return 1; } }

        internal float _eventDue;

        // A state is entered: its (missing) clip ends after StandIn.AnimationClipLength and sends StandIn.AnimationEvents.
        void Enter()
        {
            _eventDue = Time.time + StandIn.AnimationClipLength;
            if (!Runtime.Animators.Contains(this))
                Runtime.Animators.Add(this);
        }

        internal override void OnEnabledByRuntime() { Enter(); }

        /// <summary>
        /// Uses string.GetHashCode, so ids differ from the ones Unity computes for the same name.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        T Get<T>(int id)
        {
            object v;
            return _params.TryGetValue(id, out v) && v is T ? (T)v : default(T);
        }

        /// <summary>
        /// A trigger here restarts the state timer and stays set until ResetTrigger, while Unity
        /// clears a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { _params[StringToHash(name)] = true; Enter(); }
        public void SetTrigger(int id) { _params[id] = true; Enter(); }
        public void ResetTrigger(string name) { _params[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { _params[id] = false; }
        public void SetBool(string name, bool value) { _params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { _params[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { _params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { _params[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetFloat(string name, float value) { _params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { _params[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }

        public void Play(string stateName) { _state = StringToHash(stateName); Enter(); }
        public void Play(string stateName, int layer) { Play(stateName); }
        /// <summary>
        /// The layer and start time are ignored, and the state always starts over.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void Play(int stateNameHash) { _state = stateNameHash; Enter(); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash); }
        /// <summary>
        /// Jumps to the state at once, and the fade time and layer are ignored.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName); }
        public void StopPlayback() { }
        public void StartPlayback() { }
        public void Rebind() { }
        public void Update(float deltaTime) { }

        /// <summary>
        /// Reports the last played state as already finished (normalizedTime 1), with length 1 and
        /// no loop, whatever clip it would have.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { _nameHash = _state, normalizedTime = 1f }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        /// <summary>
        /// Always false, since no transitions are modelled.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    // Keeps clip, volume and play state; makes no sound.
    public sealed class AudioSource : Behaviour
    {
        bool _playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return _playing && isActiveAndEnabled; } }

        public void Play() { _playing = clip != null; time = 0f; }
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Starts at once and ignores the delay, while Unity waits before playing.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
        public void UnPause() { _playing = clip != null; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, while in Unity a one-shot counts as
        /// playing until it ends.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }

        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Accepts any name and returns true, while Unity returns false for a name that isn't
            // an exposed parameter of the mixer.
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return _values.TryGetValue(name, out value); }

        public bool ClearFloat(string name) { return _values.Remove(name); }

        /// <summary>
        /// Always one new group named after subPath, while Unity searches the mixer's groups and
        /// may find none.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new[] { new AudioMixerGroup { name = subPath, audioMixer = this } }; }

        /// <summary>
        /// Always a new snapshot, never the null Unity gives for an unknown name.
        /// </summary>
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name }; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
