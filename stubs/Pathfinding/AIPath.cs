// Stands in for the A* Pathfinding Project's AIPath and IAstarAI: a straight-line mover, no graph and no obstacles.
using System;
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        Vector3 destination { get; set; }
        Action onSearchPath { get; set; }
        bool pathPending { get; }
        bool reachedEndOfPath { get; }
        void SearchPath();
    }

    // Moves its own transform toward destination at maxSpeed units per second in the XY plane, stopping
    // endReachedDistance short of it, and turns its local up toward the way it moves at rotationSpeed
    // degrees per second.
    public class AIPath : VersionedMonoBehaviour, IAstarAI
    {
        public float maxSpeed = 1;
        public float rotationSpeed = 360;
        public float repathRate = 0.5f;
        public float endReachedDistance = 0.2f;

        float lastRepath = float.NegativeInfinity;
        bool reached;

        public Vector3 destination { get; set; } = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        public Action onSearchPath { get; set; }

        // Paths are "computed" at once.
        public bool pathPending
        {
            get { return false; }
        }

        public bool reachedEndOfPath
        {
            get { return reached; }
        }

        void OnEnable()
        {
            lastRepath = float.NegativeInfinity;
        }

        // onSearchPath runs first, so its subscribers can set the destination the search uses.
        public void SearchPath()
        {
            if (onSearchPath != null)
            {
                onSearchPath();
            }
            lastRepath = Time.time;
        }

        void Update()
        {
            if (Time.time - lastRepath >= repathRate)
            {
                SearchPath();
            }

            Vector3 target = destination;
            if (float.IsInfinity(target.x) || float.IsInfinity(target.y))
            {
                return;
            }

            Vector3 position = transform.position;
            float dx = target.x - position.x;
            float dy = target.y - position.y;
            float distance = MathF.Sqrt(dx * dx + dy * dy);
            if (distance <= endReachedDistance)
            {
                reached = true;
                return;
            }
            reached = false;

            float step = Math.Max(0f, maxSpeed) * Time.deltaTime;
            if (step <= 0f)
            {
                return;
            }
            float move = Math.Min(step, distance - endReachedDistance);
            transform.position = new Vector3(position.x + dx / distance * move, position.y + dy / distance * move, position.z);
            if (distance - move <= endReachedDistance)
            {
                reached = true;
            }

            // Local up toward the motion: z angle 0 faces +y.
            float wanted = MathF.Atan2(dy, dx) * 180f / MathF.PI - 90f;
            float current = transform.eulerAngles.z;
            float delta = ((wanted - current) % 360f + 540f) % 360f - 180f;
            float turn = rotationSpeed * Time.deltaTime;
            float z = Math.Abs(delta) <= turn ? wanted : current + Math.Sign(delta) * turn;
            transform.rotation = Quaternion.Euler(0f, 0f, z);
        }
    }
}
