// Stand-in for Unity's input, camera and physics (Unity is not rebuilt here): colliders are boxes
// and circles of a size set by the scene, centred on their transform; the camera's screen and
// world points are the same.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.Pointer;
        public static int touchCount => Host.Touches.Count;
        public static Touch GetTouch(int index) => Host.Touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1920 by 1080 here, while Unity reports the real size of the game
        /// view.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Any enabled camera qualifies here, while Unity's Camera.main also requires the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        internal virtual Vector2 half => Vector2.zero;
        internal virtual float radius2D => -1;

        internal bool Contains(Vector2 p)
        {
            Vector2 c = transform.position;
            if (radius2D >= 0) return Vector2.Distance(p, c) <= radius2D;
            return Math.Abs(p.x - c.x) <= half.x && Math.Abs(p.y - c.y) <= half.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            if (radius2D >= 0 && other.radius2D >= 0) return Vector2.Distance(a, b) < radius2D + other.radius2D;
            if (radius2D >= 0) return other.Overlaps(this);
            if (other.radius2D < 0) return Math.Abs(a.x - b.x) < half.x + other.half.x && Math.Abs(a.y - b.y) < half.y + other.half.y;
            // A box against a circle: the box's nearest point to the circle's centre.
            var nearest = new Vector2(Math.Clamp(b.x, a.x - half.x, a.x + half.x), Math.Clamp(b.y, a.y - half.y, a.y + half.y));
            return Vector2.Distance(nearest, b) < other.radius2D;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 half => new Vector2(size.x / 2, size.y / 2);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        /// <summary>
        /// Sized and tested as a plain box here, without the rounded ends of Unity's capsule.
        /// </summary>
        internal override Vector2 half => new Vector2(size.x / 2, size.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float radius2D => radius;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal bool ContainsXY(Vector3 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }

        // Distance along the ray to the box (slab method); a ray that starts inside misses, as in Unity.
        internal float Hit(Vector3 origin, Vector3 direction)
        {
            var c = transform.position;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { c.x - size.x / 2, c.y - size.y / 2, c.z - size.z / 2 }, hi = { c.x + size.x / 2, c.y + size.y / 2, c.z + size.z / 2 };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit ? enter : -1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The direction is ignored: this gives the first enabled collider containing the origin,
        /// instead of casting along the direction as Unity does.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.Contains(origin))
        };
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            var hit = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled && c.Hit(origin, direction) >= 0)
                .OrderBy(c => c.Hit(origin, direction)).FirstOrDefault();
            hitInfo = new RaycastHit { collider = hit };
            return hit != null;
        }
    }
}
