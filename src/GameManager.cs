using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Launch, saved progress, currencies, consumables, menus, playing a round, end of game, purchase
/// screen, ads, chest and list scrolling.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so every other script can use it from its own Start.
    /// </summary>
    public static GameManager instance;

    //menu texts
    public Text currencyText;
    public Text specialCurrencyText;
    public Text levelText;
    public Text experienceText;

    //in-game texts for what this game has collected
    public Text ingameCurrencyText;
    public Text ingameSpecialCurrencyText;
    public Text ingameExperienceText;

    //store arsenal texts
    public Text storeGrenadeAmountText;
    public Text storeMineAmountText;
    public Text storeMedkitAmountText;

    //end screen texts
    public Text endScreenRoundText;
    public Text endScreenKillsText;
    public Text endScreenCurrencyText;
    public Text endScreenExperienceText;

    //purchase screen texts
    public Text purchaseScreenTitleText;
    public Text purchaseScreenPriceText;

    //boost icons
    public GameObject doubleCoinsBoostIcon;
    public GameObject doubleXpBoostIcon;
    public GameObject castleBoostIcon;
    public GameObject crateBoostIcon;

    //small guides
    public GameObject weaponSmallGuide;
    public GameObject itemSmallGuide;

    //'new' balls on the menu buttons
    public GameObject newWeaponsBall;
    public Text newWeaponsBallText;
    public GameObject newItemsBall;
    public Text newItemsBallText;
    public GameObject newCharacterBall;
    public Text newCharacterBallText;

    //chest
    public GameObject chestScreen;
    public Text chestRewardText;
    public Text chestTimerText;

    //screens
    public GameObject menuHolder;
    public GameObject levelHolder;
    public GameObject currencyHolder;
    public GameObject ingameHolder;
    public GameObject weaponSelectionMenu;
    public GameObject itemSelectionMenu;
    public GameObject characterSelectionMenu;
    public GameObject iapSelectionMenu;
    public GameObject purchaseScreen;
    public GameObject endScreen;
    public GameObject dashBoostIcon;

    /// <summary>
    /// The same objects as CharacterManager's gear list holders: one child per gear piece, so their
    /// child counts are the lengths of the ownage and modifier save strings.
    /// </summary>
    public GameObject headPiecesListContentHolder;
    public GameObject bodyPiecesListContentHolder;
    public GameObject legPiecesListContentHolder;

    //UI colors shared by the menus
    public Color selectedButtonColor;
    public Color notSelectedButtonColor;

    /// <summary>
    /// Coins and the experience gathered toward the next level, saved under DataManager's keys.
    /// </summary>
    static int currencyAmount;
    static int experienceAmount;
    public static int specialCurrencyAmount;
    /// <summary>
    /// Zero-based: level 1 is 0. Every caller compares playerLevel + 1 with a one-based level.
    /// </summary>
    public static int playerLevel;

    /// <summary>
    /// What the running game has collected; banked by EndGameForNow and zeroed by StartGame.
    /// currencyThisGame counts exactly the coins picked up (the tutorial waits for 5).
    /// </summary>
    public static int currencyThisGame;
    public static int specialCurrencyThisGame;
    public static int experienceThisGame;

    //consumables, saved on every change
    public static int grenadeAmount;
    public static int mineAmount;
    public static int medkitsAmount;
    /// <summary>
    /// One-based player level needed to buy or use grenades and mines.
    /// </summary>
    public static int grenadeLevelRequirement = 3;
    public static int mineLevelRequirement = 5;

    //'new' counters, raised by unlocks and lowered when an entry is seen
    public static int newWeaponsGlobal;
    public static int newItemsGlobal;
    public static int newGearPiecesGlobal;
    public static int newModifiersGlobal;

    /// <summary>
    /// Id that Purchases.PurchaseFromPurchaseScreen buys: "Diamonds10", "Key1".."Key5", "Item2".."Item4",
    /// "Weapon2".."Weapon4", "DoubleCoins" or "DoubleXp". Never null, the Buy button reads it.
    /// </summary>
    public static string currentItemSelectedForPurchaseScreen = string.Empty;

    /// <summary>
    /// The chest is ready once its timer has run out; the seconds left are kept across launches.
    /// </summary>
    public bool chestIsReady;
    float chestTimeLeft;
    float chestWaitTime = 1800f;
    int chestCurrencyReward = 50;
    int chestSpecialCurrencyReward = 5;

    //rewards of a finished ad
    int adSpecialCurrencyReward = 10;
    string adPlacement = "rewardedVideo";

    //list scrolling: the caller saves where the list is and where it should go, MenuUpdate eases it there
    public ScrollRect iapSelectionScrollRect;
    public static float currentIapScrollRectX;
    public static float wantedIapScrollRectX;
    public static bool iapScrollRectAdjustInProgress;
    public ScrollRect itemSelectionScrollRect;
    public static float currentItemScrollRectX;
    public static float wantedItemScrollRectX;
    public static bool itemScrollRectAdjustInProgress;
    public ScrollRect progressSelectionScrollRect;
    public static float currentProgressScrollRectX;
    public static float wantedProgressScrollRectX;
    public static bool progressScrollRectAdjustInProgress;
    /// <summary>
    /// Sibling index of the weapon entry centred in the weapon list.
    /// </summary>
    public static int currentSelectetWeaponInList;

    //playing a round: pools, the player and the in-game screen

    // Pools: every child of ammoPoolHolder carries an AmmoScript (inactive when free); every child of
    // enemyPoolHolder is a pool entry whose child 0 carries the EnemyScript (EnemyScript deactivates
    // its parent when the dead enemy reaches an exit).
    public GameObject ammoPoolHolder;
    public GameObject enemyPoolHolder;

    // The player root, its rotating graphics (the same object as GrenadeScript.playerGraphicsHolder)
    // and the barrel, a child of the graphics offset along local up.
    public GameObject playerHolder;
    public GameObject playerGraphicsHolder;
    public GameObject playerBarrel;

    public Animator feetAnimator;
    public Animator playerRunAnimator;
    public SpriteRenderer rangeRadiusCircleSr;
    // Zeroed at the end of a game, so a stick held then does not move or aim in the next one.
    public VirtualJoystick moveStick;
    public VirtualJoystick aimStick;
    public Animation cameraShakes;

    // Health display: the bar is x-scaled by the health fraction and coloured like the enemies' bars.
    public Text playerHealthText;
    public Image playerHealthBar;
    public Color greenHealthColor;
    public Color yellowHealthColor;
    public Color orangeHealthColor;
    public Color redHealthColor;
    // Turned toward the attacker on every hit.
    public Animation damageDirectionAnim;

    public Text killCounterText;
    public Text playerCounterText;
    public Image killFeedImage;
    public Animation killFeedAnim;

    public Text midGameAlertText;
    public Animation midGameAlertAnim;

    public GameObject ingameInfoNoKeyHolder;
    public Text ingameInfoNoKeyText;

    public GameObject bossHealthBarHolder;
    public Image bossHealthBar;

    // Identifiers carry a tier digit 1-5; boss identifiers contain "Boss". The sprite lists are
    // indexed like the identifier lists.
    public List<string> enemyTypeIdentifiers;
    public List<string> bossTypeIdentifiers;
    public List<Sprite> enemyBodySprites;
    public List<Sprite> enemyHandSprites;
    public List<Sprite> bossBodySprites;
    public List<Sprite> bossHandSprites;


    //the running game

    public static bool gameOn;

    public static int currentRound;
    public static int totalAmountOfEnemiesThisRound;
    public static int wantedEnemyAmount;
    public static int killsThisGame;

    public static bool bossHasSpawned;
    public static int bossStartingHealth;
    public static int currentBossHealth;

    public static int currentPlayerHealth;
    public static int maxPlayerHealth;
    public static float invincibilityDuration;

    public static bool ableToExitTree;
    public static float movementSpeedX;
    public static float movementSpeedY;
    public static bool aiming;
    public static float aimX;
    public static float aimY;
    public static float playerFireRateCooldown;

    public static bool inAtree;
    // Multiplies the player's range; 1 outside a tree (at 0 every player shot would have no range).
    public static float currentRangeBonusFromTree = 1f;

    public bool dashing;
    public float doubleTapTimer;


    //tuning and state of the running game

    float playerSpeed = 3f;
    float invincibilityAfterHit = 0.5f;

    // Two presses 0.35 each reach the 0.45 dash threshold while at least 0.1 of the first remains,
    // so draining 1 per second gives a 0.25 s double tap window.
    float doubleTapDrainPerSecond = 1f;
    float dashSpeed = 12f;
    float dashDuration = 0.2f;
    float dashCooldown = 1f;
    float dashTimeLeft;
    float dashCooldownLeft;
    Vector2 dashDirection;

    // The player climbs a tree after standing still this long within this distance of it.
    float treeClimbDelay = 0.5f;
    float treeClimbDistance = 0.75f;
    float treeRangeBonus = 1.25f;
    float standingStillTime;

    // Enemies parachute in one by one, as AudioManager.PlanesAndParachutes times its sounds.
    float firstEnemySpawnDelay = 1.25f;
    float timeBetweenEnemySpawns = 0.25f;
    float enemySpawnTimer;
    List<string> enemiesToSpawn = new List<string>();
    int playersLeft;

    ///////////////////////////

    void Awake()
    {
        instance = this;

        //saved values first, other scripts read them from their Start
        LoadSavedProgress();
    }

    /// <summary>
    /// Runs in Start so that the other managers' instances are set. Save strings come first, then
    /// the saved gear and items, and only then anything that reads gear, marks or map access.
    /// </summary>
    void Start()
    {
        CreateSaveStrings();

        //saved gear and items
        CharacterManager.selectedHeadPieceIndex = PlayerPrefs.GetInt("SelectedHead");
        CharacterManager.selectedBodyPieceIndex = PlayerPrefs.GetInt("SelectedBody");
        CharacterManager.selectedLegPieceIndex = PlayerPrefs.GetInt("SelectedLeg");
        CharacterManager.highlightedHeadPieceIndex = CharacterManager.selectedHeadPieceIndex;
        CharacterManager.highlightedBodyPieceIndex = CharacterManager.selectedBodyPieceIndex;
        CharacterManager.highlightedLegPieceIndex = CharacterManager.selectedLegPieceIndex;
        ItemManager.instance.LoadSelectedItems();
        CharacterManager.instance.UpdateCurrentPieceModifierStrings();

        UpdateMenus();
        ShowMenu();

        // The tutorial hides the menu itself on its first phase.
        if (PlayerPrefs.GetInt("TutorialCompleted") != 1)
        {
            TutorialManager.instance.StartTutorial();
        }
    }

    void LoadSavedProgress()
    {
        currencyAmount = PlayerPrefs.GetInt(DataManager.moneySaveString);
        specialCurrencyAmount = PlayerPrefs.GetInt(DataManager.diamondSaveString);
        experienceAmount = PlayerPrefs.GetInt(DataManager.experienceSaveString);
        playerLevel = PlayerPrefs.GetInt(DataManager.playerLevelSaveString);

        grenadeAmount = PlayerPrefs.GetInt("GrenadeAmount");
        mineAmount = PlayerPrefs.GetInt("MineAmount");
        medkitsAmount = PlayerPrefs.GetInt("MedKitAmount");

        // A first launch starts the chest's full wait.
        chestTimeLeft = chestWaitTime;
        if (PlayerPrefs.HasKey("ChestTimer"))
        {
            chestTimeLeft = PlayerPrefs.GetInt("ChestTimer");
        }
        chestIsReady = chestTimeLeft <= 0;
    }

    /// <summary>
    /// Creates the strings that other scripts read by position, or pads them when their holder has
    /// grown; letters already saved are kept.
    /// </summary>
    void CreateSaveStrings()
    {
        // HasAccessToArea reads door 12 whatever the holder holds.
        WriteSaveString(true, "a", 0, "Map0doors", MapManager.instance.map0blocksHolder);
        PlayerPrefs.SetString("Map0doors", PadSaveString(PlayerPrefs.GetString("Map0doors"), "a", 13));

        // The length is the total shown in the silo marks alert, so one letter per mark.
        WriteSaveString(true, "a", 0, "Map0silos", MapManager.instance.map0siloMarksHolder);

        // Piece 0 of each gear type is owned from the start.
        WriteSaveString(true, "a", 0, "HeadOwnage", headPiecesListContentHolder);
        WriteSaveString(false, "b", 0, "HeadOwnage", headPiecesListContentHolder);
        WriteSaveString(true, "a", 0, "BodyOwnage", bodyPiecesListContentHolder);
        WriteSaveString(false, "b", 0, "BodyOwnage", bodyPiecesListContentHolder);
        WriteSaveString(true, "a", 0, "LegOwnage", legPiecesListContentHolder);
        WriteSaveString(false, "b", 0, "LegOwnage", legPiecesListContentHolder);

        // "a" is the 'none' mark.
        WriteSaveString(true, "a", 0, "HeadModifiers", headPiecesListContentHolder);
        WriteSaveString(true, "a", 0, "BodyModifiers", bodyPiecesListContentHolder);
        WriteSaveString(true, "a", 0, "LegModifiers", legPiecesListContentHolder);
    }

    /// <summary>
    /// With init, creates the string or pads it to the holder's child count with letter, keeping
    /// what is there. Without, writes letter at index, padding with "a" first if the string is
    /// short. The result is saved at once, so the caller can read it back in the same call.
    /// </summary>
    public void WriteSaveString(bool init, string letter, int index, string key, GameObject holder)
    {
        string saveString = PlayerPrefs.GetString(key);

        if (init)
        {
            saveString = PadSaveString(saveString, letter, holder.transform.childCount);
        }
        else
        {
            saveString = PadSaveString(saveString, "a", holder.transform.childCount);
            saveString = PadSaveString(saveString, "a", index + 1);
            saveString = saveString.Substring(0, index) + letter + saveString.Substring(index + 1);
        }

        PlayerPrefs.SetString(key, saveString);
    }

    string PadSaveString(string saveString, string letter, int length)
    {
        while (saveString.Length < length)
        {
            saveString += letter;
        }
        return saveString;
    }

    ///////////////////////////

    /// <summary>
    /// Refills every menu from the saved values; runs at launch and when returning from a game.
    /// </summary>
    void UpdateMenus()
    {
        //map with its doors and marks, keys
        MapManager.instance.UpdateCurrentMapHolders();
        MapManager.instance.UpdateMap(MapManager.selectedMapNumber, false);
        MapManager.instance.UpdateWorldSiloMarks();
        MapManager.instance.UpdateMenuKeyAmounts(0);

        //character
        CharacterManager.instance.UpdateCharacterList();
        CharacterManager.instance.UpdateMenuCharacterVisuals();
        CharacterManager.instance.UpdateWorldPlayerGraphics();
        CharacterManager.instance.UpdatePlayerAvatar();

        //items, weapons, progress path, shop
        ItemManager.instance.UpdateItemSelection();
        WeaponManager.instance.UpdateWeaponSelection();
        ProgressManager.instance.UpdateProgressPath();
        ShopManager.instance.UpdateShopSelection();

        HandleIapBoostIcons();
        HandleNewBalls();
        UpdateCurrencyTexts();
        UpdateIngameCollectedTexts();
        UpdateConsumableItemAmountsToStoreArsenal();
    }

    /// <summary>
    /// The menu with its level and currency bars; every game screen is closed.
    /// </summary>
    void ShowMenu()
    {
        menuHolder.SetActive(true);
        levelHolder.SetActive(true);
        currencyHolder.SetActive(true);
        ingameHolder.SetActive(false);
        endScreen.SetActive(false);
        purchaseScreen.SetActive(false);
        chestScreen.SetActive(false);
    }

    /// <summary>
    /// Per-frame menu work, called first in Update: list scrolling and the chest timer.
    /// </summary>
    void MenuUpdate()
    {
        if (iapScrollRectAdjustInProgress)
        {
            currentIapScrollRectX = EaseScrollRect(iapSelectionScrollRect, currentIapScrollRectX, wantedIapScrollRectX);
            iapScrollRectAdjustInProgress = currentIapScrollRectX != wantedIapScrollRectX;
        }
        if (itemScrollRectAdjustInProgress)
        {
            currentItemScrollRectX = EaseScrollRect(itemSelectionScrollRect, currentItemScrollRectX, wantedItemScrollRectX);
            itemScrollRectAdjustInProgress = currentItemScrollRectX != wantedItemScrollRectX;
        }
        if (progressScrollRectAdjustInProgress)
        {
            currentProgressScrollRectX = EaseScrollRect(progressSelectionScrollRect, currentProgressScrollRectX, wantedProgressScrollRectX);
            progressScrollRectAdjustInProgress = currentProgressScrollRectX != wantedProgressScrollRectX;
        }

        //chest timer
        if (!chestIsReady)
        {
            chestTimeLeft -= Time.deltaTime;
            if (chestTimeLeft <= 0)
            {
                chestTimeLeft = 0;
                chestIsReady = true;
                SaveChestTimer();
            }
        }
        UpdateChestTimerText();
    }

    /// <summary>
    /// Closes about 14% of the gap each frame, as the gear and unlock lists do, and lands exactly
    /// on the wanted position once it is close. WeaponManager eases its list with it too.
    /// </summary>
    public float EaseScrollRect(ScrollRect scrollRect, float current, float wanted)
    {
        current = Mathf.Lerp(current, wanted, Mathf.Sin(3f));
        if (Mathf.Abs(wanted - current) < 0.001f)
        {
            current = wanted;
        }
        scrollRect.horizontalNormalizedPosition = current;
        return current;
    }

    ///////////////////////////

    public void ModifyCurrency(int amount)
    {
        currencyAmount += amount;
        PlayerPrefs.SetInt(DataManager.moneySaveString, currencyAmount);
        UpdateCurrencyTexts();
    }

    /// <summary>
    /// Callers check the balance before passing a negative price, so it is applied as it is.
    /// </summary>
    public void ModifySpecialCurrency(int amount)
    {
        specialCurrencyAmount += amount;
        PlayerPrefs.SetInt(DataManager.diamondSaveString, specialCurrencyAmount);
        UpdateCurrencyTexts();
    }

    /// <summary>
    /// Exactly the coins picked up; doubling happens when the game's coins are banked.
    /// </summary>
    public void ModifyCurrencyThisGame(int amount, string source)
    {
        currencyThisGame += amount;
        UpdateIngameCollectedTexts();
    }

    public void ModifySpecialCurrencyThisGame(int amount, string source)
    {
        specialCurrencyThisGame += amount;
        UpdateIngameCollectedTexts();
    }

    public void ModifyExperienceThisGame(int amount, string source)
    {
        experienceThisGame += amount;
        UpdateIngameCollectedTexts();
    }

    /// <summary>
    /// Adds banked experience; each level reached is queued for the unlock walkthrough while the
    /// progress path has a reward for it.
    /// </summary>
    void AddExperience(int amount)
    {
        experienceAmount += amount;
        while (experienceAmount >= RequestExperienceForNextLevel())
        {
            experienceAmount -= RequestExperienceForNextLevel();
            playerLevel++;
            if (playerLevel < ProgressManager.instance.levelRewardIdentifiers.Count)
            {
                ProgressManager.instance.AddLevelToUnlocs(playerLevel);
            }
        }
        PlayerPrefs.SetInt(DataManager.experienceSaveString, experienceAmount);
        PlayerPrefs.SetInt(DataManager.playerLevelSaveString, playerLevel);
        UpdateCurrencyTexts();
    }

    /// <summary>
    /// 100 experience for level 2, 200 more for level 3, and so on.
    /// </summary>
    int RequestExperienceForNextLevel()
    {
        return 100 * (playerLevel + 1);
    }

    void UpdateCurrencyTexts()
    {
        currencyText.text = currencyAmount + "";
        specialCurrencyText.text = specialCurrencyAmount + "";
        levelText.text = (playerLevel + 1) + "";
        experienceText.text = experienceAmount + "/" + RequestExperienceForNextLevel();
    }

    /// <summary>
    /// Also called by StartGame, which zeroes the game's amounts.
    /// </summary>
    void UpdateIngameCollectedTexts()
    {
        ingameCurrencyText.text = currencyThisGame + "";
        ingameSpecialCurrencyText.text = specialCurrencyThisGame + "";
        ingameExperienceText.text = experienceThisGame + "";
    }

    ///////////////////////////

    /// <summary>
    /// type is "MedKit", "Grenade" or "Mine"; the caller refreshes its own view.
    /// </summary>
    public void ConsumeItem(string type, int amount)
    {
        if (type == "MedKit")
        {
            medkitsAmount += amount;
            PlayerPrefs.SetInt("MedKitAmount", medkitsAmount);
        }
        if (type == "Grenade")
        {
            grenadeAmount += amount;
            PlayerPrefs.SetInt("GrenadeAmount", grenadeAmount);
        }
        if (type == "Mine")
        {
            mineAmount += amount;
            PlayerPrefs.SetInt("MineAmount", mineAmount);
        }
    }

    public void UpdateConsumableItemAmountsToStoreArsenal()
    {
        storeGrenadeAmountText.text = grenadeAmount + "";
        storeMineAmountText.text = mineAmount + "";
        storeMedkitAmountText.text = medkitsAmount + "";
    }

    ///////////////////////////

    /// <summary>
    /// Ends the game once: hits that keep coming after death find gameOn false and return. Banks
    /// what the game collected, saves the best round and the kills, then shows the end screen and,
    /// when anything was unlocked, the unlock walkthrough over it.
    /// </summary>
    public void EndGameForNow()
    {
        if (!gameOn)
        {
            return;
        }
        gameOn = false;
        aiming = false;
        moveStick.ResetStick();
        aimStick.ResetStick();

        //bank coins, diamonds and experience
        int bankedCurrency = currencyThisGame;
        if (PlayerPrefs.GetInt("HasPurchasedDoubleCoins") == 1)
        {
            bankedCurrency *= 2;
        }
        int bankedExperience = experienceThisGame;
        if (PlayerPrefs.GetInt("HasPurchasedDoubleXp") == 1)
        {
            bankedExperience *= 2;
        }
        ModifyCurrency(bankedCurrency);
        ModifySpecialCurrency(specialCurrencyThisGame);
        AddExperience(bankedExperience);

        // The best round counts rounds survived, so dying in round 4 survives 3; each round beyond
        // the old best is queued for its reward.
        int roundsSurvived = currentRound - 1;
        int oldHiscore = PlayerPrefs.GetInt(DataManager.hiscoreSaveString);
        for (int round = oldHiscore + 1; round <= roundsSurvived && round <= ProgressManager.instance.roundRewardIdentifiers.Count; round++)
        {
            ProgressManager.instance.AddRoundToUnlocs(round);
        }
        if (roundsSurvived > oldHiscore)
        {
            PlayerPrefs.SetInt(DataManager.hiscoreSaveString, roundsSurvived);
        }
        int hiscore = PlayerPrefs.GetInt(DataManager.hiscoreSaveString);

        //lifetime kills for the leaderboard
        PlayerPrefs.SetInt(DataManager.KillsSFS, PlayerPrefs.GetInt(DataManager.KillsSFS) + killsThisGame);

        //end screen
        ingameHolder.SetActive(false);
        endScreen.SetActive(true);
        endScreenRoundText.text = currentRound + "";
        endScreenKillsText.text = killsThisGame + "";
        endScreenCurrencyText.text = bankedCurrency + "";
        endScreenExperienceText.text = bankedExperience + "";

        SocialManager.instance.HandleLeaderboards("Hiscore", hiscore);
        SocialManager.instance.HandleLeaderboards("Kills", killsThisGame);
        SocialManager.instance.HandleLeaderboards("Level", playerLevel + 1);
        SocialManager.instance.HandleAchievements("Hiscore", hiscore);
        SocialManager.instance.HandleAchievements("Kills", killsThisGame);
        SocialManager.instance.DoLoadLeaderboard();
        DataManager.instance.AddToAnalytics(currentRound, "RoundReached");

        ShopManager.instance.SetRandomEndScreenMonetisationAd();

        AudioManager.instance.GameOverSound();
        AudioManager.instance.EndScreenAudio();

        if (ProgressManager.instance.waitingUnlockStrings.Count > 0)
        {
            ProgressManager.instance.ShowUnlockPath();
        }
    }

    /// <summary>
    /// Back to the menu: the world is cleared and the menus show the new values.
    /// </summary>
    public void CloseEndScreen()
    {
        ClearWorld();
        ShowMenu();

        // Game-time icons do not outlive the game.
        castleBoostIcon.SetActive(false);
        crateBoostIcon.SetActive(false);

        UpdateMenus();

        AudioManager.instance.ReturnToMenuSound();
        AudioManager.instance.ResetMusic("Normal");
    }

    /// <summary>
    /// "Purchase": a door's key is missing mid-game. Time stops until the purchase screen closes
    /// (Update); gameOn stays true, so the world's key markers update when a key arrives.
    /// </summary>
    public void PauseGame(string reason)
    {
        if (reason == "Purchase")
        {
            AudioManager.instance.PauseSound();
            Time.timeScale = 0;
        }
    }

    ///////////////////////////

    /// <summary>
    /// Opens the purchase screen and turns the reason into the id the Buy button handles: slot
    /// reasons become the slot to buy, "ItemSlot" and "WeaponSlot" the next slot not yet open.
    /// </summary>
    public void OpenPurchaseScreen(string reason)
    {
        string id = reason;

        if (reason.StartsWith("ItemSlot"))
        {
            if (reason.Length > 8)
            {
                id = "Item" + reason.Substring(8);
            }
            else if (!ItemManager.instance.HasAccessToItemSlot(2))
            {
                id = "Item2";
            }
            else if (!ItemManager.instance.HasAccessToItemSlot(3))
            {
                id = "Item3";
            }
            else
            {
                id = "Item4";
            }
        }
        if (reason.StartsWith("WeaponSlot"))
        {
            if (!WeaponManager.instance.HasAccessToWeaponSlot(2))
            {
                id = "Weapon2";
            }
            else if (!WeaponManager.instance.HasAccessToWeaponSlot(3))
            {
                id = "Weapon3";
            }
            else
            {
                id = "Weapon4";
            }
        }

        currentItemSelectedForPurchaseScreen = id;

        //what is on offer, and its price
        string title = id;
        string price = ShopManager.instance.RequestPriceWithItemId(id);
        if (id == "Diamonds10")
        {
            title = adSpecialCurrencyReward + " diamonds";
            price = "watch ad";
        }
        if (id.StartsWith("Key"))
        {
            int keyTier = 0;
            int.TryParse(id.Substring(3), out keyTier);
            title = "tier " + keyTier + " key";
            price = "5 tier " + (keyTier - 1) + " keys";
            if (keyTier == 1)
            {
                price = "watch ad";
            }
        }
        if (id.StartsWith("Item"))
        {
            title = "item slot " + id.Substring(4);
        }
        if (id.StartsWith("Weapon"))
        {
            title = "weapon slot " + id.Substring(6);
        }
        if (id == "DoubleCoins")
        {
            title = "double coins";
        }
        if (id == "DoubleXp")
        {
            title = "double XP";
        }
        purchaseScreenTitleText.text = title;
        purchaseScreenPriceText.text = price;

        purchaseScreen.SetActive(true);
    }

    /// <summary>
    /// A rewarded ad can be shown right now.
    /// </summary>
    public bool RequestAdAvailability()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// A rewarded ad whose result goes to resultCallback, or the error sound when none is ready.
    /// </summary>
    void ShowRewardedAd(System.Action<ShowResult> resultCallback)
    {
        if (RequestAdAvailability())
        {
            Advertisement.Show(adPlacement, new ShowOptions { resultCallback = resultCallback });
        }
        else
        {
            AudioManager.instance.ErrorSound2();
        }
    }

    public void ShowAdForDiamonds()
    {
        ShowRewardedAd(HandleDiamondAdResult);
    }

    void HandleDiamondAdResult(ShowResult result)
    {
        // Only a finished ad pays; a skipped or failed one leaves the screen open.
        if (result == ShowResult.Finished)
        {
            ModifySpecialCurrency(adSpecialCurrencyReward);
            AudioManager.instance.CollectDiamondSound();
            purchaseScreen.SetActive(false);
        }
    }

    public void ShowAdForKey()
    {
        ShowRewardedAd(HandleKeyAdResult);
    }

    void HandleKeyAdResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            MapManager.instance.ModifyKeyAmount(1, 1);
            MapManager.instance.UpdateMenuKeyAmounts(1);
            if (gameOn)
            {
                MapManager.instance.UpdateIngameKeyAmounts();
            }
            AudioManager.instance.KeyPickUpSound();
            purchaseScreen.SetActive(false);
        }
    }

    ///////////////////////////

    /// <summary>
    /// Cheap enough for every menu click: one saved number.
    /// </summary>
    public void SaveChestTimer()
    {
        PlayerPrefs.SetInt("ChestTimer", (int)chestTimeLeft);
    }

    /// <summary>
    /// A ready chest opens for free and starts its wait again; before that an ad opens it.
    /// </summary>
    public void OpenChestScreen()
    {
        if (chestIsReady)
        {
            chestIsReady = false;
            chestTimeLeft = chestWaitTime;
            SaveChestTimer();
            OpenChest();
        }
        else
        {
            ShowRewardedAd(HandleChestAdResult);
        }
    }

    void HandleChestAdResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            OpenChest();
        }
    }

    void OpenChest()
    {
        ModifyCurrency(chestCurrencyReward);
        ModifySpecialCurrency(chestSpecialCurrencyReward);
        chestRewardText.text = "+" + chestCurrencyReward + " coins +" + chestSpecialCurrencyReward + " diamonds";
        chestScreen.SetActive(true);
        AudioManager.instance.ChestOpeningSounds();
        StartCoroutine(CloseChestScreenAfterDelay());
    }

    /// <summary>
    /// The screen stays for the opening sounds, which end at 1.85 s.
    /// </summary>
    IEnumerator CloseChestScreenAfterDelay()
    {
        yield return new WaitForSeconds(3f);
        chestScreen.SetActive(false);
    }

    void UpdateChestTimerText()
    {
        if (chestIsReady)
        {
            chestTimerText.text = "READY";
        }
        else
        {
            int secondsLeft = (int)chestTimeLeft;
            chestTimerText.text = (secondsLeft / 60) + ":" + (secondsLeft % 60).ToString("00");
        }
    }

    ///////////////////////////

    /// <summary>
    /// Fits the sprite into a w x h box keeping its aspect; without a sprite the image takes the box.
    /// </summary>
    public void FixImageSize(Image image, float width, float height)
    {
        Vector2 size = new Vector2(width, height);
        if (image.sprite != null && image.sprite.rect.width > 0 && image.sprite.rect.height > 0)
        {
            float scale = Mathf.Min(width / image.sprite.rect.width, height / image.sprite.rect.height);
            size = new Vector2(image.sprite.rect.width * scale, image.sprite.rect.height * scale);
        }
        image.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// One ball per menu button with the count of unseen unlocks; gear pieces and marks share the
    /// character button.
    /// </summary>
    public void HandleNewBalls()
    {
        newWeaponsBall.SetActive(newWeaponsGlobal > 0);
        newWeaponsBallText.text = newWeaponsGlobal + "";

        newItemsBall.SetActive(newItemsGlobal > 0);
        newItemsBallText.text = newItemsGlobal + "";

        int newCharacterThings = newGearPiecesGlobal + newModifiersGlobal;
        newCharacterBall.SetActive(newCharacterThings > 0);
        newCharacterBallText.text = newCharacterThings + "";
    }

    /// <summary>
    /// One icon per bought boost, read from the purchase flags.
    /// </summary>
    public void HandleIapBoostIcons()
    {
        doubleCoinsBoostIcon.SetActive(PlayerPrefs.GetInt("HasPurchasedDoubleCoins") == 1);
        doubleXpBoostIcon.SetActive(PlayerPrefs.GetInt("HasPurchasedDoubleXp") == 1);
    }

    /// <summary>
    /// id is "CastleEntry"/"CastleExit" or "Crate1spawn"/"Crate1despawn".
    /// </summary>
    public void HandleSpecificBoostIcon(string id)
    {
        if (id == "CastleEntry")
        {
            castleBoostIcon.SetActive(true);
            AudioManager.instance.IngameBoostPopSound();
        }
        if (id == "CastleExit")
        {
            castleBoostIcon.SetActive(false);
        }
        if (id == "Crate1spawn")
        {
            crateBoostIcon.SetActive(true);
            AudioManager.instance.IngameBoostPopSound();
        }
        if (id == "Crate1despawn")
        {
            crateBoostIcon.SetActive(false);
        }
    }

    /// <summary>
    /// type is "Weapon" or "Item". Called again each time an entry is centred.
    /// </summary>
    public void ActivateSmallGuide(string type)
    {
        if (type == "Weapon")
        {
            weaponSmallGuide.SetActive(true);
        }
        if (type == "Item")
        {
            itemSmallGuide.SetActive(true);
        }
    }

    public void DeactivateSmallGuide(string type)
    {
        if (type == "Weapon")
        {
            weaponSmallGuide.SetActive(false);
        }
        if (type == "Item")
        {
            itemSmallGuide.SetActive(false);
        }
    }

    ///////////////////////////

    void Update()
    {
        // The purchase screen that paused the game is closed, by whichever button or purchase.
        if (Time.timeScale == 0 && !purchaseScreen.activeSelf)
        {
            Time.timeScale = 1;
            AudioManager.instance.ResumeSound();
        }

        MenuUpdate();

        if (gameOn)
        {
            MovePlayer();
            TurnPlayer();
            HandleFiring();
            HandleTimers();
            HandleTrees();
            SpawnWaitingEnemies();
        }
    }

    ///////////////////////////

    /// <summary>
    /// Resets the game's state and starts round 1. While the tutorial is on, the player stays where
    /// the tutorial put it and no enemies come; calling it again simply starts over.
    /// </summary>
    public void StartGame()
    {
        ClearWorld();

        currentRound = 1;
        killsThisGame = 0;
        currencyThisGame = 0;
        specialCurrencyThisGame = 0;
        experienceThisGame = 0;
        bossHasSpawned = false;
        bossStartingHealth = 0;
        currentBossHealth = 0;

        // Armour of the equipped gear plus the gear's "Health" boost.
        maxPlayerHealth = CharacterManager.instance.RequestCurrentBaseHealth() + (int)CharacterManager.instance.RequestCurrentBoostFromGear("Health");
        currentPlayerHealth = maxPlayerHealth;
        // The tutorial's Heal step needs room for its medkit.
        if (TutorialManager.tutorialIsOn)
        {
            currentPlayerHealth = maxPlayerHealth - 1;
        }
        invincibilityDuration = 0;

        movementSpeedX = 0;
        movementSpeedY = 0;
        playerFireRateCooldown = 0;
        dashing = false;
        doubleTapTimer = 0;
        dashTimeLeft = 0;
        dashCooldownLeft = 0;
        standingStillTime = 0;
        if (inAtree)
        {
            PlayerScript.instance.ChangePlayerLayer("Player");
        }
        inAtree = false;
        ableToExitTree = true;
        currentRangeBonusFromTree = 1f;

        LootManager.preLootsActive = 0;

        gameOn = true;

        // Map holders, silo marks, key markers at the doors and the trees of the open areas.
        MapManager.instance.UpdateCurrentMapHolders();
        MapManager.instance.UpdateWorldSiloMarks();
        MapManager.instance.ShowHasKeyWorlds();
        foreach (Transform tree in MapManager.instance.currentAllTreesHolder.transform)
        {
            tree.gameObject.SetActive(MapManager.instance.HasAccessToTree(tree.gameObject));
        }

        CharacterManager.instance.UpdateWorldPlayerGraphics();
        WeaponManager.instance.PrepareWeaponsForGame();

        if (!TutorialManager.tutorialIsOn)
        {
            playerHolder.transform.position = MapManager.instance.RequestPlayerSpawnPosition();
            AudioManager.instance.PlayerSpawnSound();
            AudioManager.instance.PlayerLandSound();
        }
        AudioManager.instance.ResetMusic("Action");

        PlanRound();

        // The 0 branch of SetNewTargets only runs after orderGlobalInt is set to -1.
        RoundProgressManager.orderGlobalInt = -1;
        RoundProgressManager.instance.SetNewTargets();

        if (!TutorialManager.tutorialIsOn)
        {
            AudioManager.instance.PlanesAndParachutes();
        }

        // The in-game screen replaces the menus, as the tutorial does.
        menuHolder.SetActive(false);
        levelHolder.SetActive(false);
        currencyHolder.SetActive(false);
        ingameHolder.SetActive(true);

        UpdatePlayerHealthText();
        UpdatePlayerHealthBar();
        UpdateBossHealthBarColor();
        HandleKillCounter();
        UpdateIngameCollectedTexts();
        HideIngameInfo("NoKey");
    }

    /// <summary>
    /// Deactivates enemies, ammo, loot, mines, grenades and crates, and drops enemies still waiting
    /// to spawn.
    /// </summary>
    void ClearWorld()
    {
        enemiesToSpawn.Clear();

        foreach (Transform entry in enemyPoolHolder.transform)
        {
            entry.gameObject.SetActive(false);
        }
        foreach (Transform ammo in ammoPoolHolder.transform)
        {
            ammo.gameObject.SetActive(false);
        }
        foreach (Transform grenade in GrenadeManager.instance.grenadeHolder.transform)
        {
            grenade.gameObject.SetActive(false);
        }

        LootManager.instance.DisableAllLoot();
        LootManager.instance.DisableCrates();
        MineManager.instance.DisableMines();
    }

    /// <summary>
    /// Called from inside the round's last kill, so it only plans the enemies; they spawn later from
    /// inactive pool entries and never reuse the calling enemy.
    /// </summary>
    public void NewRound()
    {
        currentRound++;

        PlanRound();
        RoundProgressManager.instance.SetNewTargets();

        AudioManager.instance.NewRoundSound();
        AudioManager.instance.PlanesAndParachutes();
        LootManager.instance.SetUpNewAirDrop();
        LootManager.instance.SpawnPreLoot(3);
    }

    /// <summary>
    /// Chooses this round's enemies and sets the round totals. Round r brings 2 + r enemies (at most
    /// one per pool entry), of tiers up to 1 + (r - 1) / 3; every fifth round the last one is a boss.
    /// The tutorial has no enemies.
    /// </summary>
    void PlanRound()
    {
        enemiesToSpawn.Clear();

        if (!TutorialManager.tutorialIsOn)
        {
            int amount = 2 + currentRound;
            if (amount > enemyPoolHolder.transform.childCount)
            {
                amount = enemyPoolHolder.transform.childCount;
            }

            int maxTier = 1 + (currentRound - 1) / 3;
            List<string> available = new List<string>();
            foreach (string identifier in enemyTypeIdentifiers)
            {
                if (TierOfIdentifier(identifier) <= maxTier)
                {
                    available.Add(identifier);
                }
            }
            if (available.Count == 0)
            {
                available.AddRange(enemyTypeIdentifiers);
            }

            for (int i = 0; i < amount; i++)
            {
                enemiesToSpawn.Add(available[Random.Range(0, available.Count)]);
            }

            if (currentRound % 5 == 0 && bossTypeIdentifiers.Count > 0 && amount > 0)
            {
                // Round 5 brings the first boss of the list, round 10 the second, and so on.
                enemiesToSpawn[amount - 1] = bossTypeIdentifiers[(currentRound / 5 - 1) % bossTypeIdentifiers.Count];
            }
        }

        totalAmountOfEnemiesThisRound = enemiesToSpawn.Count;
        wantedEnemyAmount = enemiesToSpawn.Count;

        int totalHealth = 0;
        foreach (string identifier in enemiesToSpawn)
        {
            totalHealth += EnemyHealth(identifier);
        }
        RoundProgressManager.totalHealthOfThisRound = totalHealth;
        RoundProgressManager.killedHealthOfThisRound = 0;

        enemySpawnTimer = firstEnemySpawnDelay;

        playersLeft = enemiesToSpawn.Count;
        playerCounterText.text = playersLeft + "";
    }

    void SpawnWaitingEnemies()
    {
        if (enemiesToSpawn.Count > 0)
        {
            enemySpawnTimer -= Time.deltaTime;
            // When every pool entry is busy (dead enemies still walking to an exit), it retries
            // next frame.
            if (enemySpawnTimer <= 0 && SpawnEnemy(enemiesToSpawn[0]))
            {
                enemiesToSpawn.RemoveAt(0);
                enemySpawnTimer = timeBetweenEnemySpawns;
            }
        }
    }

    /// <summary>
    /// Takes the first inactive pool entry and resets its enemy with stats from the tier digit and the
    /// round. Returns false when no entry is free.
    /// </summary>
    bool SpawnEnemy(string identifier)
    {
        foreach (Transform entry in enemyPoolHolder.transform)
        {
            if (!entry.gameObject.activeInHierarchy)
            {
                entry.gameObject.SetActive(true);
                EnemyScript enemy = entry.GetChild(0).GetComponent<EnemyScript>();

                int tier = TierOfIdentifier(identifier);
                bool boss = identifier.Contains("Boss");

                float speed = 1.5f + 0.05f * currentRound;
                if (speed > 3f)
                {
                    speed = 3f;
                }
                float fireRate = 1.6f - 0.05f * currentRound;
                if (fireRate < 0.5f)
                {
                    fireRate = 0.5f;
                }
                float range = 3f + 0.5f * tier;
                float bulletSpeed = 5f + 0.5f * tier;
                int damage = tier;

                Sprite body;
                Sprite hand;
                if (boss)
                {
                    range += 1f;
                    damage += 1;
                    int index = bossTypeIdentifiers.IndexOf(identifier);
                    body = SpriteAt(bossBodySprites, index);
                    hand = SpriteAt(bossHandSprites, index);
                }
                else
                {
                    int index = enemyTypeIdentifiers.IndexOf(identifier);
                    body = SpriteAt(enemyBodySprites, index);
                    hand = SpriteAt(enemyHandSprites, index);
                }

                // A reused enemy still shows its death pose.
                enemy.enemyHandAnimator.SetInteger("State", 0);
                enemy.ResetEnemy(EnemyHealth(identifier), speed, range, fireRate, bulletSpeed, damage, 0, tier, body, hand, identifier);

                if (boss)
                {
                    UpdateBossHealthBarColor();
                }
                return true;
            }
        }
        return false;
    }

    int EnemyHealth(string identifier)
    {
        int health = 2 + 2 * TierOfIdentifier(identifier) + currentRound;
        if (identifier.Contains("Boss"))
        {
            health *= 8;
        }
        return health;
    }

    /// <summary>
    /// The first digit 1-5 in the identifier, e.g. "Soldier3" gives 3; 1 when there is none.
    /// </summary>
    int TierOfIdentifier(string identifier)
    {
        foreach (char c in identifier)
        {
            int tier = 0;
            int.TryParse(c.ToString(), out tier);
            if (tier >= 1 && tier <= 5)
            {
                return tier;
            }
        }
        return 1;
    }

    Sprite SpriteAt(List<Sprite> sprites, int index)
    {
        if (index >= 0 && index < sprites.Count)
        {
            return sprites[index];
        }
        return null;
    }

    /// <summary>
    /// A random enemy spawn point of the current map, preferring points more than 5 units from the
    /// player.
    /// </summary>
    public Vector2 RequestRandomSpawnPoint()
    {
        GameObject spawnPointsHolder = MapManager.instance.map0masterHolder.GetComponent<MapScript>().enemySpawnPointsHolder;
        if (MapManager.selectedMapNumber == 1)
        {
            spawnPointsHolder = MapManager.instance.map1masterHolder.GetComponent<MapScript>().enemySpawnPointsHolder;
        }

        List<Transform> farPoints = new List<Transform>();
        foreach (Transform point in spawnPointsHolder.transform)
        {
            if (Vector2.Distance(point.position, playerHolder.transform.position) > 5f)
            {
                farPoints.Add(point);
            }
        }
        if (farPoints.Count == 0)
        {
            farPoints.Add(spawnPointsHolder.transform.GetChild(Random.Range(0, spawnPointsHolder.transform.childCount)));
        }

        return farPoints[Random.Range(0, farPoints.Count)].position;
    }

    ///////////////////////////

    void MovePlayer()
    {
        Vector3 position = playerHolder.transform.position;
        float deltaX = movementSpeedX * playerSpeed * Time.deltaTime;
        float deltaY = movementSpeedY * playerSpeed * Time.deltaTime;

        // The dash replaces the stick's movement while it lasts.
        if (dashing)
        {
            deltaX = dashDirection.x * dashSpeed * Time.deltaTime;
            deltaY = dashDirection.y * dashSpeed * Time.deltaTime;
        }

        playerHolder.transform.position = new Vector2(position.x + deltaX, position.y + deltaY);
    }

    void TurnPlayer()
    {
        // The circle shows the reach of the weapon in hand, for a sprite of diameter 1.
        float reach = WeaponManager.currentWeaponRange * currentRangeBonusFromTree * 2f;
        rangeRadiusCircleSr.transform.localScale = new Vector2(reach, reach);

        // The tutorial allows turning from its "Shoot" phase on.
        if (TutorialManager.tutorialIsOn && !TutorialManager.tutorialTurningEnabled)
        {
            return;
        }

        if (aimX != 0 || aimY != 0)
        {
            // The graphics face their local up, so the angle is taken from up rather than right.
            float angle = Mathf.Atan2(aimY, aimX) * Mathf.Rad2Deg - 90f;
            playerGraphicsHolder.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Each move-stick press adds 0.35 to doubleTapTimer and a second press within 0.25 s calls this.
    /// The player moves fast along the stick's direction for a moment; refused before the tutorial
    /// reaches its dash phase and while the last dash is cooling down.
    /// </summary>
    public void Dash(Vector2 direction, string source)
    {
        doubleTapTimer = 0;

        if (TutorialManager.tutorialIsOn && !TutorialManager.tutorialDashingEnabled)
        {
            return;
        }
        if (!gameOn || dashing || dashCooldownLeft > 0)
        {
            return;
        }

        // Every dash covers the same distance, however far the stick is pushed.
        Vector3 direction3 = direction;
        if (direction3.magnitude > 0)
        {
            direction3 = direction3.normalized;
        }
        dashDirection = direction3;

        dashing = true;
        dashTimeLeft = dashDuration;
        dashCooldownLeft = dashDuration + dashCooldown;

        AudioManager.instance.DashSound();
        TutorialManager.instance.Dashed();
    }

    void HandleTimers()
    {
        if (invincibilityDuration > 0)
        {
            invincibilityDuration -= Time.deltaTime;
        }

        if (doubleTapTimer > 0)
        {
            doubleTapTimer -= doubleTapDrainPerSecond * Time.deltaTime;
            if (doubleTapTimer < 0)
            {
                doubleTapTimer = 0;
            }
        }

        if (dashing)
        {
            dashTimeLeft -= Time.deltaTime;
            if (dashTimeLeft <= 0)
            {
                dashing = false;
            }
        }

        if (dashCooldownLeft > 0)
        {
            dashCooldownLeft -= Time.deltaTime;
            if (dashCooldownLeft <= 0)
            {
                AudioManager.instance.DashReadySound();
            }
        }
    }

    /// <summary>
    /// Standing still under an accessible tree climbs it; the next move-stick press sets
    /// ableToExitTree and the player climbs down.
    /// </summary>
    void HandleTrees()
    {
        if (inAtree)
        {
            if (ableToExitTree)
            {
                inAtree = false;
                currentRangeBonusFromTree = 1f;
                PlayerScript.instance.ChangePlayerLayer("Player");
                standingStillTime = 0;
            }
            return;
        }

        if (movementSpeedX != 0 || movementSpeedY != 0 || dashing)
        {
            standingStillTime = 0;
            return;
        }

        standingStillTime += Time.deltaTime;
        if (standingStillTime < treeClimbDelay)
        {
            return;
        }

        foreach (Transform tree in MapManager.instance.currentAllTreesHolder.transform)
        {
            if (tree.gameObject.activeInHierarchy && Vector2.Distance(tree.position, playerHolder.transform.position) < treeClimbDistance)
            {
                ClimbTree(tree.gameObject);
                break;
            }
        }
    }

    void ClimbTree(GameObject tree)
    {
        inAtree = true;
        // The stick stops writing the movement until the next press, so it is zeroed here.
        ableToExitTree = false;
        movementSpeedX = 0;
        movementSpeedY = 0;
        currentRangeBonusFromTree = treeRangeBonus;

        playerHolder.transform.position = new Vector2(tree.transform.position.x, tree.transform.position.y);
        PlayerScript.instance.ChangePlayerLayer("OnTopOfTree");
        BirdsScript.instance.ScareBirdsFromTree(tree);
        AudioManager.instance.TreeClimbSound();
    }

    ///////////////////////////

    void HandleFiring()
    {
        if (playerFireRateCooldown > 0)
        {
            playerFireRateCooldown -= Time.deltaTime;
        }

        // Semi-automatic weapons (and grenade mode, which WeaponManager reports as semi-automatic)
        // fire on the stick's release instead.
        if (aiming && playerFireRateCooldown <= 0 && WeaponManager.currentWeaponFireRateType != WeaponManager.WeaponFireRate.SemiAutomatic)
        {
            PlayerFire();
            playerFireRateCooldown = WeaponManager.currentWeaponTimeBetweenShots;
        }
    }

    /// <summary>
    /// One shot of the weapon in hand from the barrel; in grenade mode (-10) a grenade throw instead.
    /// </summary>
    public void PlayerFire()
    {
        if (!gameOn)
        {
            return;
        }

        // WeaponManager spends one round of the hand weapon; false when the weapon is empty (it
        // plays the no-ammo sound) or in grenade mode (-10), where it throws a grenade through
        // GrenadeManager, spends one with ConsumeItem("Grenade", -1) and no bullet flies.
        if (!WeaponManager.instance.SpendAmmo())
        {
            return;
        }

        AmmoScript ammo = TakeAmmoAt(playerBarrel.transform.position, playerBarrel.transform.eulerAngles.z);
        if (ammo != null)
        {
            // Player ammo takes its range, speed and damage from WeaponManager's current weapon.
            ammo.ResetAmmo(0, 0, 0, false, playerHolder, false, false, false, playerBarrel);
        }

        AudioManager.instance.ShootingSound(WeaponManager.currentWeaponInHand);
    }

    /// <summary>
    /// arg 3 and 4 as EnemyScript passes them: (false, true).
    /// </summary>
    public void EnemyFire(GameObject barrel, GameObject shooter, bool luckyAmmo, bool enemyAmmo, float range, float bulletSpeed, int damage, int enemyType, int enemyTypeNumber, bool boss)
    {
        AmmoScript ammo = TakeAmmoAt(barrel.transform.position, barrel.transform.eulerAngles.z);
        if (ammo != null)
        {
            ammo.ResetAmmo(range, bulletSpeed, damage, enemyAmmo, shooter, false, false, luckyAmmo, barrel);
        }

        // The shot sounds are listed like the identifiers: enemyWeaponSounds by enemy type number,
        // bossWeaponSounds by boss number.
        if (boss)
        {
            AudioManager.instance.BossShootingSound(enemyTypeNumber);
        }
        else
        {
            AudioManager.instance.EnemyShootingSound(enemyTypeNumber);
        }
    }

    public void GrenadeFire(int amount, GameObject source)
    {
        FireFragments(amount, source, false, true);
    }

    public void MineFire(int amount, GameObject source)
    {
        FireFragments(amount, source, true, false);
    }

    /// <summary>
    /// Fragments leave the source evenly spread around it, e.g. 10 fragments 36 degrees apart.
    /// </summary>
    void FireFragments(int amount, GameObject source, bool mine, bool grenade)
    {
        for (int i = 0; i < amount; i++)
        {
            AmmoScript ammo = TakeAmmoAt(source.transform.position, i * 360f / amount);
            if (ammo != null)
            {
                // The source stands in for the barrel; the mine and grenade values override the range.
                ammo.ResetAmmo(0, 0, 0, false, source, mine, grenade, false, source);
            }
        }
    }

    /// <summary>
    /// Activates the first free ammo of the pool at that position, flying along that z angle. Null
    /// when all ammo is in flight.
    /// </summary>
    AmmoScript TakeAmmoAt(Vector3 position, float angle)
    {
        foreach (Transform ammo in ammoPoolHolder.transform)
        {
            if (!ammo.gameObject.activeInHierarchy)
            {
                ammo.position = new Vector2(position.x, position.y);
                ammo.rotation = Quaternion.Euler(0, 0, angle);
                ammo.gameObject.SetActive(true);
                return ammo.GetComponent<AmmoScript>();
            }
        }
        return null;
    }

    ///////////////////////////

    public void ResetInvincibilityTimeAfterHit()
    {
        invincibilityDuration = invincibilityAfterHit;
    }

    /// <summary>
    /// Turns the damage indicator around the player toward the attacker.
    /// </summary>
    public void InsertDamageDirection(Vector3 sourcePosition)
    {
        Vector3 direction = sourcePosition - playerHolder.transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;

        damageDirectionAnim.transform.position = playerHolder.transform.position;
        damageDirectionAnim.transform.rotation = Quaternion.Euler(0, 0, angle);
        damageDirectionAnim.Stop();
        damageDirectionAnim.Play();
    }

    public void UpdatePlayerHealthText()
    {
        playerHealthText.text = currentPlayerHealth + "";
    }

    public void UpdatePlayerHealthBar()
    {
        float fraction = 0;
        if (maxPlayerHealth > 0)
        {
            fraction = currentPlayerHealth / (float)maxPlayerHealth;
        }
        playerHealthBar.transform.localScale = new Vector2(fraction, 1f);
        playerHealthBar.color = HealthColor(fraction);
    }

    /// <summary>
    /// Shows the boss bar while a boss lives, scaled and coloured by its health fraction.
    /// </summary>
    public void UpdateBossHealthBarColor()
    {
        float fraction = 0;
        if (bossStartingHealth > 0)
        {
            fraction = currentBossHealth / (float)bossStartingHealth;
        }
        bossHealthBarHolder.SetActive(currentBossHealth > 0);
        bossHealthBar.transform.localScale = new Vector2(fraction, 1f);
        bossHealthBar.color = HealthColor(fraction);
    }

    /// <summary>
    /// Above 0.75 green, above 0.5 yellow, above 0.25 orange, otherwise red, as the enemies' bars.
    /// </summary>
    Color HealthColor(float fraction)
    {
        if (fraction > 0.75f)
        {
            return greenHealthColor;
        }
        if (fraction > 0.50f)
        {
            return yellowHealthColor;
        }
        if (fraction > 0.25f)
        {
            return orangeHealthColor;
        }
        return redHealthColor;
    }

    ///////////////////////////

    /// <summary>
    /// Shows the weapon of the last kill: -10 a grenade, -11 a mine, otherwise the weapon's sprite.
    /// </summary>
    public void HandleKillFeed(int weaponIndex)
    {
        Sprite weaponSprite = SpriteAt(WeaponManager.instance.weaponUiSprites, weaponIndex);
        if (weaponIndex == -10)
        {
            weaponSprite = LootManager.instance.nadeSprite;
        }
        if (weaponIndex == -11)
        {
            weaponSprite = LootManager.instance.mineSprite;
        }

        killFeedImage.sprite = weaponSprite;
        FixImageSize(killFeedImage, 50, 50);
        killFeedAnim.Stop();
        killFeedAnim.Play();
    }

    /// <summary>
    /// The enemies left this round; each kill passes -1.
    /// </summary>
    public void HandlePlayerCounter(int amount)
    {
        playersLeft += amount;
        playerCounterText.text = playersLeft + "";
        AudioManager.instance.PlayerCountChangeSound();
    }

    public void HandleKillCounter()
    {
        killCounterText.text = killsThisGame + "";
    }

    public void ShowMidGameAlert(string text)
    {
        midGameAlertText.text = text;
        midGameAlertAnim.Stop();
        midGameAlertAnim.Play();
        AudioManager.instance.NotificationSound();

        StopCoroutine("ClearMidGameAlert");
        StartCoroutine("ClearMidGameAlert");
    }

    IEnumerator ClearMidGameAlert()
    {
        yield return new WaitForSeconds(3f);
        midGameAlertText.text = string.Empty;
    }

    /// <summary>
    /// "NoKey": the player stands at a door without a key of that tier.
    /// </summary>
    public void ShowIngameInfo(string id, int tier)
    {
        if (id == "NoKey")
        {
            ingameInfoNoKeyText.text = "TIER " + tier + " KEY NEEDED";
            ingameInfoNoKeyHolder.SetActive(true);
            AudioManager.instance.NotificationSound();
        }
    }

    public void HideIngameInfo(string id)
    {
        if (id == "NoKey")
        {
            ingameInfoNoKeyHolder.SetActive(false);
        }
    }
}
