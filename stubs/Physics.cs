// Stand-in for the Unity engine: colliders as world-axis boxes, rigidbodies, joints and ray queries, with no physics solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.p)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.one;
        /// <summary>
        /// The box follows world axes and ignores rotation, unlike Unity's oriented colliders.
        /// Scale is taken as its absolute value per axis, so a negative scale does not flip min and
        /// max.
        /// </summary>
        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(Center, s), z = Vector3.Scale(Size, s);
            Vector3 h = new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)) / 2;
            min = c - h;
            max = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    /// <summary>
    /// With no Center or Size override, this gives a centred unit box scaled by the transform,
    /// whatever sharedMesh holds, while Unity collides against the mesh.
    /// </summary>
    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.deltaTime;
            velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Impulse ? force / mass
                : mode == ForceMode.Acceleration ? force * dt : force;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
        /// <summary>
        /// upwardsModifier is ignored, and distance is measured to the body's position rather than
        /// to its collider surface as in Unity.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (isKinematic || dist > explosionRadius) return;
            velocity += d.normalized * explosionForce * (1 - dist / explosionRadius) / mass;
        }

        /// <summary>
        /// There is no gravity and no collision response. Position moves by velocity after drag,
        /// and the rotation constraints are never read, whereas Unity's solver applies both.
        /// </summary>
        internal override void EngineFrame(float dt)
        {
            if (isKinematic) return;
            velocity *= Math.Max(0, 1 - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (v != Vector3.zero) transform.position += v * dt;
        }
    }

    public class Joint : Component
    {
        Rigidbody body;
        Vector3 offPos;
        Quaternion offRot;

        public Rigidbody connectedBody
        {
            get => body;
            set
            {
                body = value;
                if (body == null) return;
                Quaternion inv = Quaternion.Inverse(transform.rotation);
                offPos = inv * (body.transform.position - transform.position);
                offRot = inv * body.transform.rotation;
            }
        }

        /// <summary>
        /// The connected body is moved each frame to keep the offset captured when connectedBody
        /// was set. The joint never stretches or breaks, unlike Unity's solved joints.
        /// </summary>
        internal override void EngineFrame(float dt)
        {
            if (!body) return;
            body.transform.position = transform.position + transform.rotation * offPos;
            body.transform.rotation = transform.rotation * offRot;
        }
    }

    public class FixedJoint : Joint { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        internal static List<Collider> Colliders() =>
            Host.objects.Where(g => g.InScene).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if (c.gameObject.layer == 2 || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                c.Box(out Vector3 min, out Vector3 max);
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (v == 0)
                    {
                        if (o < lo || o > hi) tmin = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Math.Min(tmax, t2);
                }
                if (tmin < 0 || tmin > tmax || tmin > best) continue;
                best = tmin;
                found = true;
                float s = axis == 0 ? -Math.Sign(d.x) : axis == 1 ? -Math.Sign(d.y) : -Math.Sign(d.z);
                hitInfo = new RaycastHit
                {
                    collider = c, distance = tmin, point = origin + d * tmin,
                    normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0)
                };
            }
            return found;
        }

        /// <summary>
        /// A ternary search over 100 steps finds the point on the ray nearest each box, since the
        /// distance along a line to a box is convex. distance is that ray parameter and normal is
        /// always -d, whereas Unity reports the sweep's contact point and surface normal.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask = -1)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                c.Box(out Vector3 min, out Vector3 max);
                float lo = 0, hi = maxDistance;
                for (int i = 0; i < 100; i++)
                {
                    float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (BoxDistance(origin + d * m1, min, max) <= BoxDistance(origin + d * m2, min, max)) hi = m2; else lo = m1;
                }
                Vector3 p = origin + d * lo;
                if (BoxDistance(p, min, max) <= radius)
                    hits.Add(new RaycastHit { collider = c, distance = lo, point = p, normal = -d });
            }
            return hits.ToArray();
        }

        static float BoxDistance(Vector3 p, Vector3 min, Vector3 max)
        {
            float dx = Math.Max(Math.Max(min.x - p.x, p.x - max.x), 0), dy = Math.Max(Math.Max(min.y - p.y, p.y - max.y), 0), dz = Math.Max(Math.Max(min.z - p.z, p.z - max.z), 0);
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
