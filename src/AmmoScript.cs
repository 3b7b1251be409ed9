/*
 * Drives one reusable projectile. ResetAmmo configures it, Update moves it along its local up axis
 * each frame while shrinking its graphics, and Hit ends the flight once the range is used up or a
 * trigger touches the opposing side or an environment object. Hit starts DeactivateAmmo, which
 * deactivates the object so it can be reset again. Player ammo takes its stats from WeaponManager,
 * while enemy ammo keeps the values passed in.
 */
using System.Collections;
using UnityEngine;

public class AmmoScript : MonoBehaviour {

    public SpriteRenderer ammoSr;
    public TrailRenderer ammoTrail;
    public GameObject ammoGraphics;
    public ParticleSystem hitParticles;
    public ParticleSystem luckyParticles;
    public Animation disappearAnim;

    public float range = 5;
    public float speed = 8;
    float movedRange;
    float scale = 1.5f;
    public int damage = 2;
    public float critical = 0;
    public bool thisAmmoHasCriticalCapacity;

    public CircleCollider2D circleCol;
    
    public bool enemyAmmo;
    public bool hit;
    public bool dealtDamage;

    public int sourceWeaponIndex;

    public GameObject ammoSenderObject;

    public Color playerAmmoColor;
    public Color enemyAmmoColor;
    public Sprite yellowAmmoSprite;
    public Sprite redAmmoSprite;

    bool hasBeenActivated;
    bool lucky;

    void Start(){
        if (!hasBeenActivated) {
            hasBeenActivated = true;
            ammoTrail.sortingLayerName = "AmmoTrail";
        }
    }

    public void ResetAmmo(float entryRange, float entrySpeed, int entryDamage, bool entryEnemyAmmo, GameObject sender, bool mine, bool grenade, bool luckyAmmo, GameObject barrel)
    {
        ammoSenderObject = sender;
        ammoTrail.Clear();
        movedRange = 0;
        scale = 1f;
        hit = false;
        dealtDamage = false;
        luckyParticles.enableEmission = false;

        damage = entryDamage;
        range = entryRange;
        // The barrel's local y offset shortens the flight, so an entryRange of 5 with the barrel
        // at y 0.4 gives 4.6.
        range -= barrel.transform.localPosition.y;
        speed = entrySpeed;
        enemyAmmo = entryEnemyAmmo;

        critical = 0;
        thisAmmoHasCriticalCapacity = false;

        if (GameManager.inAtree) {
            ammoSr.sortingLayerName = "OnTopOfTree";
        }
        else
        {
            ammoSr.sortingLayerName = "Ammo";
        }

        ammoSr.color = Color.white;

        if (enemyAmmo)
        {
            gameObject.tag = "EnemyAmmo";
            ammoSr.sprite = redAmmoSprite;
        }
        else
        {
            gameObject.tag = "PlayerAmmo";
            ammoSr.sprite = yellowAmmoSprite;

            if (luckyAmmo)
            {
                lucky = true;
                luckyParticles.enableEmission = true;
            }

            // For player ammo, the weapon in hand overwrites the passed speed, damage and range.
            // The range is then cut by the barrel offset and scaled by the tree bonus, so a range
            // of 6, a barrel at 0.5 and a bonus of 1.2 give 6.6.
            speed = WeaponManager.currentWeaponBulletSpeed;
            damage = WeaponManager.currentWeaponDamage;
            range = WeaponManager.currentWeaponRange;
            range -= barrel.transform.localPosition.y;
            range *= GameManager.currentRangeBonusFromTree;
            sourceWeaponIndex = WeaponManager.currentWeaponInHand;

            critical = WeaponManager.currentWeaponCritical;

            // Mine and grenade values replace the weapon stats. If both flags are set, the grenade
            // block runs last and its values stand.
            if (mine)
            {
                speed = Random.Range(5f, 7f);
                damage = 3;
                range = 1.5f;
                sourceWeaponIndex = -11;
                critical = 5;
            }

            if (grenade)
            {
                speed = Random.Range(6f, 8f);
                damage = 5;
                range = 1.75f;
                sourceWeaponIndex = -10;
                critical = 5;
            }

            // r falls between 0 and 101, so a critical of 5 passes when r is at most 5, about 5
            // times in 101.
            float r = Random.Range(0f, 101f);
            if (r <= critical)
            {
                thisAmmoHasCriticalCapacity = true;
            }
        }

        // Hit disables the collider, so a reused projectile needs it turned back on.
        circleCol.enabled = true;
    }

    public void Hit()
    {
        // The hit flag makes repeated calls do nothing, which matters because Update keeps calling
        // Hit every frame after the range runs out.
        if (!hit) {
            hit = true;
            hitParticles.Play();
            AudioManager.instance.LandSound();
            circleCol.enabled = false;
            // A coroutine cannot start on an inactive object, so the deactivation is skipped in
            // that case.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DeactivateAmmo());
            }

            if (lucky)
            {
                luckyParticles.enableEmission = false;
            }
        }
    }

    IEnumerator DeactivateAmmo()
    {
        yield return new WaitForSeconds(0.2f);
        disappearAnim.Play();
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        string t = col.gameObject.tag;
        if (!enemyAmmo)
        {
            if (t == "Enemy")
            {
                Hit();
            }
        }
        else
        {
			if (t == "Player")
            {
                Hit();
            }
        }

        // Environment tags end the flight for both player and enemy ammo, regardless of the side
        // checks above.
        if (t.Contains("Envi"))
        {
            Hit();
        }

        // These tags only play a sound. The projectile stops only if the tag also contains Envi.
        if (t.Contains("Tire"))
        {
            AudioManager.instance.TireHit();
        }
        else if (t.Contains("Wood"))
        {
            AudioManager.instance.WoodHit();
        
        }
		else if (t == "Bird")
		{
			col.gameObject.GetComponent<BirdScript>().ResetBirdTarget();
			AudioManager.instance.BirdEscape();
		}
	}
	
    void Update()
    {
        if (movedRange < range)
        {
            if (!hit)
            {
                float step = speed * Time.deltaTime;
                movedRange += step;
                gameObject.transform.Translate(Vector2.up * step);
                // Graphics shrink linearly from 1.75 toward 0 over the range. Halfway gives 0.875,
                // and from about 4/7 of the range the clamp holds the scale at 0.75.
                scale = 1.75f - 1.75f * (movedRange / range);
                if (scale < .75f)
                {
                    scale = .75f;
                }
                ammoGraphics.transform.localScale = new Vector2(scale, scale);
            }
        }
        else
        {
            Hit();
        }
    }
  
}
