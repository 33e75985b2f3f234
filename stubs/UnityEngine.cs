// Stand-in for the Unity engine (UnityEngine), the host that can't be had here: only the members
// that src/ calls, plus Engine, the host's own frame loop and scene loading (not a Unity API).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Here this is only a null check. In Unity, a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Returns the first match in creation order among objects active in the hierarchy. Unity
        /// does not promise which of several matches it returns.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            parent?.children.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method on each script of this object, as the engine delivers physics messages.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A script without a method of that name is skipped silently. Unity's SendMessage logs
            // an error by default when no receiver is found.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// Stored as given and never combined with the parent's rotation, unlike Unity's world
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Adds the parent's position only. Unity also applies the parent's rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        /// <summary>
        /// Searches direct children by exact name only. Unity also accepts a slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.Unschedule(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, aspect = 16f / 9, nearClipPlane = 0.3f;
        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Animator : Behaviour { }
    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Rotates z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, y, 0) * Axis(x, 0, 0) * Axis(0, 0, z);

        static Quaternion Axis(float x, float y, float z)
        {
            float angle = (x + y + z) * Mathf.Deg2Rad / 2, s = (float)Math.Sin(angle);
            return new Quaternion(x != 0 ? s : 0, y != 0 ? s : 0, z != 0 ? s : 0, (float)Math.Cos(angle));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Tan(float f) => (float)Math.Tan(f);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp(t, 0, 1);
            t = -2 * t * t * t + 3 * t * t;
            return to * t + from * (1 - t);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        /// <summary>
        /// Holds ints only, in memory for this process. Unity also stores floats and strings and
        /// persists them between runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Array.IndexOf(Engine.BuildOrder, Engine.LoadedScene);
        public static void LoadLevel(string name) => Engine.PendingScene = name;
        public static void LoadLevel(int index) => Engine.PendingScene = Engine.BuildOrder[index];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The host's part of the engine: the open scene, the frame loop and Invoke on scaled time.</summary>
    public static class Engine
    {
        public static string[] BuildOrder = new string[0];
        /// <summary>Builds the named scene's objects, as the engine loads a scene file.</summary>
        public static Action<string> SceneBuilder = name => { };
        public static string LoadedScene { get; private set; }
        internal static string PendingScene;
        internal static List<GameObject> Objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static float clock;

        /// <summary>No scene open, PlayerPrefs empty, time running.</summary>
        public static void Reset()
        {
            Objects.Clear();
            invokes.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            LoadedScene = PendingScene = null;
        }

        public static void LoadScene(string name)
        {
            Objects = new List<GameObject>();
            invokes.Clear();
            LoadedScene = name;
            PendingScene = null;
            Debug.Log("Scene loaded: " + name);
            SceneBuilder(name);
        }

        public static void Frame(float seconds = 1 / 30f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            var behaviours = Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            // Awake runs in the first frame after the load rather than while the scene loads, as
            // it does in Unity.
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            foreach (var b in behaviours.Where(b => b.enabled && !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy))
                Call(b, "Update", null);
            while (PendingScene == null && invokes.Count > 0)
            {
                var next = invokes.OrderBy(i => i.at).First();
                if (next.at > clock) break;
                invokes.Remove(next);
                Call(next.target, next.method, null);
            }
            if (PendingScene != null)
                LoadScene(PendingScene);
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += 1 / 30f)
                Frame();
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, clock + delay));
        internal static void Unschedule(MonoBehaviour target, string method) => invokes.RemoveAll(i => i.target == target && i.method == method);

        internal static void Call(MonoBehaviour target, string method, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, flags, null, value == null ? Type.EmptyTypes : new[] { value.GetType() }, null);
                if (info == null) continue;
                try { info.Invoke(target, value == null ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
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

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Sprites { }
