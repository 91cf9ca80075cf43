// Stand-in for the Unity engine: colliders, triggers, raycasts, the camera's projection and the
// navigation agent, written for this project so its scripts build and run without Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 direction => dir;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>Without a BoxCollider's own centre and size, a collider is a unit box at its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.one;

        /// <summary>The world-space box that holds the collider's turned and scaled box.</summary>
        internal (Vector3 min, Vector3 max) WorldBox()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = Center + Vector3.Scale(Size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    /// <summary>Holds nothing: a trigger sends its messages only when one of the two colliders has a Rigidbody on it or above it.</summary>
    public class Rigidbody : Component { }

    public class Collider2D : Behaviour { }

    /// <summary>Tests points in the plane of its transform (the scripts test UI in screen pixels).</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            // Only the transform's position offsets the points here; Unity also applies the
            // transform's rotation and scale to the collider's shape.
            Vector2 origin = transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i] + origin, b = points[j] + origin;
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active() => Engine.Live<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>The hits along the ray, nearest first; a ray that starts inside a box does not hit it.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Rays test the axis-aligned world box around each collider, so a turned box is
                // hit wherever its bounding box is, unlike Unity, which tests the turned box
                // itself.
                var (min, max) = c.WorldBox();
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Axis(origin, axis), v = Axis(d, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(v) < 1E-08f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || enter > exit || enter < 0f || enter > maxDistance) continue;
                hits.Add(new RaycastHit { collider = c, distance = enter, point = origin + d * enter });
            }
            // Sorting by distance is this stub's own rule; Unity leaves the order of RaycastAll's
            // results undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>Sends OnTriggerEnter, Stay and Exit for every pair of overlapping colliders of which one is a trigger and one has a Rigidbody.</summary>
        internal static void SendTriggers()
        {
            List<Collider> colliders = Active();
            Dictionary<Collider, (Vector3 min, Vector3 max)> boxes = colliders.ToDictionary(c => c, c => c.WorldBox());
            colliders.Sort((a, b) => boxes[a].min.x.CompareTo(boxes[b].min.x));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                for (int j = i + 1; j < colliders.Count && boxes[colliders[j]].min.x < boxes[a].max.x; j++)
                {
                    Collider b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(boxes[a], boxes[b])) continue;
                    if (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    now.Add(pair);
                }
            }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (boxes.ContainsKey(pair.Item1) && boxes.ContainsKey(pair.Item2)) Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!pair.b.isDestroyed) Lifecycle.Send(mb, message, pair.b);
            foreach (MonoBehaviour mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!pair.a.isDestroyed) Lifecycle.Send(mb, message, pair.a);
        }
    }

    /// <summary>
    /// A pinhole camera with a fixed 60 degree vertical field of view over the screen's pixels
    /// (Screen.width by Screen.height): screen point (x, y) looks along the camera's rotation of
    /// ((x - width / 2) / f, (y - height / 2) / f, 1), where f = (height / 2) / tan(30 degrees).
    /// </summary>
    public class Camera : Behaviour
    {
        static float Focal => Screen.height * 0.5f / (float)Math.Tan(30.0 * Math.PI / 180.0);

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / Focal, (position.y - Screen.height * 0.5f) / Focal, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width * 0.5f + Focal * local.x / local.z, Screen.height * 0.5f + Focal * local.y / local.z, local.z);
        }
    }

    /// <summary>Walks straight toward its destination at its speed each frame while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 target;
        bool hasPath;

        /// <summary>
        /// Setting velocity only stores a value that the next Move overwrites, whereas in Unity
        /// setting it changes how the agent moves.
        /// </summary>
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { target = value; hasPath = true; }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        internal void Move(float deltaTime)
        {
            if (!enabled || !hasPath || remainingDistance <= stoppingDistance)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 next = Vector3.MoveTowards(transform.position, target, speed * deltaTime);
            Vector3 step = next - transform.position;
            velocity = deltaTime > 0f ? step / deltaTime : Vector3.zero;
            // The agent faces its step at once here, whereas Unity's agent turns toward it at its
            // angular speed.
            if (step.x != 0f || step.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0f, step.z));
            transform.position = next;
        }
    }
}
