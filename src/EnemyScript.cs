/*
 * Runs one reusable enemy. ResetEnemy reloads stats, spawn point and boss state. Update steers its
 * AIPath toward the player, runs the boss special-attack cycle, counts down slow and stun, and
 * shoots or melees within range. OnTriggerEnter2D applies player-ammo damage and, on death, does
 * the kill bookkeeping and sends the body to a far exit, where the exit trigger hides the parent.
 * aipath.maxSpeed is written by reset, reposition and resume, boss ability, debuffs and buff
 * expiry, so the last writer in a frame wins. Round and boss state is shared through static
 * GameManager fields.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{

    public GameObject playerHolder;
    public GameObject pathfinderHolder;
    public GameObject exitPoint;
    public GameObject exitPoint2;
    public GameObject exitPoint3;
    public GameObject exitPoint4;
    public GameObject enemyGraphics;

    public Animator enemyRunAnimator;
    public Animator enemyFeetAnimator;

    public GameObject healthBarSecondHolder;
    public GameObject healthBarHolder;
    public GameObject healthBar;
    public SpriteRenderer healthBarSr;
    public Color healthGreen;
    public Color healthYellow;
    public Color healthOrange;
    public Color healthRed;
    public GameObject bossArrowHolder;

    public ParticleSystem footSteps1;
    public ParticleSystem footSteps2;

    public AIPath aipath;

    public int startingHealth;
    public int currentHealth;
    public float enemySpeed;
    public float enemyRange;
    public float enemyFireRate;
    public float enemyBulletSpeed;
    public int enemyDamage;
    public int enemyType;
    public int enemyTypeNumber;
    public float enemyRepathRate;
    private float debuffSlowDuration;
    private float debuffStunDuration;
    private bool debuffSlowIsActivated;
    private bool debuffStunIsActivated;

    public string enemyIdentifierString;

    private float firingCoolDown;
    private bool follow;
    private bool seesPlayer;
    public bool thisEnemyIsAlive;

    public GameObject enemyBarrel;
    public GameObject enemyShooter;
    public SpriteRenderer enemySr;
    public SpriteRenderer enemyHandSr;
    public Animator enemyHandAnimator;

    public GameObject inFrontOfEnemy;

    //boss shtuff
    private bool thisEnemyIsBoss;
    private float bossAbilityCoolDown;
    private float bossAbilityDuration;
    private bool bossSpecialIsActivated;
    private bool bossSpecialWarning;
    private string specialAttackIdentifier;

    void Awake()
    {
        // The AIPath is cached once here, and ResetEnemy, Update and the buffs all drive it.
        aipath = pathfinderHolder.GetComponent<AIPath>();
    }

    /// <summary>
    /// Call this before reusing a pooled enemy: it clears boss, debuff and rotation state left by
    /// the previous occupant. A boss is recognised by "Boss" appearing in the identifier.
    /// </summary>
    public void ResetEnemy(int entryEnemyHealth, float entryEnemySpeed, float entryEnemyRange, float entryEnemyFireRate, float entryEnemyBulletSpeed, int entryEnemyDamage, int entryEnemyShower, int entryEnemyType, Sprite enemySprite, Sprite enemyHandSprite, string enemyIdentifier)
    {

        enemyIdentifierString = enemyIdentifier;

        specialAttackIdentifier = "";
        thisEnemyIsBoss = false;
        bossSpecialIsActivated = false;
        bossAbilityCoolDown = 0;
        bossAbilityDuration = 0;
        bossSpecialWarning = false;
        enemyGraphics.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        if (enemyIdentifier.Contains("Boss"))
        {
            GameManager.bossHasSpawned = true;
            thisEnemyIsBoss = true;
            ResetBossAbilityCooldown();
        }

        // IndexOf returns -1 when the identifier is missing from the list. A boss's index is then
        // replaced with its place in the boss list.
        enemyTypeNumber = GameManager.instance.enemyTypeIdentifiers.IndexOf(enemyIdentifierString);

        if (thisEnemyIsBoss)
        {
            enemyTypeNumber = GameManager.instance.bossTypeIdentifiers.IndexOf(enemyIdentifierString);
        }


        healthBarSecondHolder.SetActive(true);

        transform.position = GameManager.instance.RequestRandomSpawnPoint();

        enemySr.sprite = enemySprite;
        enemyHandSr.sprite = enemyHandSprite;

        aipath.destination = playerHolder.transform.position;
        startingHealth = entryEnemyHealth;
        currentHealth = startingHealth;

        if (thisEnemyIsBoss)
        {
            GameManager.bossStartingHealth = startingHealth;
            GameManager.currentBossHealth = startingHealth;
            bossArrowHolder.SetActive(true);
        }
        else
        {
            bossArrowHolder.SetActive(false);
        }

        // The range shrinks by the boost fraction, for example 6 × (1 − 0.25) = 4.5.
        enemyRange = entryEnemyRange * (1f - WeaponManager.additionalSneakyFromBoosts);

        enemySpeed = entryEnemySpeed;
        enemyBulletSpeed = entryEnemyBulletSpeed;
        enemyDamage = entryEnemyDamage;
        enemyFireRate = entryEnemyFireRate;
        enemyType = entryEnemyType;
        debuffSlowDuration = 0;
        debuffStunDuration = 0;
        debuffSlowIsActivated = false;
        debuffStunIsActivated = false;


        //randomize and difficulty
        enemySpeed *= Random.Range(0.8f, 1.1f);

        //items slow the enemies
        enemySpeed = enemySpeed * (1 - ItemManager.instance.RequestCurrentBoostFromItems("EnemySlow"));

        // Speed is the base speed scaled by a random 0.8–1.1 and reduced by the item slow. For
        // example, 3 × 1.0 × (1 − 0.2) = 2.4.
        aipath.maxSpeed = enemySpeed;
        aipath.rotationSpeed = 720f;
        // Each enemy gets a repath interval between 0.6 and 0.7 seconds.
        aipath.repathRate = 0.6f + Random.Range(0f, 0.1f);
        enemyRepathRate = aipath.repathRate; 
        thisEnemyIsAlive = true;
        follow = true;
        // The float cast keeps the fraction, so 30 of 40 health gives a bar scale of 0.75, not the
        // 0 that integer division would give.
        healthBar.transform.localScale = new Vector2(currentHealth / (float)startingHealth, 1.0f);
        healthBarHolder.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + 0.5f);
        UpdateHealthColors();
    }

    /// <summary>
    /// Freezes the enemy at a new spawn point. ResumeEnemy restores the stored base speed, without
    /// any slow factor.
    /// </summary>
    public void RepositionEnemies()
    {
        aipath.maxSpeed = 0;
        transform.position = GameManager.instance.RequestRandomSpawnPoint();
    }

    public void ResumeEnemy()
    {
        aipath.maxSpeed = enemySpeed;
    }

    public void ResetBossAbilityCooldown()
    {
        // The boss waits 4–7 seconds between special attacks.
        bossAbilityCoolDown = Random.Range(4f, 7f);
    }

    public void ResetBossAbilityDuration()
    {
        // A special attack lasts 3–6 seconds.
        bossAbilityDuration = Random.Range(3f, 6f);
    }

    /// <summary>
    /// Reads the bar's x scale rather than the health, so call it after the scale is set. A
    /// fraction above 0.75 shows green, above 0.5 yellow, above 0.25 orange, and anything else red.
    /// </summary>
    public void UpdateHealthColors()
    {
        float currentHealthPercentage = healthBar.transform.localScale.x;
        if(currentHealthPercentage > 0.75f)
        {
            healthBarSr.color = healthGreen;
        }
        else if (currentHealthPercentage > 0.50f)
        {
            healthBarSr.color = healthYellow;
        }
        else if (currentHealthPercentage > 0.25f)
        {
            healthBarSr.color = healthOrange;
        }
        else
        {
            healthBarSr.color = healthRed;
        }
    }

    void Update()
    {

        // Distance is measured even for a dead enemy, because the range test further down uses it
        // every frame.
        float distanceToPlayer = Vector2.Distance(transform.position, playerHolder.transform.position);

        if (thisEnemyIsAlive)
        {

            aipath.destination = playerHolder.transform.position;

            Vector2 direction = playerHolder.transform.position - gameObject.transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            seesPlayer = true;

            Vector2 facingDirection = inFrontOfEnemy.transform.position - gameObject.transform.position;
            float facingAngle = Mathf.Atan2(facingDirection.y, facingDirection.x) * Mathf.Rad2Deg;
            // DeltaAngle handles wrap-around, so 170° and −170° are 20° apart. Under 45° from the
            // inFrontOfEnemy direction counts as seeing the player.
            float angleOffFacing = Mathf.Abs(Mathf.DeltaAngle(angle, facingAngle));

            if (angleOffFacing < 45)
            {
                seesPlayer = true;
            }
            else
            {

                seesPlayer = false;
            }

            if (thisEnemyIsBoss && GameManager.gameOn == true)
            {
                if (bossAbilityCoolDown > 0)
                {
                    // The cooldown only counts down while the player is within twice the range.
                    // Below one second, the warning sound and "TAKE COVER" alert fire once,
                    // guarded by bossSpecialWarning.
                    if (distanceToPlayer < enemyRange * 2f)
                    {
                        //count down the cooldown
                        bossAbilityCoolDown = bossAbilityCoolDown - (1f * Time.deltaTime);
                        if (bossAbilityCoolDown < 1f && bossSpecialWarning == false)
                        {
                            bossSpecialWarning = true;
                            AudioManager.instance.StartBossSpecialAttackSound();
                            GameManager.instance.ShowMidGameAlert("TAKE COVER");
                        }
                    }
                }
                else if (bossAbilityDuration <= 0 && bossSpecialIsActivated == false)
                {
                    //blast it start full animation audio and turn
                    ResetBossAbilityDuration();
                    // Starting the special resets firing to 0.5 seconds and switches both
                    // animators to state 1.
                    bossSpecialIsActivated = true;
                    AudioManager.instance.PlayEnemyMinigun();
                    firingCoolDown = 0.5f; // speed up offensive
                    enemyRunAnimator.SetInteger("State", 1);
                    enemyFeetAnimator.SetInteger("State", 1);
                }

                //ability action make the boss "special"
                if (bossAbilityDuration > 0)
                {
                    //count down the duration
                    bossAbilityDuration = bossAbilityDuration - (1f * Time.deltaTime);
                    // During the special the boss stands still. Rotating by angle − 90 points the
                    // graphics' local up axis at the player.
                    aipath.maxSpeed = 0;
                    enemyGraphics.transform.rotation = Quaternion.Euler(0, 0,  angle - 90);
                }
                else
                {
                    if (bossSpecialIsActivated == true)
                    {
                        // When the duration runs out, a new cooldown starts before the ability is
                        // ended, so the cycle repeats.
                        ResetBossAbilityCooldown();
                        EndBossAbility();
                    }
                }

            }

        }

        //Buff and debuffs
        if (debuffSlowIsActivated == true)
        {
            // Each timer stops at zero, and its buff is removed in the same frame it expires.
            if (debuffSlowDuration > 0)
            {
                debuffSlowDuration = debuffSlowDuration - (1f * Time.deltaTime);
            }

            if (debuffSlowDuration <= 0)
            {
                DeactivateBuff("Slow");
            }
        }
        if (debuffStunIsActivated == true)
        {
            if (debuffStunDuration > 0)
            {
                debuffStunDuration = debuffStunDuration - (1f * Time.deltaTime);
            }

            if (debuffStunDuration <= 0)
            {
                DeactivateBuff("Stun");
            }
        }

        // The health bar follows the enemy at 0.5 units above it.
        healthBarHolder.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + 0.5f);
        firingCoolDown = firingCoolDown - (1f * Time.deltaTime);
        if (firingCoolDown <= 0)
        {
            // Clamping to exactly 0 lets the firing test below compare with == 0.
            firingCoolDown = 0;
        }

        float entryRange = enemyRange;
        float entryBulletSpeed = enemyBulletSpeed;

        if(bossSpecialIsActivated == true)
        {
            // During the special, range doubles and bullet speed rises by half, for example range
            // 5 becomes 10.
            entryRange *= 2;
            entryBulletSpeed *= 1.5f;
        }

        if (distanceToPlayer <= entryRange)
        {
            follow = false;
            if (firingCoolDown == 0 && thisEnemyIsAlive == true)
            {
                // Within 0.5 units the enemy melees for 1 damage whatever way it faces. Farther
                // out it shoots only if the player is in its view cone.
                if(distanceToPlayer <= 0.5f)
                {
                    PlayerScript.instance.DamagePlayer(1, gameObject);
                    firingCoolDown = enemyFireRate;
                    if (bossSpecialIsActivated == true)
                    {
                        // During the special, attacks repeat every 0.1 seconds instead of at
                        // enemyFireRate.
                        firingCoolDown = 0.1f;
                    }
                    AudioManager.instance.MeleeHit();
                    GameManager.instance.cameraShakes.Stop();
                    GameManager.instance.cameraShakes.Play();
                }
                else if (seesPlayer == true)
                {
                    firingCoolDown = enemyFireRate;
                    if (bossSpecialIsActivated == true)
                    {
                        firingCoolDown = 0.1f;
                    }
                    // The boosted range and bullet speed computed above are passed on, not the
                    // base stats.
                    GameManager.instance.EnemyFire(enemyBarrel, enemyShooter, false, true, entryRange, entryBulletSpeed, enemyDamage, enemyType, enemyTypeNumber, thisEnemyIsBoss);
                    //sets a target and passes it to the manager to process
                }

            }
        }
        else
        {
            follow = true;
        }

        var footSteps1Main = footSteps1.main;
        var footSteps2Main = footSteps2.main;

        // Rotates the footstep particles opposite to the graphics' z angle.
        footSteps1Main.startRotation = Mathf.Deg2Rad * (360f -enemyGraphics.transform.eulerAngles.z);
        // startRotation takes radians. The graphics' z angle is mirrored, so z = 90° gives 270°,
        // about 4.71.
        footSteps2Main.startRotation = Mathf.Deg2Rad * (360f - enemyGraphics.transform.eulerAngles.z);
    }

    /// <summary>
    /// Restores enemySpeed without any slow factor, straightens the graphics, stops the minigun
    /// audio and sets both animators back to state 0.
    /// </summary>
    public void EndBossAbility()
    {
        bossSpecialIsActivated = false;
        bossSpecialWarning = false;
        aipath.maxSpeed = enemySpeed;
        enemyGraphics.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        AudioManager.instance.StopEnemyMinigun();

        enemyRunAnimator.SetInteger("State", 0);
        enemyFeetAnimator.SetInteger("State", 0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "PlayerAmmo")
        {
            GameObject ammoObject = col.gameObject;
            // The ammo's dealtDamage flag stops one projectile from damaging more than one
            // collider.
            if (ammoObject.GetComponent<AmmoScript>().dealtDamage == false)
            {
                ammoObject.GetComponent<AmmoScript>().dealtDamage = true;

                int damageReceived = ammoObject.GetComponent<AmmoScript>().damage;
                bool criticalHit = ammoObject.GetComponent<AmmoScript>().thisAmmoHasCriticalCapacity;
                if (criticalHit == true)
                {
                    // A critical hit doubles the damage, for example 12 becomes 24.
                    damageReceived = damageReceived * 2;
                    if (thisEnemyIsAlive == true)
                    {
                        AudioManager.instance.CriticalSound();
                    }
                }                    
                int sourceWeaponIndex = ammoObject.GetComponent<AmmoScript>().sourceWeaponIndex;

                currentHealth = currentHealth - damageReceived;

                // Ammo with source index −10 is checked against the WeaponManager grenade flags.
                // Slow is applied before stun, so when both apply, stun's zero speed wins.
                if (sourceWeaponIndex == -10)
                {
                    if (WeaponManager.grenadeSlowActivated == true)
                    {
                        ActivateBuff("Slow");
                    }

                    if (WeaponManager.grenadeStunActivated == true)
                    {
                        ActivateBuff("Stun");
                    }
                }

                // The hit sound and damage text appear only while the enemy is alive. Later hits
                // on the body are silent.
                if (thisEnemyIsAlive == true)
                {
                    AudioManager.instance.EnemyHitSound();
                    DamageTexts.instance.InsertDamageTextToHitLocation(col.transform.position, damageReceived, criticalHit, false, false);
                }

                int damageUsed = damageReceived;
                if (currentHealth < 0)
                {
                    // Overkill is not counted. At 5 health, a 12-damage hit leaves −7, so
                    // damageUsed becomes 5 and health is clamped to 0. A hit on a body already at
                    // 0 adds nothing.
                    damageUsed = damageUsed - Mathf.Abs(currentHealth);
                    currentHealth = 0;
                }

                if (thisEnemyIsBoss)
                {
                    GameManager.currentBossHealth = currentHealth;
                    GameManager.instance.UpdateBossHealthBarColor();
                }

                RoundProgressManager.killedHealthOfThisRound = RoundProgressManager.killedHealthOfThisRound + damageUsed;

                if (currentHealth <= 0)
                {

                    // thisEnemyIsAlive is cleared after this block, so the kill bookkeeping runs
                    // only once per life.
                    if (thisEnemyIsAlive == true)
                    {                        
                        enemyHandAnimator.SetInteger("State", 1); // enemyDie
                        healthBarSecondHolder.SetActive(false);
                        bossArrowHolder.SetActive(false);
                        GameManager.instance.HandleKillFeed(sourceWeaponIndex);
                        GameManager.instance.HandlePlayerCounter(-1);
                        AudioManager.instance.EnemyDieSound();
                        GameManager.totalAmountOfEnemiesThisRound--;
                        GameManager.wantedEnemyAmount--;

                        if(GameManager.totalAmountOfEnemiesThisRound == 0)
                        {
                            // A new round starts the moment the round's last enemy dies, before
                            // experience and loot for that kill are handled.
                            GameManager.instance.NewRound();
                        }
                        // Experience for a kill is based on the enemy's starting health.
                        GameManager.instance.ModifyExperienceThisGame(startingHealth, "Kill");
                        GameManager.killsThisGame++;
                        DataManager.instance.AddToSaveInt("TotalKills");
                        LootManager.instance.SpawnLootForEnemy(gameObject.transform.position, "Enemy", enemyIdentifierString, 0);
                        LootManager.instance.SpawnGearForEnemy(gameObject.transform.position, enemyIdentifierString);
                        LootManager.instance.SpawnKeyForEnemy(gameObject.transform.position, enemyIdentifierString);
                        LootManager.instance.SpawnModifierForEnemy(gameObject.transform.position, enemyIdentifierString);
                        GameManager.instance.HandleKillCounter();
                    }

                    if (thisEnemyIsBoss && bossSpecialIsActivated == true)
                    {
                        EndBossAbility();
                    }

                    thisEnemyIsAlive = false;

                    List<GameObject> farExits = new List<GameObject>();

                    foreach (Transform child in MapManager.instance.currentAllExitsHolder.transform)
                    {
                        float exitDistance = Vector2.Distance(gameObject.transform.position, child.position);

                        // Exits more than 20 units away are candidates. If none qualify, the
                        // holder's first child is used, so at least one exit must exist. One
                        // candidate is then picked at random.
                        if (exitDistance > 20)
                        {
                            farExits.Add(child.gameObject);
                        }

                    }

                    if (farExits.Count == 0)
                    {
                        farExits.Add(MapManager.instance.currentAllExitsHolder.transform.GetChild(0).gameObject);
                    }

                    aipath.destination = farExits[UnityEngine.Random.Range(0, farExits.Count)].transform.position;
                }

                // This also runs on death, where a scale of 0 turns the bar red.
                healthBar.transform.localScale = new Vector2(currentHealth / (float)startingHealth, 1.0f);
                UpdateHealthColors();

            }

        }

        if (col.gameObject.tag == "Exit")
        {
            // Health sits at exactly 0 only after death because of the clamp, so only dead enemies
            // are hidden at an exit.
            if (currentHealth == 0)
            {
                gameObject.transform.parent.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Slow halves speed for 5 seconds and stun stops movement for 3. Reapplying either one
    /// restarts its timer.
    /// </summary>
    void ActivateBuff(string buff)
    {
        if (buff == "Slow")
        {
            debuffSlowDuration = 5;
            aipath.maxSpeed = enemySpeed * 0.5f;
            debuffSlowIsActivated = true;
        }
        if (buff == "Stun")
        {
            debuffStunDuration = 3;
            aipath.maxSpeed = 0;
            debuffStunIsActivated = true;
        }
    }

    void DeactivateBuff(string buff)
    {
        if (buff == "Slow")
        {
            aipath.maxSpeed = enemySpeed;
            debuffSlowIsActivated = false;
        }
        if (buff == "Stun")
        {
            aipath.maxSpeed = enemySpeed;
            // When stun ends while slow is still running, the half speed comes back instead of
            // full speed.
            if (debuffSlowIsActivated == true)
            {
                aipath.maxSpeed = enemySpeed * 0.5f;
            }
            debuffStunIsActivated = false;
        }
    }

}
