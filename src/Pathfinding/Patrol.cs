namespace Pathfinding {
	using UnityEngine;
	using Pathfinding;

	/// <summary>Moves the agent between a set of points</summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_patrol.php")]
	public class Patrol : VersionedMonoBehaviour {
		/// <summary>The first point to travel to</summary>
		public Transform[] targets;

		/// <summary>How long to wait at each point in seconds</summary>
		public float delay;

		int index;
		IAstarAI agent;

		/// <summary>
		/// Infinity means no wait is pending.
		/// </summary>
		float switchTime = float.PositiveInfinity;

		protected override void Awake () {
			base.Awake();
			agent = GetComponent<IAstarAI>();
		}

		void Update () {
			if (targets.Length == 0) return;

			bool search = false;

			// Note: using reachedEndOfPath and pathPending
			// instead of reachedDestination here because
			// if reachedDestination is true and pathPending is false
			// the path is guaranteed to be calculated and ready
			if (agent.reachedEndOfPath && !agent.pathPending && float.IsPositiveInfinity(switchTime)) {
				// The timer starts only once per arrival, so repeated frames at the end do not
				// push it back.
				switchTime = Time.time + delay;
			}

			if (Time.time >= switchTime) {
				index++;
				search = true;
				switchTime = float.PositiveInfinity;
			}

			// The index wraps around. For example, with 3 targets, index 3 becomes 0.
			index = index % targets.Length;
			agent.destination = targets[index].position;
			// The new path is requested right away instead of waiting for the next scheduled
			// search.
			if (search) agent.SearchPath();
		}
	}
}
