/*
 * A pooled mine that fires when a living enemy enters its trigger, spending one charge each time.
 * Each firing plays a sound given the mine's distance to the player and calls GameManager.MineFire
 * with 10 and this mine. At zero charges, the mine deactivates until MineManager resets it.
 */
using UnityEngine;

public class MineScript : MonoBehaviour
{
    int charges;
    bool usable;
    public SpriteRenderer charge1sr;
    public SpriteRenderer charge2sr;
    public SpriteRenderer charge3sr;
    public SpriteRenderer charge4sr;

    public Sprite chargeFull;
    public Sprite chargeEmpty;

    public void ResetMine()
    {
        // Four charges normally, eight when the mine buff is on; the four charge sprites start
        // full either way, and the mine moves to the player.
        charges = 4;
        if (WeaponManager.mineBuffActivated)
        {
            charges = 8;
        }
        usable = true;

        transform.position = GameManager.instance.playerHolder.transform.position;

        charge1sr.sprite = chargeFull;
        charge2sr.sprite = chargeFull;
        charge3sr.sprite = chargeFull;
        charge4sr.sprite = chargeFull;
    }

    public void ActivateMine()
    {
        charges--;
        // Sprites change only at 3, 2 and 1 charges left, so with eight charges they stay full for
        // the first four firings.
        if (charges == 3)
        {
            charge1sr.sprite = chargeEmpty;
            charge2sr.sprite = chargeFull;
            charge3sr.sprite = chargeFull;
            charge4sr.sprite = chargeFull;
        }
        if (charges == 2)
        {
            charge1sr.sprite = chargeEmpty;
            charge2sr.sprite = chargeEmpty;
            charge3sr.sprite = chargeFull;
            charge4sr.sprite = chargeFull;
        }
        if (charges == 1)
        {
            charge1sr.sprite = chargeEmpty;
            charge2sr.sprite = chargeEmpty;
            charge3sr.sprite = chargeEmpty;
            charge4sr.sprite = chargeFull;
        }

        float dist = Vector2.Distance(this.gameObject.transform.position,GameManager.instance.playerHolder.transform.position);
        AudioManager.instance.MineSound(dist);
        GameManager.instance.MineFire(10, this.gameObject);
        if (charges <= 0)
        {
            usable = false;
            this.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Requires the Enemy tag, a living EnemyScript and charges left; usable turns false
        // together with deactivation.
        if (col.gameObject.tag == "Enemy" && col.gameObject.GetComponent<EnemyScript>().thisEnemyIsAlive && charges > 0 && usable)
        {
            ActivateMine();
        }
    }


}
