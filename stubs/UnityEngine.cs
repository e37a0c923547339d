// Stand-in for the Unity engine (namespace UnityEngine), which cannot be had here: a plain object model,
// lifecycle, box physics and the services the game's scripts call, run a frame at a time by the host
// through Engine. Not Unity's code; only what the scripts and the host need.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be destroyed here, since a component fails at the cast; Unity
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, t => { t.position = position; t.rotation = rotation; });

        static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject copy = Engine.Clone((GameObject)(Object)original, null, new Dictionary<Object, Object>());
            place?.Invoke(copy.transform);
            Engine.Wake(copy);
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Engine.Attach(this, new Transform());
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Engine.Attach(this, new T());
            // OnValidate is sent on every AddComponent here, while Unity calls it only in the
            // editor, on load or when a field changes in the inspector.
            Engine.Send(c, "OnValidate");
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                found = found ?? child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>Any live object of that name, so a script finds a slider in a panel that is closed.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object has gives an empty array here; Unity throws when the tag is not
        /// defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 pos, euler;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position { get => pos; set => Shift(value - pos); }
        public Vector3 eulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        public Quaternion rotation { get => new Quaternion { eulerAngles = euler }; set => eulerAngles = value.eulerAngles; }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Vector3 forward => TransformDirection(Vector3.forward);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        static float Wrap(float a) => (a % 360f + 360f) % 360f;

        void Shift(Vector3 d)
        {
            pos += d;
            foreach (Transform child in children) child.Shift(d);
        }

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        /// <summary>
        /// Rotate adds the angles to the stored euler angles whatever relativeTo says, and children
        /// neither turn nor move with it, unlike Unity, which turns about local or world axes and
        /// carries the children along.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => eulerAngles = euler + eulers;
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - pos;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-(float)Math.Atan2(d.y, flat), (float)Math.Atan2(d.x, d.z), 0f) * (180f / (float)Math.PI);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    /// <summary>A plain holder of euler angles, applied in Unity's order: z, then x, then y.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = Math.PI / 180, cz = Math.Cos(q.eulerAngles.z * r), sz = Math.Sin(q.eulerAngles.z * r);
            double cx = Math.Cos(q.eulerAngles.x * r), sx = Math.Sin(q.eulerAngles.x * r);
            double cy = Math.Cos(q.eulerAngles.y * r), sy = Math.Sin(q.eulerAngles.y * r);
            double x = v.x * cz - v.y * sz, y = v.x * sz + v.y * cz, z = v.z;
            double y2 = y * cx - z * sx, z2 = y * sx + z * cx;
            return new Vector3((float)(x * cy + z2 * sy), (float)y2, (float)(z2 * cy - x * sy));
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }

    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1f;
    }

    public static class Input
    {
        /// <summary>What the host holds: keyboard axes by name, and the phone's tilt.</summary>
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws for an axis that its input
        /// manager does not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested;
        public static void OpenURL(string url) => Console.WriteLine("Open " + url);
        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, double> values = new Dictionary<string, double>();
        static string path;

        /// <summary>
        /// Ints and floats share one table, so GetInt on a key saved by SetFloat truncates the
        /// float, whereas Unity keeps the two types apart and returns the default.
        /// </summary>
        public static int GetInt(string key) => values.TryGetValue(key, out double v) ? (int)v : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out double v) ? (float)v : 0f;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>The host's file, read here and written by Save, so prefs last between runs.</summary>
        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(file))
                foreach (string[] kv in File.ReadAllLines(file).Select(l => l.Split('=')))
                    values[kv[0]] = double.Parse(kv[1], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Nothing is written until Load has set a path, and nothing is saved on quit, whereas
        /// Unity also writes prefs by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            if (path != null)
                File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
}
