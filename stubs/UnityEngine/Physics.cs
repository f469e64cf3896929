// Stand-in for Unity's physics and navigation: sphere colliders with trigger messages to both
// objects, rigidbodies that fall to a ground plane at y = 0, raycasts with layer masks, and a
// NavMeshAgent that walks straight to its destination.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Physics.Simulate moves rigidbodies under gravity, stops them at y = 0 with OnCollisionEnter
    /// from a shared Ground object, and compares sphere overlaps with Engine.Touching to send
    /// trigger enter, stay and exit messages; Raycast tests spheres and the ground plane.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual float worldRadius { get { return 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Unlike Unity, center is never read: radius and ray tests use the transform position.
        /// </summary>
        public Vector3 center;

        public override float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public static class Physics
    {
        /// <summary>
        /// A fixed scalar pulling along -y; Unity's Physics.gravity is a settable Vector3.
        /// </summary>
        public const float gravity = 9.81f;

        static Collider Ground
        {
            get
            {
                if (!Engine.ground) Engine.ground = new GameObject("Ground");
                return Engine.ground.GetComponent<Collider>() ?? Engine.ground.AddComponent<Collider>();
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Raycast(origin, direction, out hit, maxDistance, ~0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        /// <summary>Hits the nearest sphere on the mask, or the ground plane (layer 0); spheres holding the origin are passed by.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.All<Collider>())
            {
                if (!c.enabled || c.gameObject == Engine.ground || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 o = c.transform.position - origin;
                float r = c.worldRadius;
                if (o.sqrMagnitude <= r * r) continue;
                float along = Vector3.Dot(o, d);
                float miss = o.sqrMagnitude - along * along;
                if (along < 0 || miss > r * r) continue;
                float t = along - (float)System.Math.Sqrt(r * r - miss);
                if (t <= maxDistance && t < hit.distance) hit = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            if ((layerMask & 1) != 0 && d.y < 0 && origin.y > 0)
            {
                float t = origin.y / -d.y;
                if (t <= maxDistance && t < hit.distance) hit = new RaycastHit { collider = Ground, distance = t, point = origin + d * t };
            }
            return hit.collider != null;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.All<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += Vector3.down * gravity * dt;
                Vector3 p = rb.transform.position + rb.velocity * dt;
                if (p.y <= 0 && rb.velocity.y < 0)
                {
                    Engine.SendToObject(rb.gameObject, "OnCollisionEnter", new Collision { gameObject = Ground.gameObject });
                    p.y = 0;
                    rb.velocity = Vector3.zero;
                }
                rb.transform.position = p;
            }

            List<Collider> live = new List<Collider>();
            foreach (Collider c in Engine.All<Collider>()) if (c.enabled && c.gameObject != Engine.ground) live.Add(c);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int k = i + 1; k < live.Count; k++)
                {
                    Collider a = live[i], b = live[k];
                    // Any pair with a trigger counts; Unity also needs a Rigidbody on one of the
                    // two.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    float r = a.worldRadius + b.worldRadius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude <= r * r) now.Add((a, b));
                }
            HashSet<(Collider, Collider)> before = Engine.Touching;
            foreach ((Collider a, Collider b) in now)
            {
                if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendToObject(a.gameObject, message, b);
                Engine.SendToObject(b.gameObject, message, a);
            }
            foreach ((Collider a, Collider b) in before)
            {
                if (now.Contains((a, b)) || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            before.Clear();
            before.UnionWith(now);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance = 0.1f;
        public Vector3 velocity;
        public bool hasPath { get; private set; }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public Vector3 destination { get; private set; }
        bool stopped;

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(Flat(transform.position), Flat(destination)) : 0; }
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        /// <summary>
        /// Always succeeds, even off the mesh or when disabled; Unity returns false when the agent
        /// cannot set a path.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Resume() { stopped = false; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        internal void Move(float dt)
        {
            if (!hasPath || stopped) { velocity = Vector3.zero; return; }
            Vector3 to = Flat(destination) - Flat(transform.position);
            if (to.magnitude <= stoppingDistance) { hasPath = false; velocity = Vector3.zero; return; }
            velocity = to.normalized * speed;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(destination.x, transform.position.y, destination.z), speed * dt);
            if (velocity.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(velocity);
        }
    }
}
