/*
 * Reacts to 2D triggers on a bush. A collider whose tag contains "Ammo" plays a hit sound. The
 * player switches the bush animator to State 1 with an enter sound on arrival, and back to State 0
 * on leaving. The Ammo test runs first, so the player branch only sees other tags.
 */
using UnityEngine;

public class BushScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("Ammo"))
        {
            AudioManager.instance.BbBushHit();
        }
        else if (col.gameObject.tag == "Player")
        {
            gameObject.GetComponent<Animator>().SetInteger("State", 1);
            AudioManager.instance.PlayerBushEnter();
        }  
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            gameObject.GetComponent<Animator>().SetInteger("State", 0);
        }
    }
}
