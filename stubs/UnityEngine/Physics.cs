// Stand-in for the Unity engine's space, physics and navigation (not the engine itself): Vector3,
// box colliders with trigger messages, RaycastAll, and nav agents that walk straight to their
// destination with no obstacles.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
        /// <summary>
        /// A vector of tiny nonzero length is still scaled to length 1 here, whereas Unity returns
        /// the zero vector when the magnitude is below 1e-5.
        /// </summary>
        public Vector3 normalized { get { float m = magnitude; return m > 0 ? this * (1 / m) : this; } }

        internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// A box centred on its object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal float Min(int axis) { return transform.position[axis] - size[axis] / 2; }
        internal float Max(int axis) { return transform.position[axis] + size[axis] / 2; }

        internal bool Holds(Vector3 point)
        {
            for (int axis = 0; axis < 3; axis++) if (point[axis] < Min(axis) || point[axis] > Max(axis)) return false;
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            for (int axis = 0; axis < 3; axis++) if (Max(axis) <= other.Min(axis) || other.Max(axis) <= Min(axis)) return false;
            return true;
        }

        /// Whether the segment from a to b crosses the box (slab test).
        internal bool Crosses(Vector3 a, Vector3 b)
        {
            float enter = 0, leave = 1;
            for (int axis = 0; axis < 3; axis++)
            {
                float d = b[axis] - a[axis];
                if (System.Math.Abs(d) < 1e-6f)
                {
                    if (a[axis] < Min(axis) || a[axis] > Max(axis)) return false;
                    continue;
                }
                float t1 = (Min(axis) - a[axis]) / d, t2 = (Max(axis) - a[axis]) / d;
                enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                leave = System.Math.Min(leave, System.Math.Max(t1, t2));
                if (enter > leave) return false;
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Active() { return Object.FindObjectsOfType<Collider>(); }

        /// Every active collider the segment crosses, leaving out those whose box holds the origin.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 end = origin + direction.normalized * maxDistance;
            return Active().Where(c => !c.Holds(origin) && c.Crosses(origin, end)).Select(c => new RaycastHit { collider = c }).ToArray();
        }

        /// Sends OnTriggerEnter and OnTriggerExit to both objects when a pair with a trigger begins
        /// or ceases to overlap.
        internal static void Triggers()
        {
            Collider[] active = Active();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < active.Length; i++)
                for (int j = i + 1; j < active.Length; j++)
                    if ((active[i].isTrigger || active[j].isTrigger) && active[i].Overlaps(active[j])) now.Add((active[i], active[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            // Here any overlapping pair that includes a trigger gets these messages, with no
            // Rigidbody needed. Unity sends them only when one of the pair has a Rigidbody.
            Engine.SendToObject(pair.Item1.gameObject, message, pair.Item2);
            Engine.SendToObject(pair.Item2.gameObject, message, pair.Item1);
        }
    }

    public class NavMeshAgent : Component
    {
        public float speed;
        Vector3 destination;
        bool hasDestination, stopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        public void Stop() { stopped = true; }

        public void Resume() { stopped = false; }

        internal void Move()
        {
            if (stopped || !hasDestination) return;
            Vector3 left = destination - transform.position;
            float step = speed * Time.deltaTime;
            // The agent moves in a straight line at full speed, unlike Unity's agents, which
            // follow a path on the baked mesh and accelerate.
            transform.position = left.magnitude <= step ? destination : transform.position + left.normalized * step;
        }
    }
}
