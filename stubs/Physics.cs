// Stand-in for Unity's transforms, vectors and physics (UnityEngine): a BoxCollider is an axis-aligned
// box at its object's position; overlapping colliders, exactly one of them a trigger, send the trigger
// messages, and Physics.Raycast hits the nearest box. No forces, gravity or collisions are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>
        /// Any index other than 0 or 1 reads z here, where Unity's Vector3 indexer throws for an
        /// index outside 0 to 2.
        /// </summary>
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    /// <summary>A child follows its parent; setting parent keeps the world position and rotation.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (worldPosition, worldRotation) = (position, rotation);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform GetChild(int index) => children[index];
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>
        /// The box ignores the transform's rotation and scale and stays axis-aligned, unlike
        /// Unity's BoxCollider, which turns and scales with its object.
        /// </summary>
        internal bool Holds(Vector3 point, int axis) =>
            Math.Abs(point[axis] - (transform.position + center)[axis]) <= size[axis] / 2;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        /// <summary>
        /// The direction is stored as given, where Unity's Ray constructor normalizes it, so the
        /// distances in Raycast count in lengths of this direction, not world units.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Colliders() => Engine.Active.SelectMany(o => o.GetComponents<BoxCollider>()).Where(c => c.enabled).ToList();

        /// <summary>Hits the nearest box along the ray within maxDistance, passing over a box that holds the
        /// ray's start; the hit's transform is that of the box's Rigidbody where it has one.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var box in Colliders())
            {
                if (Enumerable.Range(0, 3).All(axis => box.Holds(ray.origin, axis)))
                    continue;
                float enter = 0, leave = nearest;
                var middle = box.transform.position + box.center;
                for (int axis = 0; axis < 3 && enter <= leave; axis++)
                {
                    float low = middle[axis] - box.size[axis] / 2, high = middle[axis] + box.size[axis] / 2;
                    if (ray.direction[axis] == 0)
                    {
                        if (!box.Holds(ray.origin, axis))
                            enter = float.PositiveInfinity;
                        continue;
                    }
                    float a = (low - ray.origin[axis]) / ray.direction[axis], b = (high - ray.origin[axis]) / ray.direction[axis];
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter <= leave)
                {
                    nearest = enter;
                    hitInfo.transform = box.GetComponentInParent<Rigidbody>()?.transform ?? box.transform;
                }
            }
            return hitInfo.transform != null;
        }

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts on both objects.</summary>
        internal static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // No Rigidbody is required for a pair to count, whereas Unity sends trigger messages
            // only when at least one of the two objects has a Rigidbody.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].isTrigger != colliders[j].isTrigger && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                    Send(pair, "OnTriggerEnter");
                Send(pair, "OnTriggerStay");
            }
            foreach (var pair in touching.Where(pair => !now.Contains(pair)))
                Send(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 from = a.transform.position + a.center, to = b.transform.position + b.center;
            return Enumerable.Range(0, 3).All(axis => Math.Abs(from[axis] - to[axis]) < (a.size[axis] + b.size[axis]) / 2);
        }

        /// <summary>A collider that is disabled or deactivated just drops out, with no message.</summary>
        static void Send((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (pair.a.Live && pair.b.Live)
                    foreach (var behaviour in self.gameObject.GetComponents<MonoBehaviour>())
                        Engine.Call(behaviour, message, other);
        }
    }
}
