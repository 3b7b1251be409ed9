/*
 * Reusable loot pickup: ResetLoot reactivates the object at a spawn point, picks a string loot
 * type from random rolls and source-based overrides, and sets matching sprites on the main and
 * shadow renderers. Update then eases the object to a nearby drift point, or toward playerHolder
 * once a PlayerReach trigger sets collecting. Touching the Player calls Loot, which hides the
 * object, grants the reward named by lootType and reports it for a UI popup. lootType and
 * sourceGlobal are the shared state, so ResetLoot must run before Loot for each drop.
 */
using UnityEngine;

public class LootObjectScript : MonoBehaviour {

    /// <summary>
    /// Set by ResetLoot and read by Loot; for Gear, Key and Modifier drops it is replaced by an id
    /// from LootManager, which Loot matches by substring instead of by exact name.
    /// </summary>
    public string lootType;
    /// <summary>
    /// Keeps the source from ResetLoot so that Loot can pass it to the currency calls and the gear,
    /// key and modifier requests can use it.
    /// </summary>
    private string sourceGlobal;

    /// <summary>
    /// Set once the object touches a "PlayerReach" trigger; from then on it homes on playerHolder
    /// instead of drifting to driftTarget.
    /// </summary>
    private bool collecting;

    public GameObject playerHolder;

    public Sprite coinSprite;
    public Sprite diamondSprite;
    public Sprite ammoDropSprite;
    public Sprite medKitSprite;
    public Sprite grenadeSprite;
    public Sprite mineSprite;
    public Sprite invincibilitySprite;
    public Sprite ammoPackSprite;
    public Sprite ammoPileSprite;
    public Sprite specialDiamondRareSprite;
    public Sprite specialDiamondEpicSprite;
    public Sprite specialDiamondLegendarySprite;
    public Sprite xpDiamondCommonSprite, xpDiamondRareSprite, xpDiamondEpicSprite, xpDiamondLegendarySprite;

    public SpriteRenderer lootRenderer, shadowRenderer;

    //Lootmark
    private Vector2 driftTarget;
    /// <summary>
    /// When true, Start pins driftTarget to the start position and Loot also reports the pickup to
    /// MapManager.
    /// </summary>
    public bool siloMark;

    //PreLoot Flash
    public GameObject preLootFlash;
    public SpriteRenderer rarityFlashSr;
    public Color commonColor, rareColor, epicColor, legendaryColor;

    /// <summary>
    /// Stops the drift easing once the object is within 0.1 of driftTarget; ResetLoot clears it for
    /// each new drop, and it has no effect on homing.
    /// </summary>
    bool reachedTarget;

    void Start () {
        if (siloMark == true) {
            driftTarget = gameObject.transform.position;
        }
    }
		
