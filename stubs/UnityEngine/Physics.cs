// Stand-in for the engine (UnityEngine): plain 2D physics on bounding boxes, and the 3D raycast the buttons use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float angularDrag = 0.05f;
        /// <summary>
        /// Step never reads this, so no gravity acts here, while the engine pulls a body by gravity
        /// times this scale.
        /// </summary>
        public float gravityScale = 1;

        // Mass 1: a force changes the velocity by force times the step.
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
        public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime; }
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            Vector2 arm = position - (Vector2)transform.position;
            AddTorque(arm.x * force.y - arm.y * force.x);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Extents { get; }

        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y);
                // The box ignores the object's rotation and reaches far in z, while the engine's
                // colliders turn with their object.
                Vector3 half = new Vector3(Mathf.Abs(Extents.x * scale.x), Mathf.Abs(Extents.y * scale.y), 1e9f);
                return (center - half, center + half);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents { get { return size / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as the square around it, so it overlaps at corners where the
        /// engine's circle would not.
        /// </summary>
        internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static List<T> Live<T>() where T : Component
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D c = Physics.Nearest(Live<Collider2D>().Where(x => (layerMask & (1 << x.gameObject.layer)) != 0),
                x => x.Bounds, origin, direction.normalized, distance, out float t);
            return new RaycastHit2D { collider = c, distance = t, point = origin + direction.normalized * t };
        }

        // One fixed step: bodies move and turn, then overlapping pairs (one with a body) get their
        // Enter message on the first step and Stay on each; a trigger in the pair makes them trigger messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt));
                body.angularVelocity /= 1 + dt * body.angularDrag;
            }
            List<Collider2D> colliders = Live<Collider2D>();
            var boxes = colliders.Select(c => (bounds: c.Bounds, body: (bool)c.rigidbody2D)).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    var (amin, amax) = boxes[i].bounds;
                    var (bmin, bmax) = boxes[j].bounds;
                    if ((!boxes[i].body && !boxes[j].body) || amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y)
                        continue;
                    // Overlap only sends messages: bodies are not pushed apart or stopped, unlike
                    // in the engine's solver.
                    now.Add((a, b));
                    string kind = a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision";
                    if (!contacts.Contains((a, b))) Send(a, b, kind + "Enter2D");
                    Send(a, b, kind + "Stay2D");
                }
            // No Exit messages are sent when a pair stops overlapping, unlike the engine.
            contacts = now;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (!Engine.Call(script, message, new object[] { other }, 1)) Engine.Call(script, message, Engine.none, 0);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (ray.direction == Vector3.zero) return false;
            hit.collider = Nearest(Physics2D.Live<Collider>().Where(c => c.enabled).OfType<BoxCollider>(), c =>
            {
                Vector3 center = c.transform.position + Vector3.Scale(c.center, c.transform.lossyScale);
                Vector3 half = Vector3.Scale(c.size, c.transform.lossyScale) / 2;
                return (center - half, center + half);
            }, ray.origin, ray.direction, float.MaxValue, out hit.distance);
            return hit.collider != null;
        }

        // The nearest box the ray meets within the distance (a ray starting inside one meets it at 0).
        internal static T Nearest<T>(IEnumerable<T> candidates, System.Func<T, (Vector3 min, Vector3 max)> box,
            Vector3 origin, Vector3 direction, float distance, out float nearest) where T : class
        {
            T found = null;
            nearest = distance;
            foreach (T c in candidates)
            {
                var (min, max) = box(c);
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && near <= nearest)
                {
                    found = c;
                    nearest = near;
                }
            }
            if (found == null) nearest = 0;
            return found;
        }
    }
}
