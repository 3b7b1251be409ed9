/*
 * Relays the start and end of a drag on a scroll view to CharacterManager. scrollRectId picks the
 * Head, Body or Leg flags, by exact, case-sensitive match; any other id changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollScript : MonoBehaviour,IBeginDragHandler,IEndDragHandler {


	public string scrollRectId;



	#region IBeginDragHandler implementation

	/// <summary>
	/// Turns off move and adjust for the matching scroll and marks it as being dragged.
	/// </summary>
	public void OnBeginDrag (PointerEventData data)
	{
		if (scrollRectId == "Head") {
			
			CharacterManager.instance.moveHeadScroll = false;
			CharacterManager.instance.adjustHeadScroll = false;
			CharacterManager.instance.draggingHeadScroll = true;
		}
		if (scrollRectId == "Body") {
			
			CharacterManager.instance.moveBodyScroll = false;
			CharacterManager.instance.adjustBodyScroll = false;
			CharacterManager.instance.draggingBodyScroll = true;
		}

		if (scrollRectId == "Leg") {
			
			CharacterManager.instance.moveLegScroll = false;
			CharacterManager.instance.adjustLegScroll = false;
			CharacterManager.instance.draggingLegScroll = true;
		}
	}

	#endregion
	#region IEndDragHandler implementation

	/// <summary>
	/// Clears the dragging flag and turns adjust back on, but leaves move off.
	/// </summary>
	public void OnEndDrag (PointerEventData data)
	{
		if (scrollRectId == "Head") {
			
			CharacterManager.instance.adjustHeadScroll = true;
			CharacterManager.instance.draggingHeadScroll = false;
		}
		if (scrollRectId == "Body") {
			
			CharacterManager.instance.adjustBodyScroll = true;
			CharacterManager.instance.draggingBodyScroll = false;
		}
		if (scrollRectId == "Leg") {
			
			CharacterManager.instance.adjustLegScroll = true;
			CharacterManager.instance.draggingLegScroll = false;
		}
	}

	#endregion
}
