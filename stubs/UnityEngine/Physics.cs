// Stand-in for the Unity engine's physics (not here): no gravity; after each FixedUpdate a moved
// rigidbody's box is swept from its last position to its new one against the other enabled boxes
// (axis-aligned): triggers passed give OnTriggerEnter, the first solid one stops it at the contact
// and gives OnCollisionEnter. OverlapSphere and Raycast test the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// This stub never reads isKinematic: a kinematic body is swept and stopped at a solid box
        /// like any other. Unity does not stop kinematic bodies on contact.
        /// </summary>
        public bool isKinematic;
        public Vector3 velocity;
        internal Vector3? _last;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.Place(value); }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void Box(out Vector3 center, out Vector3 half)
        {
            center = transform.position;
            half = Vector3.zero;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The half extents here ignore the transform's rotation, so every box is axis-aligned.
        /// Unity tests a rotated BoxCollider as an oriented box.
        /// </summary>
        internal override void Box(out Vector3 boxCenter, out Vector3 half)
        {
            Vector3 scale = transform.lossyScale;
            boxCenter = transform.position + transform.rotation * Vector3.Scale(scale, center);
            half = Vector3.Scale(scale, size) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
        }
    }

    public class CircleCollider2D : Behaviour
    {
        public Vector2 offset;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                c.Box(out Vector3 center, out Vector3 half);
                Vector3 d = position - center;
                var outside = new Vector3(Math.Max(0, Math.Abs(d.x) - half.x), Math.Max(0, Math.Abs(d.y) - half.y), Math.Max(0, Math.Abs(d.z) - half.z));
                return outside.magnitude <= radius;
            }).ToArray();
        }

        /// <summary>
        /// layerMask is ignored here, so every enabled collider can be hit. Unity only hits
        /// colliders on layers in the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 end = origin + direction.normalized * maxDistance;
            return Colliders().Any(c =>
            {
                c.Box(out Vector3 center, out Vector3 half);
                return Enter(origin, end, center, half) >= 0;
            });
        }

        internal static void Sweep()
        {
            foreach (Rigidbody body in Host.Live<Rigidbody>().ToList())
            {
                Collider own = body.GetComponent<Collider>();
                Vector3 to = body.position, from = body._last ?? to;
                body._last = to;
                if (own == null || !own.enabled || Vector3.Distance(from, to) < 1e-6f)
                {
                    continue;
                }

                own.Box(out Vector3 ownCenter, out Vector3 ownHalf);
                Vector3 shift = ownCenter - to;
                var hits = new List<KeyValuePair<float, Collider>>();
                foreach (Collider other in Colliders().Where(c => c.gameObject != body.gameObject))
                {
                    other.Box(out Vector3 center, out Vector3 half);
                    float t = Enter(from + shift, to + shift, center, half + ownHalf);
                    if (t >= 0)
                    {
                        hits.Add(new KeyValuePair<float, Collider>(t, other));
                    }
                }

                foreach (var hit in hits.OrderBy(h => h.Key))
                {
                    if (hit.Value.isTrigger)
                    {
                        // Only the moving body's scripts get OnTriggerEnter and OnCollisionEnter
                        // here. Unity also sends these messages to the other object.
                        Send(body, "OnTriggerEnter", hit.Value);
                        continue;
                    }

                    body.position = from + (to - from) * hit.Key;
                    body._last = body.position;
                    var contact = new ContactPoint { point = body.position };
                    Send(body, "OnCollisionEnter", new Collision { collider = hit.Value, contacts = new[] { contact } });
                    break;
                }
            }
        }

        private static IEnumerable<Collider> Colliders()
        {
            return Host.Live<Collider>().Where(c => c.enabled);
        }

        private static void Send(Component body, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in body.gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Where along the segment (0..1) it enters the box, or -1 when it misses it or starts inside.
        /// </summary>
        private static float Enter(Vector3 from, Vector3 to, Vector3 center, Vector3 half)
        {
            float enter = 0, exit = 1;
            bool inside = true;
            float[] start = { from.x - center.x, from.y - center.y, from.z - center.z };
            float[] move = { to.x - from.x, to.y - from.y, to.z - from.z };
            float[] size = { half.x, half.y, half.z };
            for (int axis = 0; axis < 3; axis++)
            {
                inside &= Math.Abs(start[axis]) <= size[axis];
                if (Math.Abs(move[axis]) < 1e-9f)
                {
                    if (Math.Abs(start[axis]) > size[axis])
                    {
                        return -1;
                    }

                    continue;
                }

                float t1 = (-size[axis] - start[axis]) / move[axis], t2 = (size[axis] - start[axis]) / move[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }

            return inside || enter > exit ? -1 : enter;
        }
    }
}
