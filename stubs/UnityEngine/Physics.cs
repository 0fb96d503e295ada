// Stand-in for the Unity engine: plain axis-aligned 2D physics (boxes and circles as boxes,
// gravity, bodies pushed up out of static colliders, trigger and collision messages). Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f, gravityScale = 1f, angularVelocity;
        public bool isKinematic, freezeRotation;
        public Vector2 velocity, centerOfMass;

        // The transform's z angle.
        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque)
        {
            // The torque is divided by mass and scaled by Rad2Deg, while Unity divides it by the
            // body's rotational inertia, so the spin here ignores collider size and shape.
            angularVelocity += torque / mass * Mathf.Rad2Deg * Time.fixedDeltaTime;
        }

        /// <summary>
        /// The angle is set at once, whereas Unity applies MoveRotation during the next physics
        /// step.
        /// </summary>
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 half { get { return Vector2.zero; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half { get { return size / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 half { get { return Vector2.one * radius; } }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public static class Physics2D
    {
        // Within Unity's default contact offset counts as touching.
        const float Contact = 0.01f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            contacts.Clear();
            touching.Clear();
        }

        static List<Collider2D> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        static bool Overlap(Vector2 a, Vector2 ha, Vector2 b, Vector2 hb)
        {
            return Mathf.Abs(a.x - b.x) <= ha.x + hb.x + Contact && Mathf.Abs(a.y - b.y) <= ha.y + hb.y + Contact;
        }

        static bool Overlap(Collider2D a, Collider2D b) { return Overlap(a.transform.position, a.half, b.transform.position, b.half); }

        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle argument is ignored, so the box stays axis-aligned where Unity would
            // rotate it, and the Contact margin lets colliders 0.01 apart count as overlapping.
            return Colliders().FirstOrDefault(c => InMask(c, layerMask) && Overlap(point, size / 2, c.transform.position, c.half));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapBox(point, Vector2.one * radius * 2, 0, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            var d = direction.normalized;
            foreach (var c in Colliders().Where(c => InMask(c, layerMask)))
            {
                Vector2 lo = (Vector2)c.transform.position - c.half, hi = (Vector2)c.transform.position + c.half;
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, lo.x, hi.x, ref near, ref far) && Slab(origin.y, d.y, lo.y, hi.y, ref near, ref far) && near < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit.collider == null ? new RaycastHit2D() : hit;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-6f)
                return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return near <= far;
        }

        // Gravity, movement and turning; then bodies are pushed up out of static solid colliders
        // (a new contact sends OnCollisionEnter2D both ways), then trigger pairs get their messages.
        internal static void Simulate(float dt)
        {
            var all = Colliders();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            foreach (var rb in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToArray())
            {
                if (rb.isKinematic)
                    continue;
                rb.velocity += Vector2.down * 9.81f * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.freezeRotation)
                    rb.angularVelocity = 0;
                else
                    rb.rotation += rb.angularVelocity * dt;
            }

            var nowContacts = new HashSet<(Collider2D, Collider2D)>();
            var landed = new HashSet<Rigidbody2D>();
            for (int i = 0; i < all.Count; i++)
            {
                var c = all[i];
                var rb = bodies[i];
                if (rb == null || rb.isKinematic || c.isTrigger)
                    continue;
                for (int j = 0; j < all.Count; j++)
                {
                    var s = all[j];
                    if (bodies[j] != null || s.isTrigger || !Overlap(c, s))
                        continue;
                    float dy = s.transform.position.y + s.half.y - (c.transform.position.y - c.half.y);
                    if (dy > 0)
                        rb.transform.position += Vector3.up * dy;
                    if (rb.velocity.y < 0)
                        rb.velocity.y = 0;
                    landed.Add(rb);
                    nowContacts.Add((c, s));
                    // Only OnCollisionEnter2D is sent, with no OnCollisionStay2D or
                    // OnCollisionExit2D as in Unity, and only against colliders that have no body.
                    if (!contacts.Contains((c, s)))
                    {
                        Engine.Send(s.gameObject, "OnCollisionEnter2D", new Collision2D { collider = c });
                        Engine.Send(rb.gameObject, "OnCollisionEnter2D", new Collision2D { collider = s });
                    }
                }
            }
            contacts = nowContacts;
            // A body resting on the ground settles level.
            foreach (var rb in landed)
            {
                rb.angularVelocity = 0;
                rb.rotation = Mathf.MoveTowards(rb.rotation, Mathf.Round(rb.rotation / 360) * 360, 180 * dt);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = 0; j < all.Count; j++)
                {
                    if (bodies[i] == null || j == i || (bodies[j] != null && j < i) || bodies[j] == bodies[i])
                        continue;
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
                }
            foreach (var p in now)
                Trigger(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
                Trigger(p, "OnTriggerExit2D");
            touching = now;
        }

        // To each collider's object and its body's object, with the other collider.
        static void Trigger((Collider2D a, Collider2D b) p, string method)
        {
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
            {
                if (!self || !other)
                    continue;
                Engine.Send(self.gameObject, method, other);
                var rb = self.attachedRigidbody;
                if (rb != null && rb.gameObject != self.gameObject)
                    Engine.Send(rb.gameObject, method, other);
            }
        }
    }
}
