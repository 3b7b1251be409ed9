/*
 * Applies damage to the player through a DamagePlayer call or an EnemyAmmo trigger; both play a
 * hit sound and skip the damage while GameManager.invincibilityDuration is above zero. Damage
 * lowers the static health and shows a damage text and direction. Health then either clamps to 0
 * and ends the game or restarts invincibility, and the health text and bar refresh last. Building
 * entry and exit triggers hide and show a roof, and ChangePlayerLayer moves every listed sprite to
 * one sorting layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
	public static PlayerScript instance;

    public List<SpriteRenderer> playerSrs;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// sourceObject must be non-null because its position feeds the damage direction; for example,
	/// health 5 and damage 8 give -3, which clamps to 0 and ends the game.
	/// </summary>
	public void DamagePlayer(int damage, GameObject sourceObject)
	{
		if (GameManager.invincibilityDuration > 0)
		{
			AudioManager.instance.InvincibilityHitSound();
		}
		else
		{
			GameManager.currentPlayerHealth -= damage;
			AudioManager.instance.LoseHealthSound();
            DamageTexts.instance.InsertDamageTextToHitLocation(this.gameObject.transform.position, damage, false, true);
			GameManager.instance.InsertDamageDirection(sourceObject.transform.position);
			if (GameManager.currentPlayerHealth <= 0)
			{
				GameManager.currentPlayerHealth = 0;
				GameManager.instance.EndGameForNow();
			}
			else
			{
				GameManager.instance.ResetInvincibilityTimeAfterHit();
			}

			GameManager.instance.UpdatePlayerHealthText();
			GameManager.instance.UpdatePlayerHealthBar();
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "EnemyAmmo")
		{
			if (GameManager.invincibilityDuration > 0)
			{
				AudioManager.instance.InvincibilityHitSound();
			}
			else
			{
				// Damage and direction come from the ammo's AmmoScript, whose ammoSenderObject
				// must be set.
				int dmg = col.gameObject.GetComponent<AmmoScript>().damage;
				GameManager.currentPlayerHealth -= dmg;
                DamageTexts.instance.InsertDamageTextToHitLocation(col.transform.position, dmg, false, true);
                GameManager.instance.InsertDamageDirection(col.gameObject.GetComponent<AmmoScript>().ammoSenderObject.transform.position);
				AudioManager.instance.LoseHealthSound();
				if (GameManager.currentPlayerHealth <= 0)
				{
					GameManager.currentPlayerHealth = 0;
					GameManager.instance.EndGameForNow();
				}
				else
				{
					GameManager.instance.ResetInvincibilityTimeAfterHit();
				}

				GameManager.instance.UpdatePlayerHealthText();
				GameManager.instance.UpdatePlayerHealthBar();
			}
		}

        // Both building tags reach the building through a BuildingEntryPoint component on the
        // trigger object.
        if(col.gameObject.tag == "BuildingEntry")
        {
            col.gameObject.GetComponent<BuildingEntryPoint>().buildingOfThisPoint.GetComponent<BuildingScript>().DisableRoof();
        }

        if (col.gameObject.tag == "BuildingExit")
        {
            col.gameObject.GetComponent<BuildingEntryPoint>().buildingOfThisPoint.GetComponent<BuildingScript>().EnableRoof();
        }
	}

    public void ChangePlayerLayer(string identifier)
    {
        foreach (SpriteRenderer entry in playerSrs)
        {
            entry.sortingLayerName = identifier;
        }
    }

}
