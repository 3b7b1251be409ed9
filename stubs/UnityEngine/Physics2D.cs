// Stand-in for Unity's 2D trigger colliders: circles and axis-aligned boxes, world-scaled; the Engine sends the messages.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [NonSerialized] internal Vector2 centre;
        [NonSerialized] internal Vector2 half;
        [NonSerialized] internal float worldRadius = -1;

        // Refreshes the world shape for this frame's overlap tests.
        internal virtual void UpdateShape()
        {
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.worldRadius >= 0 && b.worldRadius >= 0)
            {
                float r = a.worldRadius + b.worldRadius;
                float dx = a.centre.x - b.centre.x, dy = a.centre.y - b.centre.y;
                return dx * dx + dy * dy < r * r;
            }
            if (a.worldRadius < 0 && b.worldRadius < 0)
            {
                return Math.Abs(a.centre.x - b.centre.x) < a.half.x + b.half.x && Math.Abs(a.centre.y - b.centre.y) < a.half.y + b.half.y;
            }
            Collider2D circle = a.worldRadius >= 0 ? a : b, box = a.worldRadius >= 0 ? b : a;
            float nx = Mathf.Clamp(circle.centre.x, box.centre.x - box.half.x, box.centre.x + box.half.x);
            float ny = Mathf.Clamp(circle.centre.y, box.centre.y - box.half.y, box.centre.y + box.half.y);
            float ex = circle.centre.x - nx, ey = circle.centre.y - ny;
            return ex * ex + ey * ey < circle.worldRadius * circle.worldRadius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void UpdateShape()
        {
            Vector3 s = transform.LossyScale;
            // The shape is centred on the transform's position, with no offset. Unity's Collider2D
            // has an offset property that moves the shape.
            centre = transform.position;
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    // Axis-aligned in world space (the object's rotation is not applied to the box).
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override void UpdateShape()
        {
            Vector3 s = transform.LossyScale;
            centre = transform.position;
            half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
        }
    }
}
