using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{
    //script managing all weapon-based actions

    public static WeaponManager instance;

    public enum WeaponFireRate { SemiAutomatic, Automatic }

    /// <summary>
    /// The weapon the player shoots with; AmmoScript and GameManager read these. -10 in
    /// currentWeaponInHand marks grenade mode. While the special weapon runs, the stats are the
    /// special weapon's and currentWeaponInHand keeps the hand weapon's index.
    /// </summary>
    public static int currentWeaponInHand;
    public static int currentWeaponDamage;
    public static float currentWeaponRange;
    public static float currentWeaponBulletSpeed;
    public static float currentWeaponCritical;
    public static float currentWeaponTimeBetweenShots;
    public static WeaponFireRate currentWeaponFireRateType;

    public static bool specialWeaponInUse;
    public static AudioClip currentSpecialWeaponShootSound;
    public static bool playerMinigunIsActive;

    /// <summary>
    /// Read from the equipped items and gear at the start of each game; 0 / false without boosts.
    /// </summary>
    public static float additionalSneakyFromBoosts;
    public static bool grenadeSlowActivated;
    public static bool grenadeStunActivated;
    public static bool mineBuffActivated;

    [Space(10)]
    [Header("The following lists need to have equal amount of elements (one per weapon list entry)!")]
    public List<string> weaponNames = new List<string>();
    public List<int> weaponDamages = new List<int>();
    public List<float> weaponRanges = new List<float>();
    public List<float> weaponBulletSpeeds = new List<float>();
    public List<float> weaponTimesBetweenShots = new List<float>();
    public List<WeaponFireRate> weaponFireRateTypes = new List<WeaponFireRate>();
    public List<float> weaponCriticals = new List<float>();
    public List<int> weaponMaxAmmo = new List<int>();
    public List<Sprite> weaponUiSprites;

    [Space(10)]
    [Header("Special weapon, filled by crystals")]
    public int crystalsForSpecialWeapon = 10;
    public float specialWeaponDuration = 10f;
    public int specialWeaponDamage;
    public float specialWeaponRange;
    public float specialWeaponBulletSpeed;
    public float specialWeaponTimeBetweenShots;
    public float specialWeaponCritical;
    public AudioClip specialWeaponShootSound;

    [Space(10)]
    public GameObject weaponListContentHolder;
    public ScrollRect weaponSelectionScrollRect;
    public List<Text> menuWeaponSlotTexts = new List<Text>();

    [Space(10)]
    public Animator ingameWeaponSlot1animator;
    public Animator ingameWeaponSlot2animator;
    public Animator ingameWeaponSlot3animator;
    public Animator ingameWeaponSlot4animator;
    public Text ingameAmmoText;
    public GameObject grenadeHands;

    /// <summary>
    /// Weapon index in each of the four slots, -1 for an empty slot; slot 1 always holds one.
    /// </summary>
    int[] equippedWeapons = new int[4];
    int activeWeaponSlot = 1;
    int menuSelectedWeaponSlot = 1;
    int[] ammoLeft;

    int specialCrystals;
    float specialTimeLeft;

    bool weaponScrollAdjustInProgress;
    float currentWeaponScrollRectX;
    float wantedWeaponScrollRectX;

    /// <summary>
    /// Player level needed for each extra slot when it has not been bought.
    /// </summary>
    int levelRequirementWeaponSlot2 = 30;
    int levelRequirementWeaponSlot3 = 60;
    int levelRequirementWeaponSlot4 = 90;

    ///////////////////////////

    void Awake()
    {
        instance = this;

        LoadSelectedWeapons();

        // every weapon starts full
        ammoLeft = new int[weaponMaxAmmo.Count];
        RefillAllWeapons();

        // the tutorial shoots before ChooseWeapon1 runs, so slot 1 is in hand from launch
        TakeSlotIntoHand(1);
    }

    void Update()
    {
        //weapon list scrolling, eased as the other lists are
        if (weaponScrollAdjustInProgress)
        {
            currentWeaponScrollRectX = GameManager.instance.EaseScrollRect(weaponSelectionScrollRect, currentWeaponScrollRectX, wantedWeaponScrollRectX);
            weaponScrollAdjustInProgress = currentWeaponScrollRectX != wantedWeaponScrollRectX;
        }

        //special weapon timer
        if (specialWeaponInUse)
        {
            specialTimeLeft -= Time.deltaTime;
            if (specialTimeLeft <= 0)
            {
                EndSpecialWeapon();
            }
        }
    }

    ///////////////////////////

    /// <summary>
    /// GameManager calls this once at the start of every game: full ammo, empty crystal meter,
    /// boosts from the equipped items and gear, the open slots on the in-game bar and slot 1 in hand.
    /// </summary>
    public void PrepareWeaponsForGame()
    {
        RefillAllWeapons();

        specialCrystals = 0;
        if (specialWeaponInUse)
        {
            EndSpecialWeapon();
        }

        UpdateBoostsFromItemsAndGear();

        //in-game slot buttons only for open slots that hold a weapon
        ingameWeaponSlot2animator.gameObject.SetActive(HasAccessToWeaponSlot(2) && equippedWeapons[1] >= 0);
        ingameWeaponSlot3animator.gameObject.SetActive(HasAccessToWeaponSlot(3) && equippedWeapons[2] >= 0);
        ingameWeaponSlot4animator.gameObject.SetActive(HasAccessToWeaponSlot(4) && equippedWeapons[3] >= 0);

        TakeSlotIntoHand(1);
        UpdateIngameSlotAnimators();
    }

    /// <summary>
    /// Called once per shot (GameManager.PlayerFire). True: one round was spent, fire the bullet.
    /// False: no bullet; the weapon is empty (no-ammo sound), or in grenade mode the grenade was
    /// thrown here instead. The special weapon and the tutorial spend nothing.
    /// </summary>
    public bool SpendAmmo()
    {
        if (currentWeaponInHand == -10)
        {
            ThrowGrenade();
            return false;
        }

        if (specialWeaponInUse || TutorialManager.tutorialIsOn)
        {
            return true;
        }

        int weapon = equippedWeapons[activeWeaponSlot - 1];
        if (ammoLeft[weapon] > 0)
        {
            ammoLeft[weapon]--;
            UpdateAmmoText();
            return true;
        }

        //empty, no shot
        AudioManager.instance.NoAmmoSound();
        return false;
    }

    /// <summary>
    /// Ammo pickups: adds rounds to the weapon of the active slot (also while nading), up to its
    /// maximum.
    /// </summary>
    public void AddAmmoToCurrentWeapon(int amount)
    {
        int weapon = equippedWeapons[activeWeaponSlot - 1];
        ammoLeft[weapon] += amount;
        if (ammoLeft[weapon] > weaponMaxAmmo[weapon])
        {
            ammoLeft[weapon] = weaponMaxAmmo[weapon];
        }
        UpdateAmmoText();
    }

    void RefillAllWeapons()
    {
        for (int i = 0; i < ammoLeft.Length; i++)
        {
            ammoLeft[i] = weaponMaxAmmo[i];
        }
    }

    ///////////////////////////

    //in-game weapon slot buttons
    public void ChooseWeapon1()
    {
        ChooseWeaponSlot(1);
    }
    public void ChooseWeapon2()
    {
        ChooseWeaponSlot(2);
    }
    public void ChooseWeapon3()
    {
        ChooseWeaponSlot(3);
    }
    public void ChooseWeapon4()
    {
        ChooseWeaponSlot(4);
    }

    void ChooseWeaponSlot(int slot)
    {
        // A closed or empty slot keeps the weapon in hand.
        if (HasAccessToWeaponSlot(slot) && equippedWeapons[slot - 1] >= 0)
        {
            TakeSlotIntoHand(slot);
            UpdateIngameSlotAnimators();
            AudioManager.instance.WeaponSlotSound();
        }
        else
        {
            AudioManager.instance.ErrorSound2();
        }
    }

    void TakeSlotIntoHand(int slot)
    {
        activeWeaponSlot = slot;
        currentWeaponInHand = equippedWeapons[slot - 1];
        grenadeHands.GetComponent<Animator>().SetInteger("State", 0);
        SetCurrentWeaponStats();
    }

    /// <summary>
    /// Copies the hand weapon's data, or the special weapon's while it runs, into the current
    /// weapon statics.
    /// </summary>
    void SetCurrentWeaponStats()
    {
        int weapon = equippedWeapons[activeWeaponSlot - 1];

        if (specialWeaponInUse)
        {
            currentWeaponDamage = specialWeaponDamage;
            currentWeaponRange = specialWeaponRange;
            currentWeaponBulletSpeed = specialWeaponBulletSpeed;
            currentWeaponCritical = specialWeaponCritical;
            currentWeaponTimeBetweenShots = specialWeaponTimeBetweenShots;
            currentWeaponFireRateType = WeaponFireRate.Automatic;
        }
        else
        {
            currentWeaponDamage = weaponDamages[weapon];
            currentWeaponRange = weaponRanges[weapon];
            currentWeaponBulletSpeed = weaponBulletSpeeds[weapon];
            currentWeaponCritical = weaponCriticals[weapon];
            currentWeaponTimeBetweenShots = weaponTimesBetweenShots[weapon];
            currentWeaponFireRateType = weaponFireRateTypes[weapon];
        }

        // Grenades are thrown on release, which only semi-automatic fire gets.
        if (currentWeaponInHand == -10)
        {
            currentWeaponFireRateType = WeaponFireRate.SemiAutomatic;
        }
        playerMinigunIsActive = specialWeaponInUse && currentWeaponInHand != -10;

        UpdateAmmoText();
    }

    void UpdateIngameSlotAnimators()
    {
        ingameWeaponSlot1animator.SetInteger("State", 0);
        ingameWeaponSlot2animator.SetInteger("State", 0);
        ingameWeaponSlot3animator.SetInteger("State", 0);
        ingameWeaponSlot4animator.SetInteger("State", 0);
        if (currentWeaponInHand != -10 && activeWeaponSlot == 1)
        {
            ingameWeaponSlot1animator.SetInteger("State", 1);
        }
        if (currentWeaponInHand != -10 && activeWeaponSlot == 2)
        {
            ingameWeaponSlot2animator.SetInteger("State", 1);
        }
        if (currentWeaponInHand != -10 && activeWeaponSlot == 3)
        {
            ingameWeaponSlot3animator.SetInteger("State", 1);
        }
        if (currentWeaponInHand != -10 && activeWeaponSlot == 4)
        {
            ingameWeaponSlot4animator.SetInteger("State", 1);
        }
    }

    void UpdateAmmoText()
    {
        int weapon = equippedWeapons[activeWeaponSlot - 1];

        if (currentWeaponInHand == -10)
        {
            ingameAmmoText.text = "GRENADE " + GameManager.grenadeAmount;
        }
        else if (specialWeaponInUse)
        {
            ingameAmmoText.text = "SPECIAL";
        }
        else
        {
            ingameAmmoText.text = weaponNames[weapon] + " " + ammoLeft[weapon] + "/" + weaponMaxAmmo[weapon];
        }
    }

    ///////////////////////////

    /// <summary>
    /// Quick menu: grenade mode until the next release of the shoot stick, then back to the slot
    /// that was in hand.
    /// </summary>
    public void ChooseGrenade()
    {
        if (currentWeaponInHand != -10)
        {
            GrenadeManager.weaponSlotActiveBeforeNading = activeWeaponSlot;
        }
        currentWeaponInHand = -10;
        SetCurrentWeaponStats();
        UpdateIngameSlotAnimators();
    }

    void ThrowGrenade()
    {
        if (GameManager.grenadeAmount > 0)
        {
            GrenadeManager.instance.SpawnGrenade();
            GameManager.instance.ConsumeItem("Grenade", -1);
        }

        //back to the weapon
        TakeSlotIntoHand(GrenadeManager.weaponSlotActiveBeforeNading);
        UpdateIngameSlotAnimators();
    }

    ///////////////////////////

    /// <summary>
    /// Crystal pickups fill the meter; a full meter starts the special weapon for
    /// specialWeaponDuration seconds. Crystals picked up while it runs are lost.
    /// </summary>
    public void HandleSpecialAmount(int amount)
    {
        if (specialWeaponInUse)
        {
            return;
        }

        specialCrystals += amount;
        if (specialCrystals >= crystalsForSpecialWeapon)
        {
            specialCrystals = 0;
            StartSpecialWeapon();
        }
        else
        {
            AudioManager.instance.SpecialCrystal(specialCrystals);
        }
    }

    void StartSpecialWeapon()
    {
        specialWeaponInUse = true;
        specialTimeLeft = specialWeaponDuration;
        currentSpecialWeaponShootSound = specialWeaponShootSound;
        AudioManager.instance.SpecialStart();
        SetCurrentWeaponStats();

        // the stick may already be held
        if (playerMinigunIsActive && GameManager.aiming)
        {
            AudioManager.instance.PlayPlayerMinigun();
        }
    }

    void EndSpecialWeapon()
    {
        if (playerMinigunIsActive)
        {
            AudioManager.instance.StopPlayerMinigun();
        }
        specialWeaponInUse = false;
        AudioManager.instance.SpecialEnd();

        //the hand weapon returns
        SetCurrentWeaponStats();
    }

    ///////////////////////////

    void UpdateBoostsFromItemsAndGear()
    {
        additionalSneakyFromBoosts = RequestBoost("Sneaky");
        grenadeSlowActivated = RequestBoost("GrenadeSlow") > 0;
        grenadeStunActivated = RequestBoost("GrenadeStun") > 0;
        mineBuffActivated = RequestBoost("MineBuff") > 0;
    }

    float RequestBoost(string boostType)
    {
        return ItemManager.instance.RequestCurrentBoostFromItems(boostType) + CharacterManager.instance.RequestCurrentBoostFromGear(boostType);
    }

    ///////////////////////////

    /// <summary>
    /// Weapon 0 is the starter; weapon n unlocks when the player reaches the level whose reward
    /// is "WEAPON"+n.
    /// </summary>
    public bool IsRequestedWeaponUnlocked(int weaponIndex)
    {
        if (weaponIndex == 0)
        {
            return true;
        }

        int level = LevelOfWeaponReward(weaponIndex);
        return level >= 0 && GameManager.playerLevel >= level;
    }

    /// <summary>
    /// Zero-based level that rewards the weapon, -1 if no level does.
    /// </summary>
    int LevelOfWeaponReward(int weaponIndex)
    {
        return ProgressManager.instance.levelRewardIdentifiers.IndexOf("WEAPON" + weaponIndex);
    }

    public void PressedWeaponElement(int entryWeaponIndex)
    {
        // The first press on an entry only scrolls it into focus; a second press on the already
        // focused entry equips it into the slot chosen in the menu.
        if (entryWeaponIndex == GameManager.currentSelectetWeaponInList)
        {
            if (GameManager.gameOn == false)
            {
                if (IsRequestedWeaponUnlocked(entryWeaponIndex))
                {
                    SetWeaponToSlot(menuSelectedWeaponSlot, entryWeaponIndex);
                }
                else
                {
                    //weapon locked, play error sound
                    AudioManager.instance.ErrorSound2();
                }
            }
        }
        else
        {
            //multiple-frame scrolling
            currentWeaponScrollRectX = weaponSelectionScrollRect.horizontalNormalizedPosition;
            weaponScrollAdjustInProgress = true;
            wantedWeaponScrollRectX = (float)entryWeaponIndex / (float)weaponListContentHolder.transform.childCount;
        }
    }

    /// <summary>
    /// Menu slot buttons: an open slot becomes the one the next equip fills, a closed slot opens
    /// the purchase screen.
    /// </summary>
    public void PressedWeaponSlot(int slot)
    {
        if (GameManager.gameOn == false)
        {
            if (HasAccessToWeaponSlot(slot))
            {
                menuSelectedWeaponSlot = slot;
                AudioManager.instance.WeaponSlotSound();
                UpdateWeaponSelection();
            }
            else
            {
                GameManager.instance.OpenPurchaseScreen("WeaponSlot");
            }
        }
    }

    void SetWeaponToSlot(int slot, int weaponIndex)
    {
        // A weapon sits in one slot only: if it is already in another, the two slots swap.
        for (int i = 0; i < 4; i++)
        {
            if (i != slot - 1 && equippedWeapons[i] == weaponIndex)
            {
                if (i == 0 && equippedWeapons[slot - 1] < 0)
                {
                    //slot 1 may not be left empty
                    AudioManager.instance.ErrorSound2();
                    return;
                }
                equippedWeapons[i] = equippedWeapons[slot - 1];
            }
        }

        equippedWeapons[slot - 1] = weaponIndex;
        SaveSelectedWeapons();
        AudioManager.instance.SelectWeaponSound();

        // the next game starts with slot 1 in hand
        TakeSlotIntoHand(1);

        UpdateWeaponSelection();
        GameManager.instance.DeactivateSmallGuide("Weapon");
    }

    /// <summary>
    /// Slot keys "SelWe1".."SelWe4" hold weapon indices, -1 for empty; a fresh save has the
    /// starter weapon in slot 1 and the rest empty.
    /// </summary>
    void SaveSelectedWeapons()
    {
        PlayerPrefs.SetInt("SelWe1", equippedWeapons[0]);
        PlayerPrefs.SetInt("SelWe2", equippedWeapons[1]);
        PlayerPrefs.SetInt("SelWe3", equippedWeapons[2]);
        PlayerPrefs.SetInt("SelWe4", equippedWeapons[3]);
    }

    void LoadSelectedWeapons()
    {
        equippedWeapons[0] = PlayerPrefs.GetInt("SelWe1");
        for (int i = 1; i < 4; i++)
        {
            string key = "SelWe" + (i + 1);
            equippedWeapons[i] = -1;
            if (PlayerPrefs.HasKey(key))
            {
                equippedWeapons[i] = PlayerPrefs.GetInt(key);
            }
        }
    }

    ///////////////////////////

    public void UpdateWeaponSelection()
    {
        foreach (Transform entry in weaponListContentHolder.transform)
        {
            // Sibling index N is weapon N.
            int weaponIndex = entry.GetSiblingIndex();

            Image weaponImage = entry.GetChild(2).GetComponent<Image>();
            weaponImage.sprite = weaponUiSprites[weaponIndex];
            GameManager.instance.FixImageSize(weaponImage, 200, 200);

            if (IsRequestedWeaponUnlocked(weaponIndex))
            {
                entry.GetChild(0).GetComponent<Text>().text = weaponNames[weaponIndex];

                //equipped or not?
                string stateString = "press to equip";
                for (int i = 0; i < 4; i++)
                {
                    if (equippedWeapons[i] == weaponIndex)
                    {
                        stateString = "slot " + (i + 1);
                    }
                }
                entry.GetChild(1).GetComponent<Text>().text = stateString;

                //disable 'NEW!' mark
                if (entry.GetComponent<UiElementScript>().claimedNewStatusOfThisElement)
                {
                    entry.GetComponent<UiElementScript>().newObject.SetActive(false);
                }
            }
            else
            {
                entry.GetChild(0).GetComponent<Text>().text = "LOCKED";

                int level = LevelOfWeaponReward(weaponIndex);
                if (level >= 0)
                {
                    entry.GetChild(1).GetComponent<Text>().text = "unlocked at level " + (level + 1);
                }
                else
                {
                    entry.GetChild(1).GetComponent<Text>().text = string.Empty;
                }
            }
        }

        //slots at the bottom of the menu, the one an equip fills marked with '>'
        for (int i = 0; i < 4; i++)
        {
            string slotString = "LOCKED";
            if (HasAccessToWeaponSlot(i + 1))
            {
                slotString = "EMPTY";
                if (equippedWeapons[i] >= 0)
                {
                    slotString = weaponNames[equippedWeapons[i]];
                }
            }
            if (menuSelectedWeaponSlot == i + 1)
            {
                slotString = "> " + slotString;
            }
            menuWeaponSlotTexts[i].text = slotString;
        }
    }

    ///////////////////////////

    /// <summary>
    /// Slot 1 is always open; slots 2 to 4 open either by purchase flag or by level.
    /// </summary>
    public bool HasAccessToWeaponSlot(int slot)
    {
        bool hasAccess = false;

        if (slot == 1)
        {
            hasAccess = true;
        }
        if (slot == 2)
        {
            if (PlayerPrefs.GetInt("HasPurchasedWeaponSlot2") == 1 || (GameManager.playerLevel + 1) >= levelRequirementWeaponSlot2)
            {
                hasAccess = true;
            }
        }
        if (slot == 3)
        {
            if (PlayerPrefs.GetInt("HasPurchasedWeaponSlot3") == 1 || (GameManager.playerLevel + 1) >= levelRequirementWeaponSlot3)
            {
                hasAccess = true;
            }
        }
        if (slot == 4)
        {
            if (PlayerPrefs.GetInt("HasPurchasedWeaponSlot4") == 1 || (GameManager.playerLevel + 1) >= levelRequirementWeaponSlot4)
            {
                hasAccess = true;
            }
        }

        return hasAccess;
    }

    /// <summary>
    /// Number of the holder's active children, at least 1 since the shop divides by it.
    /// </summary>
    public int ActiveObjectsInList(GameObject holder)
    {
        int amountActive = 0;
        foreach (Transform t in holder.transform)
        {
            if (t.gameObject.activeSelf)
            {
                amountActive++;
            }
        }
        return amountActive;
    }
}
