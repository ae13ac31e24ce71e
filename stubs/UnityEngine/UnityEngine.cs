// A stand-in for the Unity engine, not Unity itself: only the members that the game's scripts (src/) and the host (example/)
// call, each doing its work in plain C#, so that the scripts run unchanged: lifecycle messages, coroutines, frames of a fixed
// 0.02 s, scene loading, simple box physics, input and PlayerPrefs. AndroidJavaObject stands in for the game's Android activity.
// The host's own members: Engine.Frame() runs one frame, Input.Press(key) presses a key or mouse button for the next frame,
// SceneManager.builders holds the code that lays out each scene, and AndroidJavaObject.calls lists the calls the activity got.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        public static void Destroy(GameObject obj) => Engine.toDestroy.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Copy(original, parent);
            Engine.Wake(copy);
            return copy;
        }
        static GameObject Copy(GameObject original, Transform parent)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to an
            // instantiated object's name.
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            var from = original.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            foreach (var c in original.components.Where(c => c != from))
            {
                // Components are shallow clones here, so a field pointing into the original
                // hierarchy still points there, while Unity repoints such references to the
                // matching copied objects.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = b.enabled = false;
                copy.components.Add(clone);
            }
            foreach (var child in from.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }
        /// <summary>
        /// AddComponent sends neither Awake nor OnEnable in this stub, unlike Unity, which calls
        /// them at once on an active object; here they come only from Engine.Wake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public void SetActive(bool value)
        {
            activeSelf = value;
            // Deactivating sends no OnDisable here, unlike Unity, which calls it on each behaviour
            // that goes inactive.
            if (value) Engine.Wake(this);
            else Engine.Sleep();
        }
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) found |= Engine.Send(b, methodName, value);
            if (!found) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 position
        {
            // World position here is the parent's position plus localPosition, ignoring the
            // parent's rotation and scale, which Unity applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabled;
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, routine = routine };
            Engine.routines.Add(r);
            r.Step();
        }
        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    // Runs the frames: each one FixedUpdate, the physics step, Update, the coroutines due, LateUpdate, the end-of-frame
    // coroutines, then pending Destroys and a pending scene load.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        internal static int frameCount;
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public bool endOfFrame;
            public int frame;
            public float time;
            public void Step()
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Print(e); more = false; }
                if (!more) { routines.Remove(this); return; }
                endOfFrame = routine.Current is WaitForEndOfFrame;
                frame = frameCount + 1;
                time = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            }
        }

        public static void Frame()
        {
            frameCount++;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            StepRoutines(false);
            Broadcast("LateUpdate");
            StepRoutines(true);
            foreach (var g in toDestroy.ToList()) DestroyNow(g);
            toDestroy.Clear();
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
                SceneManager.active = index;
                SceneManager.builders[index]();
                foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) Wake(g);
            }
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (var r in routines.Where(r => r.endOfFrame == endOfFrame && (endOfFrame || r.frame <= frameCount && r.time <= Time.time + 0.0001f)).ToList())
                if (routines.Contains(r)) r.Step();
        }

        static List<MonoBehaviour> Live() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        static void Broadcast(string method)
        {
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in Live().Where(b => b.started)) if (b.gameObject.activeInHierarchy) Send(b, method);
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // Awake once and OnEnable for each behaviour that has just come to be active under g
        internal static void Wake(GameObject g)
        {
            foreach (var b in Tree(g).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.enabled) continue;
                b.enabled = true;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                Send(b, "OnEnable");
            }
        }

        // a deactivated behaviour stops its coroutines and is enabled again by the next activation
        internal static void Sleep()
        {
            foreach (var b in GameObject.all.Where(g => !g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())) b.enabled = false;
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent here, unlike Unity, which calls OnDestroy on destroyed
        /// behaviours that had been active.
        /// </summary>
        static void DestroyNow(GameObject g)
        {
            g.transform.parent?.children.Remove(g.transform);
            foreach (var o in Tree(g).ToList())
            {
                GameObject.all.Remove(o);
                routines.RemoveAll(r => r.owner.gameObject == o);
            }
        }

        internal static bool Send(MonoBehaviour b, string method, object value = null)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length > 1) return false;
            try { m.Invoke(b, m.GetParameters().Select(p => value ?? p.DefaultValue).ToArray()); }
            catch (Exception e) { Print(e is TargetInvocationException ? e.InnerException : e); }
            return true;
        }

        static void Print(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }

    public static class Time
    {
        /// <summary>
        /// Time advances exactly 0.02 s per frame here, whatever real time passes, unlike Unity,
        /// which measures elapsed time.
        /// </summary>
        public static float time => Engine.frameCount * Engine.frameTime;
        public static float deltaTime => Engine.frameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame { }

    public enum KeyCode { W, Escape, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for this run, unlike Unity, which keeps PlayerPrefs on disk
        /// across runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    // The stand-in of the game's Android activity: it shows no ad and takes no payment; it prints each call and keeps it in calls.
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        public void Call(string methodName, params object[] args)
        {
            var call = methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("android: " + call);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        /// <summary>
        /// Both the class name and the field name are ignored and a fresh object comes back, unlike
        /// Unity, which reads the named static field of the Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets a flag, with no clip needed or heard, and isPlaying stays true until
        /// Stop, unlike Unity, where it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// useGravity starts false here, unlike Unity, where a new Rigidbody has it on, so
        /// Physics.Step leaves a body still until it is set.
        /// </summary>
        public bool isKinematic, useGravity;
        public Vector3 velocity, angularVelocity;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        // half the box's extent: its size times localScale, turned by localRotation
        internal Vector3 Half()
        {
            var q = transform.localRotation;
            var s = transform.localScale;
            float x = size.x * s.x / 2, y = size.y * s.y / 2, z = size.z * s.z / 2;
            return new Vector3(
                Math.Abs(1 - 2 * (q.y * q.y + q.z * q.z)) * x + Math.Abs(2 * (q.x * q.y - q.z * q.w)) * y + Math.Abs(2 * (q.x * q.z + q.y * q.w)) * z,
                Math.Abs(2 * (q.x * q.y + q.z * q.w)) * x + Math.Abs(1 - 2 * (q.x * q.x + q.z * q.z)) * y + Math.Abs(2 * (q.y * q.z - q.x * q.w)) * z, 0);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    // A body with gravity rests while its bottom is at the top of another box that covers its centre x; else it falls
    // until it reaches such a top, and gets OnCollisionEnter.
    static class Physics
    {
        const float gravity = 9.81f, touch = 0.01f;
        internal static void Step()
        {
            // each box with its half extent, which turns and scales with the object but does not move with it
            var boxes = GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).Where(c => c != null)
                .Select(c => (box: c, half: c.Half())).ToList();
            foreach (var (box, extent) in boxes.Where(b => b.box.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic && r.useGravity).ToList())
            {
                var body = box.GetComponent<Rigidbody>();
                var p = body.transform.position;
                float half = extent.y, bottom = p.y - half;
                var tops = boxes.Where(c => c.box != box && Math.Abs(c.box.transform.position.x - p.x) <= c.half.x)
                    .Select(c => (c.box, top: c.box.transform.position.y + c.half.y)).ToList();
                if (tops.Any(t => Math.Abs(t.top - bottom) < touch)) { body.velocity.y = 0; continue; }
                body.velocity.y -= gravity * Engine.frameTime;
                float next = bottom + body.velocity.y * Engine.frameTime;
                var land = tops.Where(t => t.top <= bottom + touch && t.top >= next).OrderByDescending(t => t.top).FirstOrDefault();
                body.transform.position = new Vector3(p.x, (land.box == null ? next : land.top) + half, p.z);
                if (land.box == null) continue;
                body.velocity = Vector3.zero;
                // Only the falling body's behaviours get OnCollisionEnter in this stub, unlike
                // Unity, which also sends it to the object that was hit.
                foreach (var b in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(b, "OnCollisionEnter", new Collision { gameObject = land.box.gameObject });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pending;
        internal static int active = -1;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
