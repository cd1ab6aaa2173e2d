// Stand-in for the Unity engine (UnityEngine), which can't run here: a plain object model with
// the members that the game's scripts, the example and the tests call, and a frame loop that the
// host advances with Engine.Step(). Nothing is rendered, simulated or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, HideAndDontSave }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || (object)a == (object)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Destroys at once here, deactivating the object, marking its components destroyed and
        /// dropping it from the scene; Unity delays the actual destruction until after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g && !g.destroyed)
            {
                g.SetActive(false);
                g.GetComponents<Component>().ToList().ForEach(c => c.destroyed = true);
                GameObject.all.Remove(g);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>Awake then OnEnable run at once on an active object; an inactive one waits for SetActive(true).</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf)
                component.Enable();
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf || destroyed)
                return;
            activeSelf = value;
            if (value)
            {
                foreach (Component c in GetComponents<Component>())
                    c.Enable();
            }
            else
            {
                Engine.routines.RemoveAll(r => r.owner.gameObject == this);
                Send("OnDisable");
            }
        }

        /// <summary>Calls the method on each MonoBehaviour of the object, as a UI button or the physics engine does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeSelf || !Send(methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        internal bool Send(string method, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                received |= b.Send(method, args);
            return received;
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (gameObject.activeSelf && !destroyed)
                Send("OnEnable");
        }

        // Engine messages are the scripts' own (often private) methods, found by name.
        internal bool Send(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || destroyed)
                return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on.
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 eulerAngles { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider : Component
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        void StartCoroutine(IEnumerator routine, string methodName)
        {
            Engine.Routine r = new Engine.Routine { owner = this, steps = routine, name = methodName };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }

        /// <summary>Stops only a running coroutine with this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.steps == routine);
        }

        /// <summary>Starts the behaviour's own coroutine method by its name.</summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops every coroutine of this behaviour started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(CallLater(methodName, time));
        }

        IEnumerator CallLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The stand-in's frame loop: each Step is one fixed step of 0.02 s of game time.</summary>
    public static class Engine
    {
        public const float StepTime = 0.02f;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string name;
            public int frame;
            public double due;
        }

        internal static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        internal static double time => frame * (double)StepTime;

        /// <summary>Start for behaviours not yet started, then FixedUpdate, Update, and the due Invoke calls and coroutines.</summary>
        public static void Step()
        {
            frame++;
            List<MonoBehaviour> live = GameObject.all.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.gameObject.activeSelf))
            {
                b.started = true;
                b.Send("Start");
            }
            // Sends FixedUpdate exactly once per frame here; Unity calls it once for each fixed
            // step that fits into the frame, which can be none or several.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in live.Where(b => b.started && b.gameObject.activeSelf))
                    b.Send(message);
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && r.frame < frame && r.due <= time + 1e-6)
                    Advance(r);
            }
        }

        internal static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.steps.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.due = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        /// <summary>Destroys every object and forgets PlayerPrefs and game time, as a fresh start.</summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            PlayerPrefs.prefs.Clear();
            frame = 0;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Max(float a, float b) => a > b ? a : b;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only in this stub, for the life of the process; Unity saves PlayerPrefs
        /// on the device between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        float level = 1f;

        public AudioClip clip { get; set; }
        /// <summary>
        /// Play sets this and nothing clears it in this stub; in Unity it turns false when the clip
        /// ends or the source is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>Kept within 0..1, as Unity does.</summary>
        public float volume { get => level; set => level = Mathf.Clamp(value, 0f, 1f); }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] " + name + " plays " + (clip == null ? "no clip" : clip.name));
        }
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        /// <summary>
        /// A folder under the system temp path here; Unity gives a per-application folder chosen by
        /// the platform.
        /// </summary>
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "racing-persistent-data");
    }

    public static class ScreenCapture
    {
        // A blank 1x1 PNG: the renderer is not rebuilt.
        static readonly byte[] blankImage = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg==");

        /// <summary>
        /// Writes the file at once here; Unity captures the screen at the end of the frame, so the
        /// file appears later.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), blankImage);
        }
    }
}

namespace UnityEngine.Audio
{
    // Only here so that `using UnityEngine.Audio;` compiles.
    class AudioNamespace
    {
    }
}
