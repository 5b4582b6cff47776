// Stand-in for Unity, the host engine, which is not here and is not rebuilt: only the members that the
// scripts in src/ and the host's part in example/ call, each doing its plain work. Host is not Unity's
// API: it is the player loop that the editor's part (example/) and the tests drive a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static readonly Vector3 one = new Vector3(1, 1, 1), up = new Vector3(0, 1, 0),
            right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1);
        /// <summary>
        /// Any index other than 0 or 1 gives z here; Unity throws for indices outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        /// <summary>
        /// A zero vector gives NaN components here, where Unity returns a zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    /// <summary>A rotation, kept as the three axes that it turns right, up and forward into.</summary>
    public struct Quaternion
    {
        internal Vector3 right, up, forward;
        public static readonly Quaternion identity = new Quaternion { right = Vector3.right, up = Vector3.up, forward = Vector3.forward };
    }

    public class SerializeFieldAttribute : Attribute { }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// The maximum is never returned here, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.components.Clear();
            foreach (var c in original.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(GameObject obj, float t) => Host.doomed[obj] = Time.time + t;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; AddComponent<Transform>(); Host.Objects.Add(this); }

        public Transform transform => (Transform)components[0];
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Only flips the flag here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method of that name, private ones too, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // When no component has the method nothing happens here, while Unity's default
            // SendMessage logs an error for a missing receiver.
            foreach (var c in components.ToList()) Host.Call(c, methodName, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string t) => Host.Objects.FirstOrDefault(g => g.activeSelf && g.tag == t);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 right => rotation.right;
        public Vector3 up => rotation.up;
        public Vector3 forward => rotation.forward;

        public void LookAt(Transform target, Vector3 worldUp)
        {
            Vector3 f = (target.position - position).normalized, r = Vector3.Cross(worldUp, f).normalized;
            rotation = new Quaternion { right = r, up = Vector3.Cross(f, r), forward = f };
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Step(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;

        /// <summary>
        /// Moves the body in every Update with no collisions, where Unity steps it in its own
        /// physics update and stops it against other colliders.
        /// </summary>
        void Update()
        {
            if (isKinematic) return;
            if (useGravity) velocity += Vector3.up * (-9.81f * Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
        }
    }

    /// <summary>An axis-aligned box of the given size around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = Vector3.one;
        internal float Min(int axis) => transform.position[axis] - size[axis] / 2;
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// Treated as the same box as any collider here, not as a capsule.
    /// </summary>
    public class CapsuleCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var c in Host.Colliders(Host.Objects))
            {
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float lo = c.Min(i) - origin[i], hi = lo + c.size[i];
                    if (direction[i] == 0) { if (lo > 0 || hi < 0) far = -1; continue; }
                    near = Math.Max(near, Math.Min(lo / direction[i], hi / direction[i]));
                    far = Math.Min(far, Math.Max(lo / direction[i], hi / direction[i]));
                }
                // A box holding the origin gives near = 0 and is hit at distance zero here; Unity
                // does not report a collider the ray starts inside.
                if (near > far) continue;
                maxDistance = near;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : default;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Animator : Behaviour
    {
        public string trigger;
        /// <summary>
        /// Only records the last trigger name; no animation state changes as it would in Unity.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
    }

    /// <summary>Plays its one clip; endEvent, the animation event at the clip's end, is sent to its object then.</summary>
    public class Animation : Behaviour
    {
        public float length = 1f;
        public string endEvent;
        float end = float.NaN;

        public void Play() => end = Time.time + length;

        void Update()
        {
            if (!(Time.time >= end)) return;
            end = float.NaN;
            if (endEvent != null) SendMessage(endEvent);
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static readonly Dictionary<string, int> prefs = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Host
    {
        /// <summary>The objects of the open scene.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>The scenes added to the build, each built by its action.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        internal static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        static readonly List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Objects.Where(g => g.activeSelf).ToList();
            var fresh = live.SelectMany(g => g.components).OfType<Behaviour>().Where(b => !b.started).ToList();
            // Awake comes here on the object's first active frame, together with Start, while
            // Unity calls it when the object is created or loaded.
            foreach (var b in fresh) { b.started = true; Call(b, "Awake"); }
            foreach (var b in fresh) Call(b, "Start");
            foreach (var c in live.SelectMany(g => g.components).ToList())
                if (!(c is Behaviour b) || b.enabled) Call(c, "Update");
            foreach (var r in routines.Where(r => r.wake <= Time.time).ToList()) { routines.Remove(r); Step(r.routine); }

            // All pairs are found before any is told, as a physics step does.
            var cs = Colliders(live);
            var now = new HashSet<(Collider, Collider)>(from a in cs from b in cs
                where a.isTrigger && a.gameObject != b.gameObject && b.GetComponent<Rigidbody>() != null
                    && Enumerable.Range(0, 3).All(i => Math.Abs(a.transform.position[i] - b.transform.position[i]) * 2 < a.size[i] + b.size[i])
                select (a, b));
            foreach (var (a, b) in now.Except(touching)) { a.SendMessage("OnTriggerEnter", b); b.SendMessage("OnTriggerEnter", a); }
            touching = now;

            foreach (var g in doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList()) { doomed.Remove(g); Objects.Remove(g); }
            if (sceneToLoad == null) return;
            Objects.Clear(); doomed.Clear(); routines.Clear(); touching.Clear();
            var scene = sceneToLoad;
            sceneToLoad = null;
            Scenes[scene]();
        }

        internal static List<Collider> Colliders(IEnumerable<GameObject> objects) =>
            objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        internal static void Call(Component c, string method, params object[] args)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame; one not added to the build is refused.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Host.Scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            Host.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }

    /// <summary>
    /// The value is not clamped here; Unity keeps a slider's value between its minimum and maximum.
    /// </summary>
    public class Slider : Behaviour { public float value; }
}
