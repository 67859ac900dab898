// Stand-in for Unity's 2D physics: circle and polygon colliders in world space (the object's
// position, rotation and scale), point queries and the overlap test used by the trigger pass.
// Every collider acts as a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract bool Contains(Vector2 p);
        internal abstract bool Overlaps(Collider2D other);

        internal static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a, ap = p - a;
            float len = ab.x * ab.x + ab.y * ab.y;
            float t = len == 0 ? 0 : Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y) / len);
            float dx = a.x + ab.x * t - p.x, dy = a.y + ab.y * t - p.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 Center => transform.TransformPoint(offset);

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override bool Contains(Vector2 p) => SegmentDistance(p, Center, Center) <= WorldRadius;

        internal override bool Overlaps(Collider2D other) => other switch
        {
            CircleCollider2D c => SegmentDistance(Center, c.Center, c.Center) <= WorldRadius + c.WorldRadius,
            _ => other.Overlaps(this),
        };
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal Vector2[] WorldPoints => points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();

        static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static IEnumerable<(Vector2, Vector2)> Edges(Vector2[] poly) =>
            poly.Select((p, i) => (p, poly[(i + 1) % poly.Length]));

        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float Side(Vector2 p, Vector2 q, Vector2 r) => (q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x);
            return Side(a, b, c) * Side(a, b, d) <= 0 && Side(c, d, a) * Side(c, d, b) <= 0;
        }

        internal override bool Contains(Vector2 p) => Inside(WorldPoints, p);

        internal override bool Overlaps(Collider2D other)
        {
            var mine = WorldPoints;
            if (mine.Length == 0)
                return false;
            if (other is CircleCollider2D c)
                return Inside(mine, c.Center) || Edges(mine).Any(e => SegmentDistance(c.Center, e.Item1, e.Item2) <= c.WorldRadius);
            var theirs = ((PolygonCollider2D)other).WorldPoints;
            if (theirs.Length == 0)
                return false;
            return Inside(mine, theirs[0]) || Inside(theirs, mine[0]) ||
                Edges(mine).Any(e => Edges(theirs).Any(f => Cross(e.Item1, e.Item2, f.Item1, f.Item2)));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    /// <summary>
    /// RaycastAll ignores a non-zero direction and tests only the origin, unlike Unity, which casts
    /// along the direction.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>With a zero direction: every enabled collider that holds the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Engine.Colliders().Where(c => c.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();

        /// <summary>The collider that holds the ray's (x, y), nearest the camera (lowest z).</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            Collider2D best = null;
            foreach (var c in Engine.Colliders())
                if (c.Contains(ray.origin) && (best == null || c.transform.position.z < best.transform.position.z))
                    best = c;
            return new RaycastHit2D { collider = best };
        }
    }
}
