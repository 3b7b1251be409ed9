/*
 * Runs one airdrop crate. ResetAirDrop either arms the crate at a position taken from MapManager
 * and stores that spot in LootManager, or hides it. While the crate is armed, the first trigger
 * contact from an object tagged Player spawns loot at the crate, plays a pickup sound and hides
 * the parent object.
 */
using UnityEngine;

public class AirDropScript : MonoBehaviour {

    public GameObject range;
    bool entered;
    bool active;
    public int rarity;
    public int area;
    public string areaString;

    public void ResetAirDrop(bool hasChest)
    {
        if (hasChest)
        {
            active = true;
            range.SetActive(true);
            AudioManager.instance.AirdropSpawnSound();
            transform.parent.position = MapManager.instance.RequestCrateSpawnPosition();
            LootManager.currentAirDropLocation = transform.parent.position;
        }
        else
        {
            active = false;
            range.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
        entered = false;
    }

    public void EnterStation()
    {
        // Clearing active first stops a second Player contact from spawning loot again before the
        // parent is deactivated.
        active = false;
        LootManager.instance.SpawnLootForEnemy(transform.position, "AirDrop", "AirDrop", rarity);
        range.SetActive(false);
        AudioManager.instance.AirdropPickSound();
        transform.parent.gameObject.SetActive(false);

        GameManager.instance.HandleSpecificBoostIcon("Crate1despawn");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (active)
        {
            if (col.gameObject.tag == "Player")
            {
                EnterStation();
            }
        }
    }
}
