// Stand-in for the Unity engine (UnityEngine and UnityEngine.EventSystems): the types and members that
// the game's scripts call, with the engine's documented behaviour, and Engine, the player's own part:
// scenes by name, frames, messages, coroutines and destruction. Nothing is drawn, no physics is
// simulated and no sound is played: sounds, links and warnings are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

#pragma warning disable 660, 661

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed, doomed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only the doomed flag is set, and Engine's sweep checks GameObjects alone. So destroying
        /// a component does nothing here, unlike Unity, which removes the component at the end of
        /// the frame.
        /// </summary>
        public static void Destroy(Object o) => o.doomed = true;

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here; a component throws InvalidCastException. The
            // copy is an active root with shallow copies of the root's own components and no
            // children. Unity, by contrast, accepts a component, keeps the original's active state
            // and clones the whole hierarchy.
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in source.components)
            {
                copy.Add((Component)c.MemberwiseClone());
            }
            Engine.Refresh();
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>
        /// The transform is kept outside the components list, so GetComponents&lt;Component&gt;()
        /// leaves it out and GetComponent&lt;Transform&gt;() gives null here, unlike Unity, where
        /// Transform is a component.
        /// </summary>
        public readonly Transform transform = new Transform();
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = transform.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Add(new T());
            Engine.Refresh();
            return c;
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            c.name = name;
            if (c is Behaviour b)
            {
                b.awoken = b.started = b.live = false;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// Calls the method on every script of this object, as Unity's messages (NGUI's OnClick and
        /// OnPress, physics' OnTriggerEnter) arrive.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in GetComponents<Behaviour>())
            {
                b.Send(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// position is stored as is and does not follow the parent, and assigning parent keeps
        /// localRotation. In Unity, children move with their parent, and reparenting keeps world
        /// position and rotation.
        /// </summary>
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent;

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            float flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, flat) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Refresh(); }
        }

        /// Awake the first time the object is active in the hierarchy, then OnEnable or OnDisable
        /// whenever the script turns on or off.
        internal void Refresh()
        {
            if (Engine.building || destroyed)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (live != (active && isEnabled))
            {
                live = !live;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }

        internal object Send(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, null, routine);

        public void StartCoroutine(string methodName) => Engine.Run(this, methodName, (IEnumerator)Send(methodName));

        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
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

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    /// Rotations as Unity's: Euler turns around z, then x, then y.
    public struct Quaternion
    {
        N.Quaternion q;

        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.Deg2Rad) };

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)) };

        public static Quaternion Inverse(Quaternion a) => new Quaternion { q = N.Quaternion.Inverse(a.q) };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

        public static Vector3 operator *(Quaternion a, Vector3 v)
        {
            var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        /// In degrees, each between -180 and 180, as the inspector shows them.
        public Vector3 eulerAngles => new Vector3(
            MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1)) * Mathf.Rad2Deg,
            MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y)) * Mathf.Rad2Deg,
            MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z)) * Mathf.Rad2Deg);
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * (float)random.NextDouble();
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, unscaledDeltaTime, time;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    /// An orthographic camera looking along +z.
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// Ignores the camera's rotation, rect and perspective, unlike Unity. With size 5 on
        /// 1920x1080, k is 108, so a point one unit right of the camera lands at x 1068, y 540.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = Screen.height / (2 * orthographicSize);
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * k, Screen.height / 2f + (p.y - c.y) * k, p.z - c.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }

        public void Play()
        {
            // isPlaying stays true until Stop even after a non-looping clip's length, unlike
            // Unity, which clears it when the clip ends.
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void Stop() => isPlaying = false;
    }

    public static class Resources
    {
        /// An AudioClip for each WAV file in Resources/path beside the program, its length from
        /// the header: data bytes over byte rate.
        public static Object[] LoadAll(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.wav").OrderBy(f => f).Select(Clip).ToArray() : new Object[0];
        }

        static Object Clip(string file)
        {
            var b = File.ReadAllBytes(file);
            int i = 12;
            while (System.Text.Encoding.ASCII.GetString(b, i, 4) != "data")
            {
                i += 8 + BitConverter.ToInt32(b, i + 4);
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = BitConverter.ToInt32(b, i + 4) / (float)BitConverter.ToInt32(b, 28) };
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class Application
    {
        public static bool isLoadingLevel;

        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        /// The level is built at the end of the next frame.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            isLoadingLevel = true;
            return Engine.loading = new AsyncOperation { scene = name };
        }
    }

    public class AsyncOperation
    {
        internal string scene;

        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collider : Component
    {
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute adds nothing here, unlike Unity, where AddComponent also adds the required
        /// component types.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator steps;
        object wait;
        float until;

        internal void Step()
        {
            if (!steps.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            wait = steps.Current;
            if (wait is WaitForSeconds w)
            {
                until = Time.time + w.seconds;
            }
        }

        internal void Advance()
        {
            // Only destruction of the owner ends a routine here; deactivating its GameObject does
            // not, unlike Unity, which stops the script's coroutines then.
            if (!owner)
            {
                Engine.routines.Remove(this);
            }
            else if (Engine.routines.Contains(this) && (wait is WaitForSeconds ? Time.time >= until : !(wait is AsyncOperation op) || op.isDone))
            {
                Step();
            }
        }
    }

    /// What Unity's player does around the scripts: loads the scenes registered by name, runs
    /// frames, sends the lifecycle messages and destroys objects at a frame's end.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building;
        internal static AsyncOperation loading;

        public static void Register(string name, Action build) => scenes[name] = build;

        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
        public static void Load(string name)
        {
            foreach (var g in objects)
            {
                g.doomed |= !Root(g).kept;
            }
            Sweep();
            building = true;
            scenes[name]();
            building = false;
            Refresh();
        }

        /// An empty scene, as a new run starts.
        public static void Reset()
        {
            objects.ForEach(g => g.doomed = true);
            Sweep();
            loading = null;
            Application.isLoadingLevel = false;
            Time.timeScale = 1;
            Time.time = 0;
            Screen.width = 1920;
            Screen.height = 1080;
            PlayerPrefs.DeleteAll();
        }

        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in Live().Where(b => b.started))
            {
                b.Send("Update");
            }
            foreach (var r in routines.ToArray())
            {
                r.Advance();
            }
            foreach (var b in Live().Where(b => b.started))
            {
                b.Send("LateUpdate");
            }
            Sweep();
            if (loading != null)
            {
                var done = loading;
                loading = null;
                Load(done.scene);
                Application.isLoadingLevel = false;
                done.isDone = true;
            }
        }

        internal static void Refresh()
        {
            foreach (var b in Behaviours())
            {
                b.Refresh();
            }
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator steps)
        {
            var r = new Routine { owner = owner, name = name, steps = steps };
            routines.Add(r);
            r.Step();
        }

        static IEnumerable<Behaviour> Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<Behaviour>().ToArray());

        static IEnumerable<Behaviour> Live() => Behaviours().Where(b => b.live && !b.destroyed);

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static bool Doomed(GameObject g) => g.doomed || g.transform.parent != null && Doomed(g.transform.parent.gameObject);

        static void Sweep()
        {
            foreach (var g in objects.Where(Doomed).ToArray())
            {
                objects.Remove(g);
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    (c as Behaviour)?.Refresh();
                    c.destroyed = true;
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
