// Stand-in for the Unity engine's physics and the plain components the scripts call (audio, trails,
// animation, particles): boxes that move by their velocity and report overlaps. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// In Unity, freezeRotation starts false, but here it starts true. Also, useGravity changes
        /// nothing here, because Step moves a body only by its velocity.
        /// </summary>
        public bool isKinematic, freezeRotation = true, useGravity = true;
    }

    /// <summary>Every collider is a box (centre, size) that does not turn with its object.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = new Vector3(1f, 1f, 1f);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal Vector3 min => transform.position + center - size / 2f;
        internal Vector3 max => transform.position + center + size / 2f;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.components.OfType<Collider>().Where(c => c.enabled && Engine.Live(c)).ToList();

        /// <summary>The nearest box the ray enters within maxDistance; a box holding the origin is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction / direction.magnitude;
            foreach (Collider c in Colliders())
            {
                Vector3 min = c.min, max = c.max;
                if (Overlap(origin, origin, min, max)) continue;
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1f;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                maxDistance = near;
                hitInfo = new RaycastHit { point = origin + d * near, collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
            aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;

        /// <summary>One fixed step: bodies move, then pairs that start, keep or stop touching are told,
        /// the older collider first.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.components.OfType<Rigidbody>().Where(Engine.Live).ToList())
                if (!body.isKinematic) body.transform.position += body.velocity * Time.fixedDeltaTime;
            List<Collider> all = Colliders();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (bodies[i] == bodies[j] || !Overlap(a.min, a.max, b.min, b.max)) continue;
                    now.Add((a, b));
                    bool enter = !touching.Contains((a, b));
                    // Unity also sends OnCollisionStay and OnCollisionExit, but here two solid
                    // colliders get only OnCollisionEnter, once, when they start to overlap.
                    if (a.isTrigger || b.isTrigger)
                        Tell(a, b, enter ? "OnTriggerEnter" : "OnTriggerStay");
                    else if (enter)
                        Tell(a, b, "OnCollisionEnter");
                }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Tell(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach ((Collider to, Collider other) in new[] { (a, b), (b, a) })
                foreach (Component c in to.gameObject.components.ToArray())
                    if (c is MonoBehaviour && Engine.Live(c))
                        Engine.Send(c, message, message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        float playingUntil = -1f;
        /// <summary>There is no sound: a clip counts as playing for one second of game time.</summary>
        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = Time.time + 1f;
        public void Stop() => playingUntil = -1f;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class Animator : Behaviour
    {
        public string state, trigger;
        public float normalizedTime;
        public void Update(float deltaTime) => normalizedTime += deltaTime;
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
        /// <summary>
        /// The trigger is only stored, and a later call replaces it. Unlike Unity's, it starts no
        /// transition, so state changes only through Play.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
    }

    public class ParticleSystem : Component
    {
        public float time;
        public void Simulate(float t) => time = t;
    }
}
