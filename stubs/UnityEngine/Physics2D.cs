// Stand-in for Unity's 2D physics, reduced to what the game uses: a Rigidbody2D's velocity moves its body, and
// each step the overlaps of box colliders (axis-aligned) send OnTriggerEnter2D/Stay2D/Exit2D, or
// OnCollisionEnter2D/Stay2D/Exit2D when neither is a trigger; colliders attached to one body do not meet, nor
// colliders on two layers the project's collision matrix (IgnoreLayerCollision) keeps apart.
// Bodies are not pushed apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Collider2D() { Physics2D.Track(this); }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual Rect WorldRect()
        {
            Vector3 c = transform.TransformPoint(offset);
            return new Rect(c.x, c.y, 0f, 0f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Rect WorldRect()
        {
            Vector3 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(c.x - w / 2f, c.y - h / 2f, w, h);
        }
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other collider is recorded here; Unity's Collision2D also carries contact
        /// points and the relative velocity.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        private static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        private static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        internal static void Track(Collider2D c) { s_Colliders.Add(c); }

        private static int LayerPair(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) s_IgnoredLayers.Add(LayerPair(layer1, layer2));
            else s_IgnoredLayers.Remove(LayerPair(layer1, layer2));
        }

        internal static void Forget(Collider2D c) { s_Colliders.Remove(c); }

        internal static void Clear()
        {
            s_Colliders.Clear();
            s_Contacts.Clear();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Only velocity moves a body here: gravityScale, drag and mass are never read, so
                // nothing falls or slows down, unlike Unity, where gravity and drag change the
                // velocity each step; a kinematic body is also left still here, while Unity still
                // moves a kinematic body by its velocity.
                if (rb.isKinematic || rb.velocity == Vector2.zero) continue;
                Vector2 v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                rb.transform.position += (Vector3)(v * dt);
            }

            List<Collider2D> live = s_Colliders.FindAll(c => !c.m_Destroyed && c.m_GameObject != null && c.isActiveAndEnabled);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Rect[] rects = new Rect[live.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[live.Count];
            for (int i = 0; i < live.Count; i++) { rects[i] = live[i].WorldRect(); bodies[i] = live[i].attachedRigidbody; }
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Colliders of one object, or of one body, never meet.
                    if (live[i].m_GameObject == live[j].m_GameObject || (bodies[i] != null && bodies[i] == bodies[j]) || !Overlaps(rects[i], rects[j])) continue;
                    if (s_IgnoredLayers.Contains(LayerPair(live[i].m_GameObject.layer, live[j].m_GameObject.layer))) continue;
                    now.Add((live[i], live[j]));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
                Send(a, b, s_Contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
            foreach ((Collider2D a, Collider2D b) in s_Contacts)
                if (!now.Contains((a, b)) && !a.m_Destroyed && !b.m_Destroyed) Send(a, b, "Exit2D");
            s_Contacts = now;
        }

        private static bool Overlaps(Rect a, Rect b) => a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;

        private static void Send(Collider2D a, Collider2D b, string suffix)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Deliver(a, "OnTrigger" + suffix, b);
                Deliver(b, "OnTrigger" + suffix, a);
            }
            else
            {
                Deliver(a, "OnCollision" + suffix, new Collision2D { collider = b });
                Deliver(b, "OnCollision" + suffix, new Collision2D { collider = a });
            }
        }

        private static void Deliver(Collider2D self, string message, object arg)
        {
            if (self.m_Destroyed || !self.m_GameObject.m_ActiveInHierarchy) return;
            Lifecycle.SendMessage(self.m_GameObject, message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.m_GameObject != self.m_GameObject) Lifecycle.SendMessage(rb.m_GameObject, message, arg);
        }
    }
}
