// Stand-in for Unity's physics module (UnityEngine.Physics, RaycastHit, Collision, ContactPoint): in-memory,
// plain; bodies fall, are pushed out of solid boxes and get collision and trigger messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point
        {
            get { return m_Point; }
        }

        public Vector3 normal
        {
            get { return m_Normal; }
        }

        public float distance
        {
            get { return m_Distance; }
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }

        // The body's transform when the collider has one, else the collider's.
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;

        public Vector3 point
        {
            get { return m_Point; }
        }

        // Points from the other collider toward this one.
        public Vector3 normal
        {
            get { return m_Normal; }
        }

        public Collider thisCollider
        {
            get { return m_ThisCollider; }
        }

        public Collider otherCollider
        {
            get { return m_OtherCollider; }
        }
    }

    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly ContactPoint[] m_Contacts;
        private readonly Vector3 m_RelativeVelocity;

        internal Collision(Collider other, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            m_Collider = other;
            m_Contacts = contacts;
            m_RelativeVelocity = relativeVelocity;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider.attachedRigidbody; }
        }

        public GameObject gameObject
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.gameObject : m_Collider.gameObject;
            }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public ContactPoint[] contacts
        {
            get { return m_Contacts; }
        }

        public int contactCount
        {
            get { return m_Contacts.Length; }
        }

        public Vector3 relativeVelocity
        {
            get { return m_RelativeVelocity; }
        }

        public ContactPoint GetContact(int index)
        {
            return m_Contacts[index];
        }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);
        internal const int AllLayers = -1;
        private const float Skin = 0.01f;

        private static readonly PairComparer s_Comparer = new PairComparer();
        private static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>(s_Comparer);
        private static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();
        // Pairs touching after the last step; the value says whether it is a trigger pair.
        private static Dictionary<(Collider, Collider), bool> s_Touching = new Dictionary<(Collider, Collider), bool>(s_Comparer);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void ResetState()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_Ignored.Clear();
            s_IgnoredLayers.Clear();
            s_Touching.Clear();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            // Hits come back sorted nearest first here, while Unity returns RaycastAll hits in no
            // set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(position, radius, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> found = Overlap(position, radius, layerMask, queryTriggerInteraction);
            int count = Mathf.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, count);
            return count;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                s_Ignored.Add((collider1, collider2));
            }
            else
            {
                s_Ignored.Remove((collider1, collider2));
            }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                s_IgnoredLayers.Add(LayerPair(layer1, layer2));
            }
            else
            {
                s_IgnoredLayers.Remove(LayerPair(layer1, layer2));
            }
        }

        // One fixed step: move the bodies, push them out of solid colliders, then send the
        // Enter/Stay/Exit messages for the pairs that begin, go on and end touching.
        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(step);
            }

            List<Collider> live = Live();
            int n = live.Count;
            Rigidbody[] bodies = new Rigidbody[n];
            Bounds[] boxes = new Bounds[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = live[i].attachedRigidbody;
                boxes[i] = live[i].bounds;
            }

            for (int i = 0; i < n; i++)
            {
                Rigidbody body = bodies[i];
                if (body == null || body.isKinematic || !Solid(live[i]))
                {
                    continue;
                }
                for (int j = 0; j < n; j++)
                {
                    if (bodies[j] == body || !Solid(live[j]) || Ignored(live[i], live[j])
                        || !Touch(boxes[i], boxes[j], 0f, out Vector3 normal, out float depth) || depth <= 0f)
                    {
                        continue;
                    }
                    // This body takes the whole depth, even against another dynamic body, and only
                    // its velocity into the surface is removed, with no share by mass and no
                    // bounce or friction. Unity's solver also weighs mass and physic materials.
                    Vector3 push = body.Free(normal * depth);
                    body.transform.position += push;
                    for (int k = 0; k < n; k++)
                    {
                        if (bodies[k] == body)
                        {
                            boxes[k] = new Bounds(boxes[k].center + push, boxes[k].size);
                        }
                    }
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0f)
                    {
                        body.velocity -= normal * into;
                    }
                }
            }

            var now = new Dictionary<(Collider, Collider), bool>(s_Comparer);
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if (bodies[i] == bodies[j])
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (!Solid(a) || !Solid(b) || (!Dynamic(bodies[i]) && !Dynamic(bodies[j]))))
                    {
                        continue;
                    }
                    if (!Ignored(a, b) && Touch(boxes[i], boxes[j], Skin, out _, out _))
                    {
                        now[(a, b)] = trigger;
                    }
                }
            }

            Dictionary<(Collider, Collider), bool> before = s_Touching;
            s_Touching = now;
            foreach (KeyValuePair<(Collider, Collider), bool> pair in before)
            {
                if ((!now.TryGetValue(pair.Key, out bool trigger) || trigger != pair.Value) && Alive(pair.Key.Item1) && Alive(pair.Key.Item2))
                {
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
                }
            }
            foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
            {
                bool stays = before.TryGetValue(pair.Key, out bool trigger) && trigger == pair.Value;
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, stays ? "Stay" : "Enter");
            }
        }

        private static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (Alive(c))
                {
                    list.Add(c);
                }
            }
            return list;
        }

        private static bool Alive(Collider c)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
            {
                return false;
            }
            Rigidbody body = c.attachedRigidbody;
            return body == null || body.detectCollisions;
        }

        private static bool Solid(Collider c)
        {
            return !c.isTrigger && !(c is MeshCollider);
        }

        private static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        private static int LayerPair(int layer1, int layer2)
        {
            return Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
        }

        private static bool Ignored(Collider a, Collider b)
        {
            return s_Ignored.Contains((a, b)) || s_IgnoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));
        }

        private static bool InMask(Collider c, int layerMask, QueryTriggerInteraction query)
        {
            // UseGlobal acts as Collide here, because this stub has no queriesHitTriggers setting,
            // while Unity follows Physics.queriesHitTriggers, which can be switched off.
            return (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore);
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live())
            {
                if (InMask(c, layerMask, query) && c.Intersect(origin, dir, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { m_Point = origin + dir * distance, m_Normal = normal, m_Distance = distance, m_Collider = c });
                }
            }
            return hits;
        }

        private static List<Collider> Overlap(Vector3 position, float radius, int layerMask, QueryTriggerInteraction query)
        {
            var found = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (InMask(c, layerMask, query) && c.TouchesSphere(position, radius))
                {
                    found.Add(c);
                }
            }
            return found;
        }

        // Whether two boxes overlap or lie within skin of each other; normal is the axis of least
        // overlap, pointing from b toward a, and depth that overlap.
        private static bool Touch(Bounds a, Bounds b, float skin, out Vector3 normal, out float depth)
        {
            float ox = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
            float oy = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
            float oz = Mathf.Min(a.max.z, b.max.z) - Mathf.Max(a.min.z, b.min.z);
            Vector3 d = a.center - b.center;
            normal = Vector3.zero;
            depth = 0f;
            if (ox < -skin || oy < -skin || oz < -skin)
            {
                return false;
            }
            if (ox <= oy && ox <= oz)
            {
                normal = new Vector3(d.x >= 0f ? 1f : -1f, 0f, 0f);
                depth = ox;
            }
            else if (oy <= oz)
            {
                normal = new Vector3(0f, d.y >= 0f ? 1f : -1f, 0f);
                depth = oy;
            }
            else
            {
                normal = new Vector3(0f, 0f, d.z >= 0f ? 1f : -1f);
                depth = oz;
            }
            return true;
        }

        // Sends the message to both sides that are still there (a vanished collider makes no Exit: the caller checks).
        private static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            bool contact = phase != "Exit";
            if (Alive(a))
            {
                Deliver(a, message, trigger ? b : Describe(a, b, contact));
            }
            if (Alive(b))
            {
                Deliver(b, message, trigger ? a : Describe(b, a, contact));
            }
        }

        // To the collider's object, and to its body's object too when that is another one.
        private static void Deliver(Collider to, string message, object value)
        {
            GameObject go = to.gameObject;
            go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != go)
            {
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static Collision Describe(Collider self, Collider other, bool contact)
        {
            var contacts = new List<ContactPoint>();
            if (contact)
            {
                Bounds a = self.bounds;
                Bounds b = other.bounds;
                if (Touch(a, b, Skin, out Vector3 normal, out _))
                {
                    // There is at most one contact, at the middle of the two boxes' overlap, with
                    // the box's axis as its normal, whereas Unity reports the points of the actual
                    // contact, often several.
                    Vector3 point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
                    contacts.Add(new ContactPoint { m_Point = point, m_Normal = normal, m_ThisCollider = self, m_OtherCollider = other });
                }
            }
            Rigidbody mine = self.attachedRigidbody;
            Rigidbody theirs = other != null ? other.attachedRigidbody : null;
            Vector3 relative = (theirs != null ? theirs.stepVelocity : Vector3.zero) - (mine != null ? mine.stepVelocity : Vector3.zero);
            return new Collision(other, contacts.ToArray(), relative);
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
            {
                return (object.ReferenceEquals(x.Item1, y.Item1) && object.ReferenceEquals(x.Item2, y.Item2))
                    || (object.ReferenceEquals(x.Item1, y.Item2) && object.ReferenceEquals(x.Item2, y.Item1));
            }

            public int GetHashCode((Collider, Collider) pair)
            {
                return RuntimeHelpers.GetHashCode(pair.Item1) ^ RuntimeHelpers.GetHashCode(pair.Item2);
            }
        }
    }
}
