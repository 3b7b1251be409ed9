/*
 * Plays the game's sound effects from one scene object that other scripts reach through the static
 * instance set in Awake. Most methods play one clip as a one-shot on mainSource at a fixed volume.
 * A few use their own sources, so a pitch can change or a loop can start and stop without touching
 * other sounds. Timed sequences run as coroutines on this object, and Start begins an ambient loop
 * that keeps scheduling itself. Clips and sources are assigned in the Inspector.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. If more than one AudioManager exists, the last one to wake is the one every
    /// caller reaches.
    /// </summary>
    public static AudioManager instance;

    /// <summary>
    /// Shared source for nearly every one-shot. One-shots layer instead of cutting each other off,
    /// so many sounds can play here at once.
    /// </summary>
    public AudioSource mainSource;
    public AudioSource normalMusicSource;
    public AudioSource actionMusicSource;
    /// <summary>
    /// Kept apart from mainSource because UpgradeSound changes its pitch, and that pitch stays set
    /// for later sounds on it.
    /// </summary>
    public AudioSource upgradeSource;
    /// <summary>
    /// Separate for the same reason: SpecialCrystal rewrites its pitch on each call.
    /// </summary>
    public AudioSource specialSource;
    /// <summary>
    /// Driven by Play and Stop, so the clip assigned to the source itself is what plays. Stopping
    /// it leaves every other sound alone.
    /// </summary>
    public AudioSource enemyMinigunSource;
    public AudioSource playerMinigunSource;

    public static bool actionMusicIsOn;

    float normalMusicVolume;
    float actionMusicVolume;
    public AudioClip shootClip;
    public AudioClip landClip;
    public AudioClip enemyHitClip;
    public AudioClip enemyDieClip;
    public AudioClip criticalHitClip;
    public AudioClip loseHealthClip;
    public AudioClip newRoundClip;
    public AudioClip gameOverClip;
    public AudioClip noAmmoClip;
    float maxMusicVolume = 0.7f;

    /// <summary>
    /// Indexed by the weapon number passed to ShootingSound, so the list order must match those
    /// numbers.
    /// </summary>
    public List<AudioClip> weaponSounds;
    /// <summary>
    /// Indexed by the number passed to EnemyShootingSound.
    /// </summary>
    public List<AudioClip> enemyWeaponSounds;
    /// <summary>
    /// Indexed by the number passed to BossShootingSound.
    /// </summary>
    public List<AudioClip> bossWeaponSounds;

    public AudioClip endScreenClip;
    public AudioClip uiTickClip;
    public AudioClip clickSound;
    public AudioClip clickSoundSoft;
    public AudioClip returnToMenuSound;
    public AudioClip coinClip;
    public AudioClip coinClip2;
    public AudioClip ammoCollectClip;
    public AudioClip diamondClip;
    public AudioClip scoreCountClip;

    public AudioClip carAlarm1;
    public AudioClip carAlarm2;

    public AudioClip selectItemSound;
    public AudioClip selectWeaponSound;
    public AudioClip reforgeSound;
    public AudioClip healSound;

    public AudioClip medKitPickSound;
    public AudioClip minePickSound;
    public AudioClip grenadePickSound;

    public AudioClip mineSound;
    public AudioClip grenadeSound;
    public AudioClip grenadePinSound;
    public AudioClip grenadeThrowSound;
    public AudioClip mineDropSound;
    
    public AudioClip equipGearClip;
    public AudioClip upgradeClip;
    public AudioClip upgradeClip2;
    public AudioClip gearDropSound;
    public AudioClip gearPickUpSound;

    public AudioClip errorSound1;
    public AudioClip errorSound2;
    public AudioClip bbSwooshSound;

    public AudioClip openGate1;
    public AudioClip openGate2;

    public AudioClip siloMark;
    public AudioClip keyPickUpSound;
    public AudioClip luckyAmmo;
    public AudioClip meleeHit;

    /// <summary>
    /// Its pitch climbs by 0.1 with each NextUnlockElementSound and is set back by
    /// ResetUnlockSource.
    /// </summary>
    public AudioSource unlockScreenSource;
    public AudioClip nextUnlockElement;

    public AudioClip purchaseSound;
    public AudioClip iapPurchaseSound;

    public AudioClip playerSpawnSound;
    public AudioClip playerLandSound;

    public AudioClip airdropSpawnSound; 
    public AudioClip airdropLandSound; 
    public AudioClip airdropPickSound;
    public AudioClip assignMarkSound;
    public AudioClip showWorldUiSound;
    public AudioClip hideWorldUiSound;

    public AudioClip crateOpenSmashSound;
    public AudioClip crateOpenSmashSound2;
    public AudioClip crateBubbleSpawnSound;
    public AudioClip crateBubbleCollectSound;
    public AudioClip crateBubbleDespawnSound;
    public AudioClip crateFinishedSound;

    public AudioClip itemSelectorClip;

    public AudioClip ingameBoostPopSound;
    public AudioClip playerCountChangeSound;

    public AudioClip notificationSound;

    public AudioClip startBossSpecialAttackSound;

    public AudioClip startMinigunSound;
    public AudioClip endMinigunSound;

    public AudioClip continueGameSound;

    public AudioClip nextTutorialPhaseSound;

    public AudioClip targetDummyHit;
    public AudioClip targetDummyHit2;

    public AudioClip invincibilityHitSound;

    public AudioClip selectLanguageWelcomeScreenSound;

    public AudioClip reloadStartSound;
    public AudioClip reloadEndSound;

    public AudioClip dashSound;
    public AudioClip dashSound2;
    public List<AudioClip> dashSwooshes;
    public AudioClip dashReadySound;
    
    public List<AudioClip> parachuteSounds;
    public AudioClip planeSound1;
    public AudioClip planeSound2;
    public Animation planeAnim1;
    public Animation planeAnim2;
    /// <summary>
    /// Running delay shared by the parachute loop in PlanesAndParachutes. Each coroutine takes its
    /// own value at the moment it starts.
    /// </summary>
    float paraDelay;

    public List<AudioClip> ambientSounds;
    /// <summary>
    /// Started and stopped as a whole by Footsteps, using the clip assigned to the source.
    /// </summary>
    public AudioSource footstepsSource;

    public AudioClip bbBushHit;
    public AudioClip tireHit;
    public AudioClip woodHit;
    public List<AudioClip> bushEnters;
    public AudioClip treeClimbSound;
    public AudioClip weaponSlotSound;

    public AudioClip pauseSound;
    public AudioClip resumeSound;

    public AudioClip xpCollectSound;

    public AudioClip birdEscape;
    public AudioClip birdEscape2;

    public AudioClip pickUpUniqueItem;
    public List<AudioClip> uniqueDropHuhs;

    public AudioClip specialCrystal;
    public AudioClip specialStart;
    public AudioClip specialEnd;

    private void Awake()
    {
        instance = this;       
    }

    private void Start()
    {       
        // Starts the endless ambient chain once. Every further call of RandomAmbientLoop adds
        // another chain running in parallel.
        RandomAmbientLoop();
    }

    public void ReturnToMenuSound()
    {
        mainSource.PlayOneShot(returnToMenuSound, 0.6f);
    }

    public void ClickSound()
    {
        mainSource.PlayOneShot(clickSound, 1f);
        // When no game is running, the click also saves the chest timer through GameManager, so
        // menu clicks store it as well.
        if(!GameManager.gameOn)
        {
            GameManager.instance.SaveChestTimer();
        }
    }

    public void ClickSoundSoft()
    {
        mainSource.PlayOneShot(clickSoundSoft, 1f);
    }   

    public void ResetMusic(string type)
    {
        if(type == "Normal")
        {          
        }
        if(type == "Action")
        {          
        }
    }

    public void EndScreenAudio()
    {
        StartCoroutine(EndScreenAudioOrder());
    }

    IEnumerator EndScreenAudioOrder()
    {
        // The two waits add up to 0.55 s before the first of three chimes. The chimes then follow
        // 0.22 s apart, so the last one starts 0.99 s after the call.
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.25f);      
        mainSource.PlayOneShot(endScreenClip, 1f);
        yield return new WaitForSeconds(0.22f);
        mainSource.PlayOneShot(endScreenClip, 1f);
        yield return new WaitForSeconds(0.22f);
        mainSource.PlayOneShot(endScreenClip, 1f);
    }

    public void NoAmmoSound()
    {
        mainSource.PlayOneShot(noAmmoClip, 1f);
    }

    public void ShootingSound(int weapon)
    {
        // A negative weapon number plays nothing. While a special weapon is in use, the index is
        // not read and WeaponManager's current special sound plays instead. Otherwise the number
        // must be a valid index into weaponSounds.
        if(weapon >= 0)
        {
            if (!WeaponManager.specialWeaponInUse)
            {
                mainSource.PlayOneShot(weaponSounds[weapon], 1f);
            }
            else
            {
                mainSource.PlayOneShot(WeaponManager.currentSpecialWeaponShootSound, 1f);
            }
        }
    }

    public void EnemyShootingSound(int weapon)
    {
        // As in ShootingSound, a negative number stays silent and any other value must index
        // enemyWeaponSounds.
        if (weapon >= 0)
        {
            mainSource.PlayOneShot(enemyWeaponSounds[weapon], 1f);
        }       
    }

    public void BossShootingSound(int weapon)
    {
        Debug.Log(weapon);
        // A negative number stays silent; any other value must index bossWeaponSounds.
        if (weapon >= 0)
        {
            mainSource.PlayOneShot(bossWeaponSounds[weapon], 1f);
        }
    }

    public void GameOverSound()
    {
        mainSource.PlayOneShot(gameOverClip, 1f);
    }

    public void NewRoundSound()
    {
        mainSource.PlayOneShot(newRoundClip, 1f);
    }

    public void LoseHealthSound()
    {
        mainSource.PlayOneShot(loseHealthClip,1f);        
    }

    public void EnemyHitSound()
    {
        mainSource.PlayOneShot(enemyHitClip,1f);
    }

    public void CriticalSound()
    {
        mainSource.PlayOneShot(criticalHitClip, 1f);
    }

    public void EnemyDieSound()
    {
        mainSource.PlayOneShot(enemyDieClip,0.5f);
    }

    public void ShootSound()
    {
        mainSource.PlayOneShot(shootClip,1f);       
    }

    public void LandSound()
    {
        mainSource.PlayOneShot(landClip,0.5f);
    }

    public void UiTickSound()
    {
        mainSource.PlayOneShot(uiTickClip, 0.85f);
    }

    public void XpCountSound()
    {
        mainSource.PlayOneShot(scoreCountClip, 1f);
    }

    public void CollectCoinSound()
    {
        mainSource.PlayOneShot(coinClip, 1f);
    }

    public void CollectCoinSound2()
    {
        mainSource.PlayOneShot(coinClip2, 1f);
    }

    public void CollectDiamondSound()
    {
        mainSource.PlayOneShot(diamondClip, 1f);
    }

    public void CollectAmmoSound()
    {
        mainSource.PlayOneShot(ammoCollectClip, 1f);
    }

    public void PlayCarAlarm()
    {
        // Integer Random.Range excludes its upper bound, so random is 0 or 1 and each alarm has an
        // even chance.
        int random = Random.Range(0, 2);
        if (random == 0)
        {
            mainSource.PlayOneShot(carAlarm1, 0.3f);
        }
        else
        {
            mainSource.PlayOneShot(carAlarm2, 0.3f);
        }
    }

    public void SelectItemSound()
    {
        mainSource.PlayOneShot(selectItemSound, 1f);
    }

    public void SelectWeaponSound()
    {
        mainSource.PlayOneShot(selectWeaponSound, 1f);
    }

    public void ReforgeSound()
    {
        mainSource.PlayOneShot(reforgeSound, 1f);
    }

    public void HealSound()
    {
        mainSource.PlayOneShot(healSound, 1f);
    }

    public void MedKitPickSound()
    {
        mainSource.PlayOneShot(medKitPickSound, 1f);
    }

    public void MinePickSound()
    {
        mainSource.PlayOneShot(minePickSound, 1f);
    }

    public void GrenadePickSound()
    {
        mainSource.PlayOneShot(grenadePickSound, 1f);
    }

    public void MineSound(float distanceToPlayer)
    {
        // Volume falls off as 2 / distance and is clamped to 0.1–0.7. Distance 4 gives 0.5.
        // Distance 2 gives 1, which is capped to 0.7. Distance 30 gives about 0.067, which is
        // raised to 0.1. Distance 0 gives float infinity and ends at 0.7.
        float volume = 1 / (distanceToPlayer / 2f);
        if (volume > 0.7f)
        {
            volume = 0.7f;
        }
        if(volume < 0.1f)
        {
            volume = 0.1f;
        }

        mainSource.PlayOneShot(mineSound, volume);
    }

    public void MineDropSound()
    {
        mainSource.PlayOneShot(mineDropSound, 1f);
    }

    public void GrenadeSound()
    {
        mainSource.PlayOneShot(grenadeSound, 0.7f);
    }

    public void GrenadePinSound()
    {
        mainSource.PlayOneShot(grenadePinSound, 1f);
    }

    public void GrenadeThrowSound()
    {
        mainSource.PlayOneShot(grenadeThrowSound, 1f);
    }

    public void EquipGearSound()
    {
        mainSource.PlayOneShot(equipGearClip, 1f);
    }

    public void UpgradeSound(int level)
    {
        Debug.Log(level);
        mainSource.PlayOneShot(upgradeClip, 0.4f);
        // Pitch rises 0.1 per level from 0.75: level 0 plays at 0.75 and level 3 at 1.05. The
        // pitch stays set on upgradeSource after the call.
        upgradeSource.pitch = 0.75f + ((float)level * 0.1f);
        upgradeSource.PlayOneShot(upgradeClip2, 0.8f);
    }

    public void GearDropSound()
    {
        mainSource.PlayOneShot(gearDropSound);
    }

    public void GearPickUpSound()
    {
        mainSource.PlayOneShot(gearPickUpSound);
    }

    public void ErrorSound1()
    {
        mainSource.PlayOneShot(errorSound1);
    }

    public void ErrorSound2()
    {
        mainSource.PlayOneShot(errorSound2);
    }

    public void ErrorSoundLow()
    {
        mainSource.PlayOneShot(errorSound2,0.3f);
    }

    public void BbSwooshSound()
    {
        mainSource.PlayOneShot(bbSwooshSound);
    }

    public void OpenGateSounds(int amountOfObjects)
    {
        mainSource.PlayOneShot(openGate1);
        // Integer division halves the count, rounding down, and then adds one. So 0 or 1 objects
        // give 1 repeat and 5 objects give 3. The first repeat sounds together with openGate1.
        StartCoroutine(OpenGateSoundsOrder(amountOfObjects/2 + 1));       
    }

    IEnumerator OpenGateSoundsOrder(int amount)
    {
        // Repeats are spaced 0.3 s apart. The last wait ends the coroutine without playing
        // anything more.
        for (int i = 0; i < amount; i++)
        {
            mainSource.PlayOneShot(openGate2);
            yield return new WaitForSeconds(0.3f);
        }     
    }

    public void SiloMark()
    {
        mainSource.PlayOneShot(siloMark);
    }

    public void KeyPickUpSound()
    {
        mainSource.PlayOneShot(keyPickUpSound, 0.7f);
    }

    public void LuckyAmmo()
    {
        mainSource.PlayOneShot(luckyAmmo, 0.3f);
    }

    public void MeleeHit()
    {
        mainSource.PlayOneShot(meleeHit, 1f);
    }

    public void ResetUnlockSource()
    {
        // Starting point for the unlock sequence, so the first NextUnlockElementSound after this
        // plays at 1.05.
        unlockScreenSource.pitch = 0.95f;
    }

    public void NextUnlockElementSound()
    {
        // The pitch rises at once, but the clip plays 0.15 s later through DelayedUnlock. Three
        // calls after a reset give 1.05, 1.15 and 1.25. Without a reset the pitch keeps climbing.
        unlockScreenSource.pitch += 0.1f;
        StartCoroutine(DelayedUnlock());
    }

    IEnumerator DelayedUnlock()
    {
        yield return new WaitForSeconds(0.15f);
        unlockScreenSource.PlayOneShot(nextUnlockElement);
    }

    public void PurchaseSound()
    {
        mainSource.PlayOneShot(purchaseSound, 0.5f);
    }

    public void IapPurchaseSound()
    {
        mainSource.PlayOneShot(iapPurchaseSound);
    }

    public void PlayerSpawnSound()
    {
        mainSource.PlayOneShot(playerSpawnSound);
    }

    public void PlayerLandSound()
    {
        mainSource.PlayOneShot(playerLandSound);
    }

    public void AirdropSpawnSound()
    {
        mainSource.PlayOneShot(airdropSpawnSound);
        // The landing sound follows 2.5 s after the spawn sound on its own. AirdropLandSound can
        // also be called directly.
        StartCoroutine(AirDropLand());
    }

    IEnumerator AirDropLand()
    {
        yield return new WaitForSeconds(2.5f);
        AirdropLandSound();
    }

    public void AirdropLandSound()
    {
        mainSource.PlayOneShot(airdropLandSound);
    }

    public void AirdropPickSound()
    {
        mainSource.PlayOneShot(airdropPickSound);
    }

    public void AssignMarkSound()
    {
        mainSource.PlayOneShot(assignMarkSound);
    }

    public void ShowWorldUiSound()
    {
        mainSource.PlayOneShot(showWorldUiSound);
    }

    public void HideWorldUiSound()
    {
        mainSource.PlayOneShot(hideWorldUiSound);
    }

    public void CrateFinishedSound()
    {
        mainSource.PlayOneShot(crateFinishedSound);
    }

    public void CrateBubbleSpawnSound()
    {
        mainSource.PlayOneShot(crateBubbleSpawnSound);
    }

    public void CrateBubbleCollectSound()
    {
        mainSource.PlayOneShot(crateBubbleCollectSound);
    }

    public void CrateBubbleDespawnSound()
    {
        mainSource.PlayOneShot(crateBubbleDespawnSound);
    }



    public void ChestOpeningSounds()
    {
        StartCoroutine(ChestOpeningSoundsOrder());
    }

    IEnumerator ChestOpeningSoundsOrder()
    {
        // Timeline: landing thud at 0, then smashes at 0.55 s, 1.2 s and 1.85 s. The last smash is
        // layered with crateOpenSmashSound2.
        mainSource.PlayOneShot(airdropLandSound);
        yield return new WaitForSeconds(0.55f);
        mainSource.PlayOneShot(crateOpenSmashSound);
        yield return new WaitForSeconds(0.65f);
        mainSource.PlayOneShot(crateOpenSmashSound);
        yield return new WaitForSeconds(0.65f);
        mainSource.PlayOneShot(crateOpenSmashSound);
        mainSource.PlayOneShot(crateOpenSmashSound2);
    }

    public void ItemSelectorAudio(int amount)
    {
        StartCoroutine(ItemSelectorOrder(amount));
    }

    IEnumerator ItemSelectorOrder(int amount)
    {
        mainSource.PlayOneShot(itemSelectorClip);
        yield return new WaitForSeconds(0.2f);
        mainSource.PlayOneShot(itemSelectorClip);
        // An amount of 2 or less gives two ticks, 3 gives three, and 4 or more gives four, each
        // 0.2 s apart.
        if(amount > 2)
        {
            yield return new WaitForSeconds(0.2f);
            mainSource.PlayOneShot(itemSelectorClip);
        }
        if (amount > 3)
        {
            yield return new WaitForSeconds(0.2f);
            mainSource.PlayOneShot(itemSelectorClip);
        }
    }

    public void IngameBoostPopSound()
    {
        mainSource.PlayOneShot(ingameBoostPopSound, 0.25f);
    }

    public void PlayerCountChangeSound()
    {
        mainSource.PlayOneShot(playerCountChangeSound, 0.35f);
    }

    public void NotificationSound()
    {
        mainSource.PlayOneShot(notificationSound);
    }

    public void StartBossSpecialAttackSound()
    {
        mainSource.PlayOneShot(startBossSpecialAttackSound);
    }

    public void PlayEnemyMinigun()
    {
        // The start cue is a one-shot on mainSource, while the sustained part plays on the
        // dedicated source.
        mainSource.PlayOneShot(startMinigunSound);
        enemyMinigunSource.Play();
    }

    public void StopEnemyMinigun()
    {
        // The end sound plays only if the loop was running, so a repeated stop stays silent. Stop
        // itself runs either way.
        if (enemyMinigunSource.isPlaying)
        {
            mainSource.PlayOneShot(endMinigunSound);
        }
        enemyMinigunSource.Stop();
    }

    public void PlayPlayerMinigun()
    {
        mainSource.PlayOneShot(startMinigunSound);
        playerMinigunSource.Play();
    }

    public void StopPlayerMinigun()
    {
        // Same rule as StopEnemyMinigun: the end sound plays only if the loop was running.
        if (playerMinigunSource.isPlaying)
        {
            mainSource.PlayOneShot(endMinigunSound);
        }
        playerMinigunSource.Stop();
    }

    public void ContinueGameSound()
    {
        mainSource.PlayOneShot(continueGameSound);
    }

    public void NextTutorialPhaseSound()
    {
        mainSource.PlayOneShot(nextTutorialPhaseSound, 0.65f);
    }

    public void TargetDummyHit()
    {
        // Picks one of two dummy clips at even odds and always layers it with the ordinary enemy
        // hit clip.
        if(Random.Range(0,2) == 0)
        {
            mainSource.PlayOneShot(targetDummyHit);
        }
        else
        {
            mainSource.PlayOneShot(targetDummyHit2);
        }

        mainSource.PlayOneShot(enemyHitClip);
    }

    public void InvincibilityHitSound()
    {
        mainSource.PlayOneShot(invincibilityHitSound);
    }

    public void SelectLanguageWelcomeScreenSound()
    {
        mainSource.PlayOneShot(selectLanguageWelcomeScreenSound);
    }

    public void ReloadStartSound()
    {
        mainSource.PlayOneShot(reloadStartSound);
    }

    public void ReloadEndSound()
    {
        mainSource.PlayOneShot(reloadEndSound);
    }

    public void DashSound()
    {
        mainSource.PlayOneShot(dashSound);
        // dashSwooshes must not be empty. Random.Range(0, 0) returns 0, and indexing an empty list
        // throws.
        mainSource.PlayOneShot(dashSwooshes[Random.Range(0, dashSwooshes.Count)]);
    }

    public void DashReadySound()
    {
        mainSource.PlayOneShot(dashReadySound, 0.5f);
    }

    public void PlanesAndParachutes()
    {
        int enemyAmount = GameManager.totalAmountOfEnemiesThisRound;
        paraDelay = 1;
        // One parachute sound is scheduled per enemy of the round, at 1.25 s, 1.5 s, 1.75 s and so
        // on. Four enemies end at 2 s. The delay is raised before StartCoroutine so that each
        // coroutine takes the new value.
        for(int i = 0;  i < enemyAmount;  i++)
        {
            paraDelay += 0.25f;
            StartCoroutine(ParaWithDelay());
            
        }

        StartCoroutine(PlaneOrder());
    }

    IEnumerator PlaneOrder()
    {
        // Both plane animations are moved to the player's position before they play.
        planeAnim1.transform.position = GameManager.instance.playerHolder.transform.position;
        planeAnim2.transform.position = GameManager.instance.playerHolder.transform.position;

        // Timeline: first animation and planeSound2 at 0, planeSound1 at 1 s, second animation at
        // 1.5 s.
        planeAnim1.Play();
        mainSource.PlayOneShot(planeSound2, 0.5f);
        yield return new WaitForSeconds(1f);
        mainSource.PlayOneShot(planeSound1, 0.5f);
        yield return new WaitForSeconds(0.5f);     
        planeAnim2.Play();
    }

    IEnumerator ParaWithDelay()
    {
        // paraDelay is read on the coroutine's first step, which runs inside the StartCoroutine
        // call. Each parachute therefore keeps the delay current at that moment, not the final
        // total.
        yield return new WaitForSeconds(paraDelay);
        mainSource.PlayOneShot(parachuteSounds[Random.Range(0, parachuteSounds.Count)], 0.3f);
    }

    public void RandomAmbientLoop()
    {
        StartCoroutine(AmbientLoop());
    }

    IEnumerator AmbientLoop()
    {
        // Float Random.Range gives a wait anywhere from 4 to 10 s. After each sound the coroutine
        // starts a fresh copy of itself, so the loop runs until coroutines stop, for example when
        // the GameObject is deactivated. ambientSounds must not be empty.
        yield return new WaitForSeconds(Random.Range(4f, 10f));
        mainSource.PlayOneShot(ambientSounds[Random.Range(0,ambientSounds.Count)], 0.2f);
        StartCoroutine(AmbientLoop());
    }

    public void Footsteps(bool play)
    {
        // Play on a source that is already playing restarts its clip from the start.
        if(play == true)
        {
            footstepsSource.Play();
        }
        else
        {
            footstepsSource.Stop();
        }
    }

    public void BbBushHit()
    {
        mainSource.PlayOneShot(bbBushHit, 0.5f);
    }

    public void TireHit()
    {
        mainSource.PlayOneShot(tireHit, 0.7f);
    }

    public void WoodHit()
    {
        mainSource.PlayOneShot(woodHit, 0.65f);
    }

    public void PlayerBushEnter()
    {
        // bushEnters must hold at least one clip for the random index to be valid.
        mainSource.PlayOneShot(bushEnters[Random.Range(0, bushEnters.Count)], 0.3f);
    }

    public void TreeClimbSound()
    {
        mainSource.PlayOneShot(treeClimbSound, 0.5f);
    }

    public void WeaponSlotSound()
    {
        mainSource.PlayOneShot(weaponSlotSound, 0.5f);
    }

    public void PauseSound()
    {
        mainSource.PlayOneShot(pauseSound, 0.5f);
    }

    public void ResumeSound()
    {
        mainSource.PlayOneShot(resumeSound, 0.5f);
    }

    public void XpCollect()
    {
        mainSource.PlayOneShot(xpCollectSound, 0.5f);
    }

    public void BirdEscape()
    {
        // Both clips start together, layered at half volume.
        mainSource.PlayOneShot(birdEscape, 0.5f);
        mainSource.PlayOneShot(birdEscape2, 0.5f);
    }

    public void PickUpUniqueItem()
    {
        mainSource.PlayOneShot(pickUpUniqueItem);
    }

    public void UniqueDrop()
    {
        // A random clip from uniqueDropHuhs plays 0.3 s after the call. The list must not be
        // empty.
        StartCoroutine(HuhDelay());
    }

    IEnumerator HuhDelay()
    {
        yield return new WaitForSeconds(0.3f);
        mainSource.PlayOneShot(uniqueDropHuhs[Random.Range(0, uniqueDropHuhs.Count)]);
    }

    public void SpecialCrystal(float level)
    {
        // Pitch rises 0.1 per level above 1: level 0 plays at 1 and level 5 at 1.5. The pitch
        // stays set on specialSource.
        specialSource.pitch = 1 + (level / 10f);
        specialSource.PlayOneShot(specialCrystal);
    }

    public void SpecialStart()
    {
        mainSource.PlayOneShot(specialStart);
    }

    public void SpecialEnd()
    {
        mainSource.PlayOneShot(specialEnd);
    }
}
