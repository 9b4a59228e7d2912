/*
 * Stands in for Unity's screen, orthographic camera and 2D physics: circle and capsule colliders,
 * point queries and trigger-enter messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, where Unity's give the size of the actual game window; Camera's
        /// point conversions rest on them.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity's Camera.main returns only an enabled camera; here a disabled camera on the tagged
        /// object is still returned.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public int pixelWidth => Screen.width;

        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(
            transform.position.x + (position.x - Screen.width / 2f) * unit,
            transform.position.y + (position.y - Screen.height / 2f) * unit,
            transform.position.z + position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(
            (position.x - transform.position.x) / unit + Screen.width / 2f,
            (position.y - transform.position.y) / unit + Screen.height / 2f,
            position.z - transform.position.z);
    }

    /// <summary>A collider is a segment from a to b, widened by radius r; a circle's segment is a point.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract void Shape(out Vector2 a, out Vector2 b, out float r);

        internal Vector2 center => new Vector2(transform.position.x + offset.x * transform.localScale.x, transform.position.y + offset.y * transform.localScale.y);

        internal bool live => enabled && gameObject.activeInHierarchy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Shape(out Vector2 a, out Vector2 b, out float r)
        {
            a = b = center;
            r = radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);

        internal override void Shape(out Vector2 a, out Vector2 b, out float r)
        {
            float w = Math.Abs(size.x * transform.localScale.x), h = Math.Abs(size.y * transform.localScale.y);
            r = Math.Min(w, h) / 2;
            Vector2 half = w > h ? new Vector2(w / 2 - r, 0) : new Vector2(0, h / 2 - r);
            a = new Vector2(center.x - half.x, center.y - half.y);
            b = new Vector2(center.x + half.x, center.y + half.y);
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The live collider under the point; where several are, the one nearest the camera (lowest z).</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            Live().Where(c => Distance(c, point, point) <= 0).OrderBy(c => c.transform.position.z).FirstOrDefault();

        static IEnumerable<Collider2D> Live() => Engine.objects.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.live);

        // How far a segment p-q lies outside the collider.
        static float Distance(Collider2D c, Vector2 p, Vector2 q)
        {
            c.Shape(out Vector2 a, out Vector2 b, out float r);
            return Math.Min(Math.Min(ToSegment(p, a, b), ToSegment(q, a, b)), Math.Min(ToSegment(a, p, q), ToSegment(b, p, q))) - r;
        }

        static float ToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x, dy = b.y - a.y, length = dx * dx + dy * dy;
            float t = length == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * dx + (p.y - a.y) * dy) / length);
            return MathF.Sqrt(MathF.Pow(a.x + t * dx - p.x, 2) + MathF.Pow(a.y + t * dy - p.y, 2));
        }

        /// <summary>Sends OnTriggerEnter2D to both objects of each pair of colliders that began to overlap since the last frame.</summary>
        internal static void Step()
        {
            Collider2D[] live = Live().ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
            {
                live[i].Shape(out Vector2 a, out Vector2 b, out float r);
                for (int j = i + 1; j < live.Length; j++)
                {
                    // Unity sends trigger messages only where one collider is a trigger and a
                    // Rigidbody2D is involved; here any two overlapping live colliders on
                    // different objects count.
                    if (live[i].gameObject != live[j].gameObject && Distance(live[j], a, b) <= r && now.Add((live[i], live[j])) && !touching.Contains((live[i], live[j])))
                    {
                        Enter(live[i], live[j]);
                        Enter(live[j], live[i]);
                    }
                }
            }
            touching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, "OnTriggerEnter2D", other);
            }
        }
    }
}
