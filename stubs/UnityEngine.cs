// Stand-in for the Unity engine (UnityEngine): a plain scene of GameObjects and components with
// Unity's call order (Awake, Start, Update, coroutines, OnGUI, OnDestroy) on a simulated clock. It
// renders nothing. Only the members that the game's scripts and the example host use are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Clones a GameObject, or the GameObject of a component, with its children.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
                return (T)(Object)Scene.Clone(go);
            // Any other Object, such as a Sprite, fails this cast in this stub, while Unity can
            // instantiate any Object.
            var comp = (Component)(Object)original;
            var copy = Scene.Clone(comp.gameObject);
            return (T)(Object)copy.components[comp.gameObject.components.IndexOf(comp)];
        }

        /// <summary>
        /// Destruction takes effect at once here, where Unity waits until after the current update
        /// loop. A component destroyed alone gets no OnDestroy call, which Unity would send.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Scene.Destroy(go);
            else if (obj is Component c && !c.destroyed) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        /// <summary>
        /// Only MonoBehaviours on active scene objects are searched, so asking for Transform or any
        /// other non-MonoBehaviour type gives null, unlike Unity.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Scene.Behaviours(false).Select(c => c as T).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            prefab = Scene.buildingPrefab;
            // Every object gets a RectTransform as its transform here, where Unity gives a plain
            // Transform to objects outside UI.
            AddComponent<RectTransform>();
            Scene.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool InScene => !destroyed && !Root.prefab;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        /// <summary>
        /// Activation only runs a pending Awake. No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Scene.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves its components'
            // names as they were; in Unity a component's name is its GameObject's.
            c.name = name;
            components.Add(c);
            if (!Scene.loading && InScene && activeInHierarchy) Scene.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public IEnumerable<Component> GetComponents() => components;

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name) =>
            Scene.objects.FirstOrDefault(o => o.name == name && o.InScene && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// The local position is kept, unlike Unity's SetParent, which by default keeps the world
        /// position and recomputes the local one.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName && !c.destroyed);

        /// <summary>The parent's position plus the local position.</summary>
        public Vector3 position
        {
            // The parents' rotation and scale are ignored here. Unity applies them when converting
            // between local and world positions.
            get => (_parent == null ? Vector3.zero : _parent.position) + localPosition;
            set => localPosition = value - (_parent == null ? Vector3.zero : _parent.position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are ignored, so this is just the local position's x and y. Unity
            // measures it from the anchors.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var c = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Scene.Flags).Invoke(this, null));
            c.name = methodName;
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Scene.coroutines.Where(c => c.owner == this && c.name == methodName)) c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Scene.coroutines.Where(c => c.owner == this)) c.stopped = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The type is never read in this stub, so AddComponent adds no required components, unlike
    /// Unity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Sprite : Object { }

    public class AnimationCurve { }

    /// <summary>
    /// The scene and its frame loop. Scene.Load, Scene.RunFrames and Scene.Prefab are the host's
    /// calls; the rest is internal to the stand-in.
    /// </summary>
    public static class Scene
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading, buildingPrefab;
        public const float FrameTime = 1f / 60f;

        /// <summary>Every object of the scene and every prefab, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Replaces the scene: build creates its objects and sets their fields, then every active
        /// behaviour gets Awake. Start and Update follow in the frames.
        /// </summary>
        public static void Load(Action build)
        {
            foreach (var o in objects.ToList()) Object.Destroy(o);
            objects.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            ObjectPool.Clear();
            PlayerPrefs.Load();
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var o in objects.ToList()) if (o.InScene) AwakeAll(o);
        }

        /// <summary>Creates an object that is not in the scene until it is instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            buildingPrefab = true;
            try { return new GameObject(name); }
            finally { buildingPrefab = false; }
        }

        /// <summary>Runs frames for the given simulated seconds (at least one frame).</summary>
        public static void RunFrames(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// No FixedUpdate, LateUpdate, OnEnable or OnDisable is sent in this stub, and each frame
        /// lasts exactly FrameTime.
        /// </summary>
        static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (var b in Behaviours(true).ToList())
            {
                if (!b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in Behaviours(true).ToList()) if (b.started) Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.stopped = true;
                else if (Time.time >= c.resumeAt - 1e-4f) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped);
            DG.Tweening.DOTween.Update(FrameTime);
            GUILayout.BeginPass();
            // OnGUI runs once per frame here. Unity calls it once per GUI event, at least for
            // layout and for repaint.
            foreach (var b in Behaviours(true).ToList()) Call(b, "OnGUI");
            GUILayout.EndPass();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(bool enabledOnly) =>
            objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && (!enabledOnly || b.enabled));

        internal static void AwakeAll(GameObject go)
        {
            if (loading || !go.InScene || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Awake(c);
            foreach (Transform t in go.transform) AwakeAll(t.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        static MethodInfo Method(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(name, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Call(MonoBehaviour b, string name)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.stopped = true; return; }
                // Only WaitForSeconds is recognised. Any other yielded value, a nested coroutine
                // included, waits one frame, whereas Unity waits for a nested coroutine to finish.
                c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : FrameTime);
            }
            catch (Exception e) { c.stopped = true; Debug.LogException(e); }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) Destroy(child.gameObject);
            go.destroyed = true;
            foreach (var b in go.components.OfType<MonoBehaviour>()) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            foreach (var c in coroutines.Where(c => c.owner.gameObject == go)) c.stopped = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        /// <summary>
        /// Copies an object tree; references that lead inside the original (component fields,
        /// button listeners) are pointed at their copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (!loading) AwakeAll(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            var t = copy.transform;
            map[original.transform] = t;
            t.localPosition = original.transform.localPosition;
            t.localScale = original.transform.localScale;
            t.localEulerAngles = original.transform.localEulerAngles;
            ((RectTransform)t).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            t.SetParent(parent);
            foreach (var c in original.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                cc.name = copy.name;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform) CloneTree(child.gameObject, t, map);
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            // Every instance field is copied, serialized or not, and lists and arrays are shared
            // with the original. Unity copies only serialized fields and gives the copy its own
            // collections.
            for (var type = src.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(src);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is Events.UnityEvent e) v = e.Clone(map);
                    f.SetValue(dst, v);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Scene.FrameTime;
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(params float[] values) => values.Length == 0 ? 0f : values.Min();
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>max is excluded; min is returned when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    /// <summary>
    /// Held in memory; read from the file prefs.json in Application.persistentDataPath when a scene
    /// loads, and written there on Application.Quit, as Unity writes them on quit.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath => System.IO.Path.Combine(Application.persistentDataPath, "prefs.json");

        /// <summary>
        /// Scene.Load calls this, so values set since the last Application.Quit are dropped on each
        /// scene load. Unity keeps PlayerPrefs across scene loads.
        /// </summary>
        internal static void Load()
        {
            values.Clear();
            if (Application.persistentDataPath == null || !System.IO.File.Exists(FilePath)) return;
            foreach (var kv in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(FilePath)))
            {
                string v = kv.Value.Substring(2);
                values[kv.Key] = kv.Value[0] switch
                {
                    'i' => int.Parse(v, CultureInfo.InvariantCulture),
                    'f' => float.Parse(v, CultureInfo.InvariantCulture),
                    _ => v,
                };
            }
        }

        internal static void Save()
        {
            if (Application.persistentDataPath == null) return;
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(values.ToDictionary(kv => kv.Key, kv => kv.Value switch
            {
                int i => "i:" + i.ToString(CultureInfo.InvariantCulture),
                float f => "f:" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "s:" + kv.Value,
            })));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    /// <summary>
    /// Load gives a new Sprite for any path, even a path with no asset, where Unity gives null.
    /// </summary>
    public static class Resources
    {
        /// <summary>No art ships: every sprite is a blank placeholder named by its path.</summary>
        public static T Load<T>(string path) where T : Object =>
            typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; }
        /// <summary>
        /// A fixed value in this stub. Unity gives the bundle identifier from the player settings.
        /// </summary>
        public static string identifier => "com.example.cases";

        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }

        /// <summary>Ends the game: writes PlayerPrefs to disk, as Unity does on quit.</summary>
        public static void Quit() { PlayerPrefs.Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Components are not clamped to 0..1 first, as Unity clamps them.
        /// </summary>
        public static implicit operator Color32(Color c) => new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255));
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and call nothing in it; C# needs a type for it to exist.
    public static class SceneManager { }
}
