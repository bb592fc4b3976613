// Stand-in for the Unity engine, not the engine: 2D trigger overlaps computed from positions and
// sizes, Rigidbody2D, 2D ray casts, and mouse clicks through the camera onto 3D box colliders.
// There is no real physics (no gravity, no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 center { get { return transform.TransformPoint(offset); } }
        internal Vector2 scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal virtual Vector2 halfSize { get { return Vector2.zero; } }
        internal virtual float circleRadius { get { return -1f; } }
        internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        public bool IsTouching(Collider2D other) { return live && other.live && Physics2D.Overlap(this, other); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float circleRadius { get { return radius * Math.Max(scale.x, scale.y); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 halfSize { get { return new Vector2(size.x * scale.x / 2, size.y * scale.y / 2); } }
    }

    // Taken as its bounding box.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 halfSize { get { return new Vector2(size.x * scale.x / 2, size.y * scale.y / 2); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        [NonSerialized] Vector2? moveTo;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        // Takes effect at the next physics step, as in Unity.
        public void MovePosition(Vector2 p) { moveTo = p; }

        internal void Simulate()
        {
            if (moveTo.HasValue) { position = moveTo.Value; moveTo = null; }
            if (velocity.x != 0 || velocity.y != 0) position = position + velocity * Time.fixedDeltaTime;
        }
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
        static List<Collider2D> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.live).ToList();
        }

        // Moves the bodies, then sends OnTriggerEnter2D/Exit2D to the behaviours of both colliders'
        // objects for each pair that starts or stops overlapping. A pair counts when one of the two is a
        // trigger and at least one has a Rigidbody2D; colliders of the same body never meet.
        internal static void Simulate(HashSet<(Collider2D, Collider2D)> touching)
        {
            // OnTriggerStay2D is never sent here, while Unity sends it every physics step for each
            // pair that stays overlapping.
            foreach (Rigidbody2D rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
                rb.Simulate();
            List<Collider2D> all = Colliders();
            Dictionary<Collider2D, Rigidbody2D> bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if ((!a.isTrigger && !b.isTrigger) || (ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // Trigger messages reach disabled behaviours too, as in Unity.
        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, other);
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            float ra = a.circleRadius, rb = b.circleRadius;
            Vector2 ca = a.center, cb = b.center;
            if (ra >= 0 && rb >= 0) return Vector2.Distance(ca, cb) < ra + rb;
            if (ra < 0 && rb < 0)
                return Math.Abs(ca.x - cb.x) < a.halfSize.x + b.halfSize.x && Math.Abs(ca.y - cb.y) < a.halfSize.y + b.halfSize.y;
            Collider2D circle = ra >= 0 ? a : b, box = ra >= 0 ? b : a;
            Vector2 c = circle.center, bc = box.center, h = box.halfSize;
            Vector2 nearest = new Vector2(Math.Clamp(c.x, bc.x - h.x, bc.x + h.x), Math.Clamp(c.y, bc.y - h.y, bc.y + h.y));
            return Vector2.Distance(c, nearest) < circle.circleRadius;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = Enter(c, origin, d);
                if (t >= 0 && t <= distance && t < best.distance)
                    best = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        // Distance along the ray to where it enters the shape (0 when it starts inside), or -1.
        static float Enter(Collider2D c, Vector2 o, Vector2 d)
        {
            Vector2 center = c.center;
            float r = c.circleRadius;
            if (r >= 0)
            {
                Vector2 m = o - center;
                float b = m.x * d.x + m.y * d.y, q = m.x * m.x + m.y * m.y - r * r;
                if (q <= 0) return 0;
                float disc = b * b - q;
                return b > 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            Vector2 h = c.halfSize;
            float tMin = 0, tMax = float.MaxValue;
            float[] oa = { o.x, o.y }, da = { d.x, d.y }, lo = { center.x - h.x, center.y - h.y }, hi = { center.x + h.x, center.y + h.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(da[i]) < 1e-6f) { if (oa[i] < lo[i] || oa[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi[i] - oa[i]) / da[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1;
        }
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

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // The nearest enabled box on an active object that the ray passes through.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()))
            {
                if (!box.enabled || box.destroyed) continue;
                Vector3 c = box.transform.TransformPoint(box.center), s = box.transform.lossyScale;
                Vector3 h = new Vector3(Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2, Math.Abs(box.size.z * s.z) / 2);
                // Only rays with a positive z direction can hit here, and boxes are tested
                // axis-aligned with their rotation ignored, whereas Unity casts in any direction
                // and honours the box's rotation; no layer mask applies either, while Unity's
                // default skips the Ignore Raycast layer.
                if (ray.direction.z <= 0) continue;
                float t = (c.z - h.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.origin + ray.direction * Math.Max(t, 0);
                if (t + 2 * h.z / ray.direction.z < 0 || Math.Abs(p.x - c.x) > h.x || Math.Abs(p.y - c.y) > h.y) continue;
                if (t < hit.distance) hit = new RaycastHit { collider = box, point = p, distance = t };
            }
            return hit.collider != null;
        }

        internal static void SendMouseDown()
        {
            Camera cam = Camera.main;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                foreach (MonoBehaviour b in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (b.enabled) Engine.Call(b, "OnMouseDown");
        }
    }

    // Orthographic: orthographicSize is half the viewport's height in world units.
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && !o.pendingDestroy && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float unitsPerPixel { get { return 2 * orthographicSize / (Screen.height * rect.height); } }
        Vector2 viewportCenter { get { return new Vector2(Screen.width * (rect.x + rect.width / 2), Screen.height * (rect.y + rect.height / 2)); } }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            // Camera rotation is ignored, so the ray always points along world +z, whereas Unity
            // aims it by the camera's orientation.
            Vector3 p = transform.position;
            Vector2 offset = ((Vector2)screen - viewportCenter) * unitsPerPixel;
            return new Ray(new Vector3(p.x + offset.x, p.y + offset.y, p.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            // The result's z is always 0 here, while Unity returns the point's depth from the
            // camera in world units as z.
            Vector2 offset = ((Vector2)world - (Vector2)transform.position) * (1 / unitsPerPixel);
            return viewportCenter + offset;
        }
    }
}
