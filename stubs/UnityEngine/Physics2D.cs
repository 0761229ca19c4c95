// Stand-in for Unity's 2D physics (UnityEngine): axis-aligned boxes, one step a frame, as
// shared/design.md describes; 3D physics finds nothing, a 2D scene having no 3D colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// angularVelocity is never applied by Step in this stub, whereas Unity turns the body by
        /// it each physics step.
        /// </summary>
        public float angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        internal bool Frees(RigidbodyConstraints2D axis)
        {
            return !isKinematic && (constraints & axis) == 0;
        }
    }

    // A box of size × localScale, centred on the transform.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                // Rotation is ignored and there is no offset in this stub, whereas Unity's
                // collider bounds are the world box around the rotated, offset shape.
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min
        {
            get { return center - size / 2; }
        }

        public Vector3 max
        {
            get { return center + size / 2; }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider;
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders()
        {
            return Player.objects.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToList();
        }

        // With a zero direction: the first collider whose box holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored in this stub, so every ray tests only the origin point,
            // whereas Unity casts along the direction and returns the nearest hit.
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => Gap(c.bounds, origin, origin) <= 0) };
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders().FirstOrDefault(c => (1 << c.gameObject.layer & layerMask) != 0 && Gap(c.bounds, point, point) <= radius);
        }

        // The distance between a box and the box from min to max, 0 when they overlap.
        private static float Gap(Bounds box, Vector2 min, Vector2 max)
        {
            float x = Math.Max(0, Math.Max(box.min.x - max.x, min.x - box.max.x));
            float y = Math.Max(0, Math.Max(box.min.y - max.y, min.y - box.max.y));
            return (float)Math.Sqrt(x * x + y * y);
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider2D> colliders = Colliders();
            // Only bodies that carry an active collider on their own object are moved here,
            // whereas Unity also simulates a Rigidbody2D that has no collider.
            List<Rigidbody2D> bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity.y -= 9.81f * body.gravityScale * dt;
                }
                body.velocity.x = body.Frees(RigidbodyConstraints2D.FreezePositionX) ? body.velocity.x : 0;
                body.velocity.y = body.Frees(RigidbodyConstraints2D.FreezePositionY) ? body.velocity.y : 0;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                Collider2D own = body.GetComponent<Collider2D>();
                foreach (Collider2D other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    var pair = own.id < other.id ? (own, other) : (other, own);
                    if (Gap(own.bounds, other.bounds.min, other.bounds.max) > 0.01f || !touching.Add(pair))
                    {
                        continue;
                    }
                    if (!contacts.Contains(pair))
                    {
                        Enter(own, other);
                    }
                    if (!own.isTrigger && !other.isTrigger)
                    {
                        PushOut(body, own.bounds, other.bounds);
                    }
                }
            }
            contacts = touching;
        }

        private static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Player.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                Player.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                return;
            }
            Vector2 relative = Velocity(a) - Velocity(b);
            Player.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, relativeVelocity = relative });
            Player.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, relativeVelocity = -relative });
        }

        private static Vector2 Velocity(Collider2D collider)
        {
            Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
            return body ? body.velocity : Vector2.zero;
        }

        // Out along the shallower free axis, losing the velocity along it.
        private static void PushOut(Rigidbody2D body, Bounds own, Bounds other)
        {
            float x = Math.Min(own.max.x, other.max.x) - Math.Max(own.min.x, other.min.x);
            float y = Math.Min(own.max.y, other.max.y) - Math.Max(own.min.y, other.min.y);
            bool freeX = body.Frees(RigidbodyConstraints2D.FreezePositionX);
            bool freeY = body.Frees(RigidbodyConstraints2D.FreezePositionY);
            if (x <= 0 || y <= 0)
            {
                return;
            }
            if (freeX && (x < y || !freeY))
            {
                body.transform.position += new Vector3(own.center.x < other.center.x ? -x : x, 0, 0);
                body.velocity.x = 0;
            }
            else if (freeY)
            {
                body.transform.position += new Vector3(0, own.center.y < other.center.y ? -y : y, 0);
                body.velocity.y = 0;
            }
        }
    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 normal;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
