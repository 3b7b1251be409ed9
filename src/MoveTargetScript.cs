/*
 * Tutorial trigger that reports its moveTargetNumber to TutorialManager when an object tagged
 * Player enters it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveTargetScript : MonoBehaviour
{
    public int moveTargetNumber;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            TutorialManager.instance.SteppedOnMoveTarget(moveTargetNumber);
        }
    }
}
