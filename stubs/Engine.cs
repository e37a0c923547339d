// Stand-in for the Unity engine's player loop: what Unity does between the scripts' messages. The host
// calls Engine.Frame once a frame; scenes are built by the host's builders registered in SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float next, rate;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static float fixedStep;

        /// <summary>One frame: pending Starts, FixedUpdate and physics in fixed steps, Update, invokes,
        /// LateUpdate, then destroys and a scene load that fell due.</summary>
        public static void Frame(float dt)
        {
            float delta = Time.deltaTime = dt * Time.timeScale;
            Time.time += delta;
            RunStarts();
            // Fixed steps run for all the accumulated time with no limit, unlike Unity, which caps
            // the time one frame may add (Time.maximumDeltaTime).
            for (fixedStep += delta; fixedStep >= Time.fixedDeltaTime; fixedStep -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = delta;
            RunStarts();
            Broadcast("Update");
            foreach (Invocation i in invokes.ToArray())
                if (i.next <= Time.time && Live(i.target))
                {
                    i.next += i.rate;
                    Send(i.target, i.method);
                }
            Broadcast("LateUpdate");
            foreach (GameObject go in doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
                Kill(go);
            if (SceneManager.pending >= 0)
                LoadScene();
        }

        static void LoadScene()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            invokes.Clear();
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            loading = true;
            SceneManager.scenes[SceneManager.active]();
            loading = false;
            foreach (GameObject go in objects.ToArray()) Wake(go);
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            c.name = go.name;
            go.components.Add(c);
            components.Add(c);
            return c;
        }

        internal static bool Live(Component c) =>
            !c.gameObject.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>Calls the message on the component, if its type has it, private ones too.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            // Collision and trigger messages are looked up only with their parameter, so a
            // parameterless OnCollisionEnter is never called here, unlike in Unity, which accepts
            // it.
            Type[] args = arg is Collision ? new[] { typeof(Collision) } : arg is Collider ? new[] { typeof(Collider) } : Type.EmptyTypes;
            (Type, string) key = (c.GetType(), message + args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
                if (c.started && Live(c)) Send(c, message);
        }

        static void RunStarts()
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour && c.awoken && !c.started && Live(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
        }

        /// <summary>Awake for every component of an active object that has not had it; deferred while a
        /// scene is being built, as Unity wakes a scene once it is loaded.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Destroy(GameObject go, float t)
        {
            float at = Time.time + t;
            doomed[go] = doomed.TryGetValue(go, out float earlier) ? Math.Min(earlier, at) : at;
        }

        static void Kill(GameObject go)
        {
            doomed.Remove(go);
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent = null;
        }

        /// <summary>Copies a hierarchy with its components' fields; references into the original
        /// hierarchy are pointed at their copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.pos = original.transform.pos;
            copy.transform.euler = original.transform.euler;
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, map);
            if (parent != null) return copy;
            // Every instance field is copied, private ones included, unlike Unity's Instantiate,
            // which copies only serialized fields.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (!(value is Array a) || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return value;
            Array copy = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }
    }
}