	void Update () {
        if (collecting == true) {
            // Lerp by 3.5 × deltaTime covers a fraction of the remaining gap each frame (about
            // 0.058 at 60 fps), so the object slows as it nears the holder and never quite
            // arrives; the pickup itself comes from the Player trigger.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, playerHolder.transform.position, 3.5f * Time.deltaTime);
        }
        else
        {
            if (reachedTarget == false)
            {
                // The lerp only approaches driftTarget and never reaches it exactly, so the 0.1
                // distance check below is what ends the drift; Distance compares in 2D and ignores
                // z.
                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, driftTarget, 4f * Time.deltaTime);
                if (Vector2.Distance(gameObject.transform.position, driftTarget) < 0.1f)
                {
                    reachedTarget = true;
                }
            }
        }
	}

    /// <summary>
    /// Rolls the loot type in layers, where each later step can overwrite an earlier one: first the
    /// base roll, then the flags, then the Dummy source, then the Pre source. Sprites, scale and
    /// sounds are chosen only after that.
    /// </summary>
    public void ResetLoot(Vector2 spawnPos, string source, bool gearDrop, bool keyDrop, bool modifierDrop)
    {
        reachedTarget = false;

        gameObject.SetActive(true);
        preLootFlash.SetActive(false);

        gameObject.transform.position = spawnPos;

        // The drift point lies within ±0.75 of the spawn on each axis; for example, a spawn at (2,
        // 3) with rolls of -0.5 and 0.25 gives (1.5, 3.25).
        driftTarget = new Vector2(gameObject.transform.position.x + Random.Range(-0.75f, 0.75f), gameObject.transform.position.y + Random.Range(-.75f, .75f));
        sourceGlobal = source;

        // Cleared so that a reused object does not keep homing on the player from its last drop.
        collecting = false;

        // The integer Range excludes its maximum, so the roll is 0 to 1000; 991 of those 1001
        // values give Coin and 10 give Diamond.
        int chance = Random.Range(0, 1001);

        if (chance <= 990) {
            lootType = "Coin";
        } else {
            lootType = "Diamond";
        }

        // Only the first true flag counts, in the order gear, key, modifier.
        if (gearDrop == true) {
            lootType = "Gear";
        }
        else if (keyDrop == true)
        {
            lootType = "Key";
        }
        else if (modifierDrop == true)
        {
            lootType = "Modifier";
        }


        // Tutorial drops ignore the rolls and flags, and a static counter sets the sequence: drops
        // 1–5 are Coin, drop 6 is Diamond, and every later drop is MedKit.
        if (source == "Dummy") {
            lootType = "Coin";

            TutorialManager.globalTutorialLootNumber++;

            if (TutorialManager.globalTutorialLootNumber <= 5) {
                lootType = "Coin";
            }
            else if (TutorialManager.globalTutorialLootNumber <= 6) {
                lootType = "Diamond";
            }else {
                lootType = "MedKit";
            }
        }


        // Both rolls are independent and run 0–1000. Rarity splits as common 0–679, rare 680–849,
        // epic 850–949 and legendary 950–1000, and the flash colour follows the rarity.
        if (source == "Pre") {
            preLootFlash.SetActive(true);

            int newRarityChance = Random.Range(0, 1001);
            int newLootChance = Random.Range(0, 1001);

            if (newRarityChance < 680)
            { //common
                rarityFlashSr.color = commonColor;

                // Common: item rolls 0–699 give AmmoCommon and 700–1000 give XPCommon.
                if (newLootChance < 700)
                {
                    lootType = "AmmoCommon"; 
                } else
                {
                    lootType = "XPCommon";
                }
            }
            else if (newRarityChance < 850)
            { //rare
                rarityFlashSr.color = rareColor;

                // Rare: item rolls 0–249 give AmmoRare, 250–699 give MedKit and 700–1000 give
                // SpecialRare.
                if (newLootChance < 250)
                {
                    lootType = "AmmoRare"; //some ammo pack
                }
                else if (newLootChance < 700)
                {
                    lootType = "MedKit"; //med kit
                }
                else
                {
                    lootType = "SpecialRare";
                }
            }
            else if (newRarityChance < 950)
            { //epic
                rarityFlashSr.color = epicColor;

                if (newLootChance < 600)
                {
                    lootType = "Grenade"; //Grenade
                }
                else if (newLootChance < 1100)
                {
                    lootType = "SpecialEpic";
                }
            }
            else
            { //legendary
                rarityFlashSr.color = legendaryColor;


                // Legendary: item rolls 0–249 give AmmoLegendary, 250–699 give Mine and 700–1000
                // give SpecialLegendary.
                if (newLootChance < 250)
                {
                    lootType = "AmmoLegendary"; //Ammo pack
                }
                else if (newLootChance < 700)
                {
                    lootType = "Mine"; //Mine
                }
                else {
                    lootType = "SpecialLegendary";
                }
            }
        }

        //Reset Weird Stuff:
        lootRenderer.transform.localScale = new Vector2(1, 1);
        // The Modifier branch below halves both scales, so both are reset here first; without this
        // a reused object would draw later drops at half size.
        shadowRenderer.transform.localScale = new Vector2(1, 1);

        //Determine Sprite by Type
        if (lootType == "Coin") {
            // Both renderers always get the same sprite, so the shadow keeps the loot's outline.
            lootRenderer.sprite = coinSprite;
            shadowRenderer.sprite = coinSprite;
        } else if (lootType == "Diamond") {
            lootRenderer.sprite = diamondSprite;
            shadowRenderer.sprite = diamondSprite;
        } else if (lootType == "AmmoCommon") { //Ammo
            lootRenderer.sprite = ammoDropSprite;
            shadowRenderer.sprite = ammoDropSprite;
        } else if (lootType == "Grenade") { //Grenade
            lootRenderer.sprite = grenadeSprite;
            shadowRenderer.sprite = grenadeSprite;
        }
        else if (lootType == "Mine") { //Mine
            lootRenderer.sprite = mineSprite;
            shadowRenderer.sprite = mineSprite;
        } else if (lootType == "MedKit") { //MedKit
            lootRenderer.sprite = medKitSprite;
            shadowRenderer.sprite = medKitSprite;
        } else if (lootType == "AmmoRare") { //Ammo Rare
            lootRenderer.sprite = ammoPileSprite;
            shadowRenderer.sprite = ammoPileSprite;
        }
        else if (lootType == "AmmoLegendary") { //Ammo Legendary
            lootRenderer.sprite = ammoPackSprite;
            shadowRenderer.sprite = ammoPackSprite;
        }
        else if (lootType == "SpecialRare") { //Special Rare
            lootRenderer.sprite = specialDiamondRareSprite;
            shadowRenderer.sprite = specialDiamondRareSprite;
        }
        else if (lootType == "SpecialEpic") { //Special Epic
            lootRenderer.sprite = specialDiamondEpicSprite;
            shadowRenderer.sprite = specialDiamondEpicSprite;
        }
        else if (lootType == "SpecialLegendary") { //Special Legendary
            lootRenderer.sprite = specialDiamondLegendarySprite;
            shadowRenderer.sprite = specialDiamondLegendarySprite;
        }
        else if (lootType == "XPCommon") { //XP Common
            lootRenderer.sprite = xpDiamondCommonSprite;
            shadowRenderer.sprite = xpDiamondCommonSprite;
        }
        else if (lootType == "XPRare") { //XP Rare
            lootRenderer.sprite = xpDiamondRareSprite;
            shadowRenderer.sprite = xpDiamondRareSprite;
        }
        else if (lootType == "XPEpic") { //XP Epic
            lootRenderer.sprite = xpDiamondEpicSprite;
            shadowRenderer.sprite = xpDiamondEpicSprite;
        }
        else if (lootType == "XPLegendary") { //XP Legendary
            lootRenderer.sprite = xpDiamondLegendarySprite;
            shadowRenderer.sprite = xpDiamondLegendarySprite;
        }
        else if (lootType == "Gear")
        {
            // The generic "Gear" type becomes a specific item id. If CharacterManager reports that
            // the item is already owned, the drop falls back to a Coin, and Loot then grants
            // currency instead.
            lootType = LootManager.instance.RequestGearLootWithEnemySource(sourceGlobal);

            //check if you already have one of this type, if so, drop something else

            if (CharacterManager.instance.OwnsTheRequestedGearItemLootType(lootType) == false)
            {
                lootRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType); //request sprite from atlasses
                shadowRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType);
                AudioManager.instance.GearDropSound();
                AudioManager.instance.UniqueDrop();

            } else
            {
                //Drop something else.
                lootType = "Coin";
                lootRenderer.sprite = coinSprite;
                shadowRenderer.sprite = coinSprite;
            }
        }
        else if (lootType == "Key")
        {
            // Unlike gear and modifiers, key parts go through no ownership check here.
            lootType = LootManager.instance.RequestKeyLootWithEnemySource(sourceGlobal);

            lootRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType); //request sprite from atlasses
            shadowRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType);
            AudioManager.instance.GearDropSound();
        }
        else if (lootType == "Modifier")
        {
            lootType = LootManager.instance.RequestModifierLootWithEnemySource(sourceGlobal);

            // Modifier sprites are drawn at half scale; the reset above restores full scale on the
            // next drop.
            lootRenderer.transform.localScale = new Vector2(0.5f, 0.5f);
            shadowRenderer.transform.localScale = new Vector2(0.5f, 0.5f);

            //check if you already have one of this type, if so, drop something else
            if (CharacterManager.instance.IsRequestedModifierUnlockedLootType(lootType) == false)
            {
                lootRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType); //request sprite from atlasses
                shadowRenderer.sprite = LootManager.instance.RequestSpriteWithLootId(lootType);
                AudioManager.instance.GearDropSound();
                AudioManager.instance.UniqueDrop();

            }
            else
            {
                //Drop something else.
                lootType = "Coin";
                lootRenderer.sprite = coinSprite;
                shadowRenderer.sprite = coinSprite;
            }
        }
        else {
            // A type with no branch plays an error sound and leaves the sprite from the previous
            // use.
            AudioManager.instance.ErrorSound2();
        }
    }

    /// <summary>
    /// Hides the object first, then grants the reward. amountPickedUp defaults to 1 and is set only
    /// where the popup needs a larger number.
    /// </summary>
    public void Loot() {
        gameObject.SetActive(false);
        int amountPickedUp = 1;

        if (lootType == "Coin") {
            GameManager.instance.ModifyCurrencyThisGame(1, sourceGlobal);
            AudioManager.instance.CollectCoinSound();
            // The tutorial step fires only when this game's currency is exactly 5 after this coin
            // is added.
            if (TutorialManager.tutorialIsOn && GameManager.currencyThisGame == 5)
            {
                TutorialManager.instance.Looted();
            }
        }
        else if (lootType == "Diamond") {
            GameManager.instance.ModifySpecialCurrencyThisGame(1, sourceGlobal);
            AudioManager.instance.CollectDiamondSound();
        }
        else if (lootType == "AmmoCommon") {
            WeaponManager.instance.AddAmmoToCurrentWeapon(1);
            AudioManager.instance.CollectAmmoSound();
        } else if (lootType == "AmmoRare") {
            WeaponManager.instance.AddAmmoToCurrentWeapon(3);
            amountPickedUp = 3;
            AudioManager.instance.CollectAmmoSound();
        } else if (lootType == "AmmoLegendary") {
            WeaponManager.instance.AddAmmoToCurrentWeapon(10);
            amountPickedUp = 10;
            AudioManager.instance.CollectAmmoSound();
        }
        else if (lootType == "SpecialRare")
        {
            WeaponManager.instance.HandleSpecialAmount(1);
            amountPickedUp = 1;
        }
        else if (lootType == "SpecialEpic")
        {
            WeaponManager.instance.HandleSpecialAmount(2);
            amountPickedUp = 2;
        }
        else if (lootType == "SpecialLegendary")
        {
            WeaponManager.instance.HandleSpecialAmount(5);
            amountPickedUp = 5;
        } else if (lootType == "XPCommon") {
            // XP drops credit experience with "Kill" as the source, not sourceGlobal.
            GameManager.instance.ModifyExperienceThisGame(5, "Kill");
            amountPickedUp = 5;
            AudioManager.instance.XpCollect();
        }
        else if (lootType == "XPRare")
        {
            GameManager.instance.ModifyExperienceThisGame(10, "Kill");
            amountPickedUp = 10;
            AudioManager.instance.XpCollect();
        }
        else if (lootType == "XPEpic")
        {
            GameManager.instance.ModifyExperienceThisGame(25, "Kill");
            amountPickedUp = 25;
            AudioManager.instance.XpCollect();
        }
        else if (lootType == "XPLegendary")
        {
            GameManager.instance.ModifyExperienceThisGame(100, "Kill");
            amountPickedUp = 100;
            AudioManager.instance.XpCollect();
        }
        else if (lootType == "MedKit") {
            GameManager.instance.ConsumeItem("MedKit", 1);
            AudioManager.instance.MedKitPickSound();
        }
        else if (lootType == "Mine") {
            GameManager.instance.ConsumeItem("Mine", 1);
            AudioManager.instance.MinePickSound();
        }
        else if (lootType == "Grenade") {
            GameManager.instance.ConsumeItem("Grenade", 1);
            AudioManager.instance.GrenadePickSound();
        }
        else if (lootType.Contains("Head") || lootType.Contains("Body") || lootType.Contains("Leg"))
        {
            LootManager.instance.PickUpGearItem(lootType);
            AudioManager.instance.PickUpUniqueItem();
        }
        else if (lootType.Contains("Key"))
        {
            LootManager.instance.PickUpKeypartItem(lootType);
            AudioManager.instance.KeyPickUpSound();
        }
        else if (lootType.Contains("Modifier"))
        {
            LootManager.instance.PickUpModifierItem(lootType);
            AudioManager.instance.PickUpUniqueItem();
        }
        else {
            AudioManager.instance.ErrorSound2();
        }

        // Silo-marked loot grants its normal reward and also notifies MapManager with this object.
        if (siloMark == true) {
            MapManager.instance.LootSiloMark(gameObject);
            AudioManager.instance.SiloMark();
        }

        // Runs for every pickup, including unmatched types, with the sprite that ResetLoot last
        // set.
        LootManager.instance.HandleLootUiPopUps(lootType, amountPickedUp, lootRenderer.sprite);
    }

    /// <summary>
    /// The two tags are checked separately: the wider PlayerReach contact starts homing, and direct
    /// Player contact collects the loot.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "PlayerReach")
        {
            collecting = true;
        }
        if (col.gameObject.tag == "Player")
        {
            Loot();
        }
    }
}
