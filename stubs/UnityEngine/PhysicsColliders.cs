// Stand-in for Unity's physics components (Collider kinds, Rigidbody, ForceMode, RigidbodyConstraints):
// in-memory, plain; shapes are boxes in world space, spheres are spheres.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public abstract Bounds bounds { get; }

        // Ray against the world box (slab test); a ray starting inside hits nothing, as in Unity.
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            normal = Vector3.zero;
            distance = 0f;
            if (!Slab(origin.x, direction.x, b.min.x, b.max.x, new Vector3(direction.x > 0f ? -1f : 1f, 0f, 0f), ref enter, ref exit, ref normal)
                || !Slab(origin.y, direction.y, b.min.y, b.max.y, new Vector3(0f, direction.y > 0f ? -1f : 1f, 0f), ref enter, ref exit, ref normal)
                || !Slab(origin.z, direction.z, b.min.z, b.max.z, new Vector3(0f, 0f, direction.z > 0f ? -1f : 1f), ref enter, ref exit, ref normal)
                || enter < 0f)
            {
                return false;
            }
            distance = enter;
            return true;
        }

        internal virtual bool TouchesSphere(Vector3 center, float radius)
        {
            Bounds b = bounds;
            Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, center));
            return (closest - center).sqrMagnitude <= radius * radius;
        }

        private static bool Slab(float origin, float direction, float min, float max, Vector3 faceNormal,
            ref float enter, ref float exit, ref Vector3 normal)
        {
            if (direction == 0f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            if (t1 > enter)
            {
                enter = t1;
                normal = faceNormal;
            }
            exit = Mathf.Min(exit, t2);
            return enter <= exit;
        }

        // World AABB of a box with the given half extents, turned by rotation around worldCenter.
        internal static Bounds TurnedBox(Vector3 worldCenter, Quaternion rotation, Vector3 halfExtents)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = rotation * new Vector3(
                    (i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y,
                    (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                min = Vector3.Min(min, corner);
                max = Vector3.Max(max, corner);
            }
            return new Bounds(worldCenter, max - min);
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 half = Abs(Vector3.Scale(m_Size, transform.lossyScale)) * 0.5f;
                // Contacts and rays use this world axis-aligned box, so a turned box collides and
                // is hit as the larger box around it, while Unity tests the turned box itself.
                return TurnedBox(transform.TransformPoint(m_Center), transform.rotation, half);
            }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(m_Center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return m_Radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float d = WorldRadius * 2f;
                return new Bounds(WorldCenter, new Vector3(d, d, d));
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float k = Vector3.Dot(m, m) - r * r;
            float disc = b * b - k;
            distance = 0f;
            normal = Vector3.zero;
            if (k <= 0f || b > 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(disc);
            normal = (origin + direction * distance - c).normalized;
            return true;
        }

        internal override bool TouchesSphere(Vector3 center, float radius)
        {
            float reach = radius + WorldRadius;
            return (WorldCenter - center).sqrMagnitude <= reach * reach;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        // 0, 1, 2: the capsule's axis is local X, Y or Z.
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                float axisScale = m_Direction == 0 ? s.x : m_Direction == 2 ? s.z : s.y;
                float sideScale = m_Direction == 0 ? Mathf.Max(s.y, s.z) : m_Direction == 2 ? Mathf.Max(s.x, s.y) : Mathf.Max(s.x, s.z);
                float r = m_Radius * sideScale;
                float h = Mathf.Max(m_Height * axisScale * 0.5f, r);
                Vector3 half = new Vector3(m_Direction == 0 ? h : r, m_Direction == 1 ? h : r, m_Direction == 2 ? h : r);
                // Contacts, rays and overlaps treat the capsule as this box, corners included,
                // where Unity tests the rounded capsule shape.
                return TurnedBox(transform.TransformPoint(m_Center), transform.rotation, half);
            }
        }
    }

    // A unit box the size of its object's lossyScale. It answers bounds, raycasts and overlaps and
    // takes part in triggers, but is not solid: a mesh's box is not its surface (a room's box would
    // hold or throw out whatever stands inside it).
    public class MeshCollider : Collider
    {
        public override Bounds bounds
        {
            get { return TurnedBox(transform.position, transform.rotation, Abs(transform.lossyScale) * 0.5f); }
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_DetectCollisions = true;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private Vector3 m_Acceleration;
        private Vector3 m_VelocityChange;

        // Velocity after the last step's move, before contacts took any away (for relativeVelocity).
        internal Vector3 stepVelocity;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool detectCollisions
        {
            get { return m_DetectCollisions; }
            set { m_DetectCollisions = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position)
        {
            // This sets the transform at once, while Unity moves a body given to MovePosition
            // during the next physics step.
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        // Forces wait for the next physics step, as in Unity; a kinematic body ignores them.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    m_Acceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    m_Acceleration += force;
                    break;
                case ForceMode.Impulse:
                    m_VelocityChange += force / m_Mass;
                    break;
                default:
                    m_VelocityChange += force;
                    break;
            }
        }

        // Pushes away from the point (lowered by upwardsModifier), weaker linearly toward the radius;
        // nothing beyond it (radius 0: full force at any distance).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 at = transform.position;
            float distance = Vector3.Distance(at, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            Vector3 away = at - (explosionPosition - Vector3.up * upwardsModifier);
            Vector3 dir = away.sqrMagnitude > 0f ? away.normalized : Vector3.up;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(dir * (explosionForce * scale), mode);
        }

        internal Vector3 Free(Vector3 v)
        {
            return new Vector3(
                (m_Constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x,
                (m_Constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y,
                (m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
        }

        /// <summary>
        /// Only linear motion is simulated: angularVelocity, angularDrag and the FreezeRotation
        /// flags are kept but never turn the body, unlike Unity.
        /// </summary>
        internal void Step(float step)
        {
            if (!m_IsKinematic)
            {
                Vector3 v = m_Velocity + m_VelocityChange + m_Acceleration * step;
                if (m_UseGravity)
                {
                    v += Physics.gravity * step;
                }
                v *= 1f / (1f + m_Drag * step);
                m_Velocity = Free(v);
                transform.position += m_Velocity * step;
            }
            m_Acceleration = Vector3.zero;
            m_VelocityChange = Vector3.zero;
            stepVelocity = m_IsKinematic ? Vector3.zero : m_Velocity;
        }
    }
}
