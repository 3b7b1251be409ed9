namespace Pathfinding {
	using UnityEngine;
	using Pathfinding;

	/// <summary>Sets the destination of an AI to the position of a specified object.</summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_a_i_destination_setter.php")]
	public class AIDestinationSetter : VersionedMonoBehaviour {
		/// <summary>The object that the AI should move to</summary>
		public Transform target;
		IAstarAI ai;

		void OnEnable () {
			// If no IAstarAI component is found, this component never sets a destination.
			ai = GetComponent<IAstarAI>();
			// Update the destination right before searching for a path as well.
			// This is enough in theory, but this script will also update the destination every
			// frame as the destination is used for debugging and may be used for other things by other
			// scripts as well. So it makes sense that it is up to date every frame.
			if (ai != null) ai.onSearchPath += Update;
		}

		void OnDisable () {
			// Unsubscribing mirrors OnEnable, so a disabled setter stops steering the agent.
			if (ai != null) ai.onSearchPath -= Update;
		}

		/// <summary>Updates the AI's destination every frame</summary>
		void Update () {
			// If the target is null, the last destination stays in place.
			if (target != null && ai != null) ai.destination = target.position;
		}
	}
}
