// Stand-in for the Unity engine, not the engine: a plain object model with the members the game's scripts
// call, audio that only keeps time, and a frame loop (Engine.PlayFrame) that sends the engine's messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine {
    public class SerializeField : System.Attribute {}

    public class Object {
        internal bool _destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// The object is destroyed at once here, so it compares equal to null immediately. Unity
        /// instead destroys objects after the current Update loop.
        /// </summary>
        public static void Destroy (Object obj) {
            if ( obj != null )
                obj.DestroyNow();
        }

        internal virtual void DestroyNow () { _destroyed = true; }

        public static bool operator == (Object a, Object b) {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator != (Object a, Object b) { return !(a == b); }
        public static implicit operator bool (Object obj) { return obj != null; }
    }

    public class GameObject : Object {
        internal static List<GameObject> _all = new List<GameObject>();
        internal List<Component> _components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject (string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            _all.Add(this);
        }

        /// <summary>
        /// Behaviours that become active get Awake (the first time) and OnEnable, the others OnDisable.
        /// </summary>
        public void SetActive (bool value) {
            MonoBehaviour[] behaviours = transform.GetComponentsInChildren<MonoBehaviour>(true);
            bool[] wasActive = behaviours.Select(b => b.gameObject.activeInHierarchy).ToArray();
            activeSelf = value;
            for ( int i = 0; i < behaviours.Length; ++i ) {
                if ( behaviours[i].gameObject.activeInHierarchy != wasActive[i] )
                    behaviours[i].OnActiveChanged(!wasActive[i]);
            }
        }

        public T AddComponent<T> () where T : Component, new() {
            T component = new T { gameObject = this };
            _components.Add(component);
            if ( component is MonoBehaviour behaviour && activeInHierarchy )
                behaviour.OnActiveChanged(true);
            return component;
        }

        public T GetComponent<T> () { return _components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Finds an active object by name or by a "A/B" path of names.
        /// </summary>
        public static GameObject Find (string path) {
            string[] names = path.Split('/');
            foreach ( GameObject go in _all ) {
                Transform t = go.name == names[0] && go.activeInHierarchy ? go.transform : null;
                for ( int i = 1; i < names.Length && t != null; ++i )
                    t = t.FindChild(names[i]);
                if ( t != null )
                    return t.gameObject;
            }
            return null;
        }

        internal override void DestroyNow () {
            base.DestroyNow();
            _all.Remove(this);
            foreach ( Transform child in transform._children.ToArray() )
                child.gameObject.DestroyNow();
            foreach ( Component component in _components.ToArray() )
                component.DestroyNow();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T> () { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
            IEnumerable<T> own = includeInactive || gameObject.activeInHierarchy ? gameObject._components.OfType<T>() : Enumerable.Empty<T>();
            return own.Concat(transform._children.SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        internal override void DestroyNow () {
            base.DestroyNow();
            gameObject._components.Remove(this);
        }
    }

    public class Transform : Component {
        internal List<Transform> _children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition;

        public Transform parent {
            get { return _parent; }
            set {
                if ( _parent != null )
                    _parent._children.Remove(this);
                _parent = value;
                if ( value != null )
                    value._children.Add(this);
            }
        }
        /// <summary>
        /// Only parent positions are added here, and rotation and scale are ignored. Unity's
        /// position applies both.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform FindChild (string name) { return _children.FirstOrDefault(c => c.name == name); }
    }

    public class MonoBehaviour : Component {
        internal bool _awoken, _started;

        public Coroutine StartCoroutine (IEnumerator routine) {
            Coroutine coroutine = new Coroutine { _routine = routine, _owner = this };
            Engine._coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void OnActiveChanged (bool active) {
            if ( active && !_awoken ) {
                _awoken = true;
                Send("Awake");
            }
            Send(active ? "OnEnable" : "OnDisable");
        }

        internal void Send (string message) {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if ( method != null )
                method.Invoke(this, null);
        }
    }

    public class Coroutine {
        internal IEnumerator _routine;
        internal MonoBehaviour _owner;
        internal Coroutine _waitFor;
        internal float _waitUntil;
        internal bool _done;

        internal void Step () {
            // Only a missing or destroyed owner ends a coroutine here. Unity also stops a
            // behaviour's coroutines when its GameObject is deactivated.
            _done |= _owner == null;
            if ( _done || (_waitFor != null && !_waitFor._done) || Time.time < _waitUntil )
                return;
            if ( !_routine.MoveNext() ) {
                _done = true;
                return;
            }
            _waitFor = _routine.Current as Coroutine;
            _waitUntil = _routine.Current is WaitForSeconds wait ? Time.time + wait._seconds : 0;
        }
    }

    public class WaitForSeconds {
        internal float _seconds;
        public WaitForSeconds (float seconds) { _seconds = seconds; }
    }

    /// <summary>
    /// The host's side: one call plays a frame.
    /// </summary>
    public static class Engine {
        internal static List<Coroutine> _coroutines = new List<Coroutine>();

        public static void PlayFrame (float deltaTime = 0.02f) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] behaviours = GameObject._all.Where(go => go.activeInHierarchy).SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray();
            foreach ( MonoBehaviour behaviour in behaviours.Where(b => !b._started) ) {
                behaviour._started = true;
                behaviour.Send("Start");
            }
            // FixedUpdate runs exactly once per played frame here, whatever the deltaTime. Unity
            // runs it zero or more times per frame on its own fixed timestep.
            Send(behaviours, "FixedUpdate");
            Send(behaviours, "Update");
            foreach ( Coroutine coroutine in _coroutines.ToArray() )
                coroutine.Step();
            _coroutines.RemoveAll(c => c._done);
            Send(behaviours, "LateUpdate");
        }

        private static void Send (MonoBehaviour[] behaviours, string message) {
            foreach ( MonoBehaviour behaviour in behaviours ) {
                if ( behaviour != null && behaviour.gameObject.activeInHierarchy )
                    behaviour.Send(message);
            }
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString () { return string.Format("({0}, {1})", x, y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds {
        public Vector3 size;
    }

    public class Sprite : Object {
        public Vector2 size, pivot;
        public float pixelsPerUnit = 100;
    }

    public class SpriteRenderer : Component {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public Bounds bounds { get { return new Bounds { size = sprite.size / sprite.pixelsPerUnit }; } }
    }

    public class Camera : Component {
        public float orthographicSize = 5, aspect = 16f / 9f;

        public static Camera main {
            get {
                GameObject go = GameObject._all.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Orthographic: the camera's view is 0..1 on both axes.
        /// </summary>
        public Vector3 WorldToViewportPoint (Vector3 position) {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;
        public bool ignoreListenerVolume;
        private float _playStart = -1;

        public bool isPlaying { get { return clip != null && _playStart >= 0 && Time.time < _playStart + clip.length; } }
        public void Play () { _playStart = Time.time; }
        public void Stop () { _playStart = -1; }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values are kept in memory only and are lost when the process ends. Unity stores them so
        /// they survive between runs.
        /// </summary>
        private static Dictionary<string, float> _floats = new Dictionary<string, float>();
        public static float GetFloat (string key, float defaultValue) { return _floats.TryGetValue(key, out float value) ? value : defaultValue; }
        public static void SetFloat (string key, float value) { _floats[key] = value; }
    }

    public static class Mathf {
        public static float Clamp (float value, float min, float max) { return System.Math.Clamp(value, min, max); }
        public static float Clamp01 (float value) { return Clamp(value, 0, 1); }
        public static int Max (int a, int b) { return System.Math.Max(a, b); }
        public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static int RoundToInt (float f) { return (int)System.Math.Round(f); }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random {
        private static System.Random _random = new System.Random();
        public static int Range (int min, int max) { return _random.Next(min, max); }
    }

    public static class Debug {
        public static void Log (object message, Object context = null) { System.Console.WriteLine(message); }
        public static void LogWarning (object message, Object context = null) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError (object message, Object context = null) { System.Console.Error.WriteLine("Error: " + message); }
    }
}
