// Stand-in for the Unity engine (UnityEngine): sphere and box colliders, rays and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract Vector3 Closest(Vector3 point);
        // Distance along a unit ray to the surface, or null; a ray that starts inside misses.
        internal abstract float? Ray(Vector3 origin, Vector3 direction, out Vector3 normal);

        internal bool Overlaps(Collider other)
        {
            Vector3 p = transform.position;
            for (int i = 0; i < 10; i++)
            {
                p = other.Closest(p);
                Vector3 q = Closest(p);
                if ((p - q).magnitude < 1e-3f) return true;
                p = q;
            }
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// Radius is used as given and the sphere sits at the object's origin, so transform scale
        /// never enlarges it here, unlike Unity, where a SphereCollider's radius grows with the
        /// object's largest scale axis.
        /// </summary>
        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            return offset.magnitude <= radius ? point : transform.position + offset.normalized * radius;
        }

        internal override float? Ray(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 oc = origin - transform.position;
            float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - radius * radius;
            if (c <= 0 || b * b - c < 0) return null;
            float t = -b - (float)Math.Sqrt(b * b - c);
            if (t < 0) return null;
            normal = (origin + direction * t - transform.position).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 Half => Vector3.Scale(size, transform.lossyScale) / 2;
        Vector3 ToLocal(Vector3 v) => Quaternion.Inverse(transform.rotation) * v;

        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 l = ToLocal(point - transform.position), h = Half;
            Vector3 c = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return transform.position + transform.rotation * c;
        }

        internal override float? Ray(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 o = ToLocal(origin - transform.position), d = ToLocal(direction), h = Half;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return null;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0 || axis < 0) return null;
            Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            normal = transform.rotation * (n * -Math.Sign(ds[axis]));
            return near;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool autoSyncTransforms { get; set; }

        // Enabled colliders of active objects in the scene.
        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Host.scene.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float? t = c.Ray(origin, dir, out Vector3 normal);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t.Value, normal = normal };
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            Colliders(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        /// <summary>
        /// False by default in this stub, whereas a new Unity Rigidbody has gravity on.
        /// </summary>
        public bool useGravity { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// Moves the body by its velocity only: angularVelocity never turns it and other colliders
        /// never stop it, unlike Unity's simulation, which applies both.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
        }
    }
}
