/*
 * When player ammo enters this trigger, reports this dummy's number to the tutorial manager and
 * shows a fixed, non-critical damage text of 3 at the ammo.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour
{

    public int targetDummyNumber = 0;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "PlayerAmmo")
        {
            TutorialManager.instance.HandleTargetDummyHit(targetDummyNumber);
            DamageTexts.instance.InsertDamageTextToHitLocation(col.transform.position, 3, false , false, false);
        }


    }
}
