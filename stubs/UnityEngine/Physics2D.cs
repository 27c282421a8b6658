// Stand-in for the Unity engine (UnityEngine.Physics2D, Rigidbody2D, Collider2D, BoxCollider2D,
// CircleCollider2D, LayerMask): plain 2D physics. Bodies move by velocity each fixed step (no gravity,
// no collision response); boxes are axis-aligned in world space; OnTriggerEnter2D when a body's
// collider starts to overlap a trigger collider of another object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // World-space axis-aligned bounds
        public Bounds bounds
        {
            get
            {
                Vector2 c = Center();
                Vector2 h = HalfSize();
                return new Bounds(c, new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        internal Vector2 Center()
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }

        internal virtual Vector2 HalfSize()
        {
            return Vector2.zero;
        }

        internal bool IsLive()
        {
            return !destroyed && m_Enabled && gameObject.activeInHierarchy;
        }

        // Colliders (enabled, on active objects) overlapping this one, written into the array
        public int GetContacts(Collider2D[] colliders)
        {
            // Overlap is tested at call time against every live collider, while Unity reports the
            // contacts recorded at the last physics step, which need a Rigidbody2D on at least one
            // side.
            int n = 0;
            foreach (Collider2D other in Physics2D.colliders)
            {
                if (n >= colliders.Length)
                {
                    break;
                }
                if (other != this && other.IsLive() && Physics2D.Overlap(this, other))
                {
                    colliders[n++] = other;
                }
            }
            return n;
        }

        public bool IsTouching(Collider2D collider)
        {
            // Like GetContacts, this tests overlap at call time rather than reading the contacts
            // of the last step as Unity does.
            return IsLive() && collider != null && collider.IsLive() && Physics2D.Overlap(this, collider);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal override Vector2 HalfSize()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        // (body's collider, trigger) pairs overlapping after the last step
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Any enabled collider on an active scene object, in a layer of the mask, that overlaps the circle
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in colliders)
            {
                if (c.IsLive() && (layerMask & (1 << c.gameObject.layer)) != 0 && CircleHits(point, radius, c))
                {
                    return c;
                }
            }
            return null;
        }

        internal static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            touching.Clear();
        }

        internal static void Compact()
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        // One fixed step: move the bodies, then report the trigger overlaps that began
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy)
                {
                    Transform t = body.transform;
                    Vector3 p = t.position;
                    t.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt, p.z);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                if (body.destroyed || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in body.gameObject.components)
                {
                    Collider2D own = c as Collider2D;
                    if (own == null || !own.IsLive())
                    {
                        continue;
                    }
                    foreach (Collider2D trigger in colliders)
                    {
                        // Only trigger colliders are tested against a body's own colliders, so a
                        // trigger that moves with a body and meets a collider that has no body
                        // raises nothing here, whereas Unity reports that pair for a dynamic body.
                        if (!trigger.isTrigger || trigger.gameObject == body.gameObject || !trigger.IsLive() || !Overlap(own, trigger))
                        {
                            continue;
                        }
                        now.Add((own, trigger));
                        if (!touching.Contains((own, trigger)))
                        {
                            entered.Add((own, trigger));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider2D own, Collider2D trigger) in entered)
            {
                // Only OnTriggerEnter2D is sent here, while Unity also sends OnTriggerStay2D while
                // a pair stays overlapped and OnTriggerExit2D when it separates.
                SendTrigger(own.gameObject, trigger);
                SendTrigger(trigger.gameObject, own);
            }
        }

        // Sent also to disabled MonoBehaviours, as Unity does
        static void SendTrigger(GameObject go, Collider2D other)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    mb.Send(mb.messages.OnTriggerEnter2D, new object[] { other });
                }
            }
        }

        static bool CircleHits(Vector2 center, float radius, Collider2D c)
        {
            Vector2 cc = c.Center();
            if (c is CircleCollider2D circle)
            {
                float r = radius + circle.WorldRadius();
                float dx = center.x - cc.x;
                float dy = center.y - cc.y;
                return dx * dx + dy * dy <= r * r;
            }
            Vector2 h = c.HalfSize();
            float nx = Math.Max(cc.x - h.x, Math.Min(center.x, cc.x + h.x));
            float ny = Math.Max(cc.y - h.y, Math.Min(center.y, cc.y + h.y));
            float ex = center.x - nx;
            float ey = center.y - ny;
            return ex * ex + ey * ey <= radius * radius;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle)
            {
                return CircleHits(a.Center(), circle.WorldRadius(), b);
            }
            if (b is CircleCollider2D)
            {
                return Overlap(b, a);
            }
            Vector2 ca = a.Center();
            Vector2 ha = a.HalfSize();
            Vector2 cb = b.Center();
            Vector2 hb = b.HalfSize();
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }
    }
}
