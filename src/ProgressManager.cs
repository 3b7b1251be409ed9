/*
 * Builds two reward tracks in the UI and pays out queued rewards. UpdateProgressPath runs once in
 * Start and fills one row per child of progressPathContentHolder with a level reward and a round
 * reward, greying whatever the player's level or saved high score has not reached. Other code
 * queues unlocks through the Add methods as strings such as "Level4" or "Round7". ShowUnlockPath
 * sorts that queue, draws one card per entry and grants the first; each later ClaimNextReward
 * grants the next until the queue is empty and the screen closes. Reward kinds come from the two
 * identifier lists and amounts from GetReward, while Update eases the unlock screen's scroll
 * toward its target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProgressManager : MonoBehaviour
{

    #region Singleton

    /// <summary>
    /// Set in Awake; other scripts reach this component through it, and if several instances wake,
    /// the last one to do so is kept.
    /// </summary>
    public static ProgressManager instance;

    public GameObject progressPathContentHolder;

    /// <summary>
    /// Reward kind per level, indexed by the zero-based level number carried in "Level" entries:
    /// "Coins", "Diamonds", or "WEAPON" followed by a one- or two-digit weapon index.
    /// </summary>
    public List<string> levelRewardIdentifiers;
    /// <summary>
    /// Reward kind per round, indexed by round number minus one because "Round" entries carry
    /// one-based numbers; "ITEM" entries end in a one- or two-digit item index.
    /// </summary>
    public List<string> roundRewardIdentifiers;

    /// <summary>
    /// Queue of pending unlocks; ClaimNextReward always consumes entry 0, and SortList regroups the
    /// queue before it is shown.
    /// </summary>
    public List<string> waitingUnlockStrings;

    public ScrollRect unlockPathLevelScrollRect;

    public GameObject unlockPathContentHolder;

    /// <summary>
    /// Target horizontal position of the unlock path, from 0 up to below 1; ClaimNextReward sets it
    /// and Update eases currentUnlockPathScrollX toward it.
    /// </summary>
    public static float wantedUnlockPathScrollX = 0f;
    public static float currentUnlockPathScrollX = 0f;

    public Sprite crownSprite;
    public List<Sprite> levelSymbolSprites;

    /// <summary>
    /// Gates the easing in Update: UpdateUnlockPaths turns it on, and the empty-queue branch of
    /// ClaimNextReward turns it off.
    /// </summary>
    bool adjustUnlockPaths = false;

    /// <summary>
    /// Count of cards shown on the unlock screen, set by UpdateUnlockPaths; it is the divisor for
    /// the scroll target and the cut-off for visible dots.
    /// </summary>
    int amountOfActiveRewardElements = 0;

    /// <summary>
    /// Bounds of the level and round runs inside the sorted queue, written by SortList; -10 means
    /// that run is empty and matches no card index.
    /// </summary>
    int firstLevelUnlockIndex = 0;
    int lastLevelUnlockIndex = 0;

    int firstRoundUnlockIndex = 0;
    int lastRoundUnlockIndex = 0;

    public GameObject unlockPathScreen;

    public Color levelProgressBackgroundColor;
    public Color roundProgressBackgroundColor;
    public Color greyBackground;
    public Color progressElementbackgroundColor1;
    public Color progressElementbackgroundColor2;



    public Color unlockedColor;
    public Color lockedColor;

    public GameObject dotsHolder;

    public Color selectedDotColor;
    public Color unselectedDotColor;

    /// <summary>
    /// Index of the card just claimed; UpdateUnlockPaths resets it to -1 so the first claim lands
    /// on 0, and UpdateDots enlarges the dot with this index.
    /// </summary>
    int currentUnlockElement = 1;



    private void Awake()
    {
        instance = this;
    }

    #endregion


    // Start is called before the first frame update
    void Start()
    {
        // The rows read GameManager.playerLevel and the saved high score, so they reflect whatever
        // those hold at this point and are not refreshed by anything else in this class.
        UpdateProgressPath();
    }

    /// <summary>
    /// Marks a newly unlocked entry in the matching list and raises GameManager's counter for that
    /// kind. Weapon, gear and modifier lists take the child at index directly, while the item list
    /// takes index - 1. An unmatched type changes nothing, but HandleNewBalls still runs.
    /// </summary>
    public void HandleNewUnlockAmounts(string type, int index)
    {
        if (type == "Weapon")
        {
            GameManager.newWeaponsGlobal++;
            WeaponManager.instance.weaponListContentHolder.transform.GetChild(index).GetComponent<UiElementScript>().newObject.SetActive(true);
        }
        if (type == "Item")
        {
            GameManager.newItemsGlobal++;
            ItemManager.instance.itemListContentHolder.transform.GetChild(index - 1).GetComponent<UiElementScript>().newObject.SetActive(true);
        }
        if (type == "Head")
        {
            GameManager.newGearPiecesGlobal++;
            CharacterManager.instance.headGearListContentHolder.transform.GetChild(index).GetComponent<UiElementScript>().newObject.SetActive(true);
        }
        if (type == "Body")
        {
            GameManager.newGearPiecesGlobal++;
            CharacterManager.instance.bodyGearListContentHolder.transform.GetChild(index).GetComponent<UiElementScript>().newObject.SetActive(true);
        }
        if (type == "Leg")
        {
            GameManager.newGearPiecesGlobal++;
            CharacterManager.instance.legGearListContentHolder.transform.GetChild(index).GetComponent<UiElementScript>().newObject.SetActive(true);
        }
        if (type == "Modifier")
        {
            CharacterManager.instance.modifierListContentHolder.transform.GetChild(index).GetComponent<UiElementScript>().newObject.SetActive(true);
            GameManager.newModifiersGlobal++;
        }
        GameManager.instance.HandleNewBalls();
    }

    /// <summary>
    /// Round numbers are queued as given, e.g. 7 gives "Round7", and ClaimNextReward later reads
    /// roundRewardIdentifiers[6]. Only one- or two-digit numbers parse back, so values above 99 are
    /// read as 0.
    /// </summary>
    public void AddRoundToUnlocs(int round)
    {
        waitingUnlockStrings.Add("Round" + round.ToString());
    }

    /// <summary>
    /// Level numbers are queued as zero-based indexes into levelRewardIdentifiers, e.g. 4 gives
    /// "Level4", which the card shows as "05". As with rounds, only 0 to 99 parse back.
    /// </summary>
    public void AddLevelToUnlocs(int level)
    {
        waitingUnlockStrings.Add("Level" + level.ToString());
    }

    /// <summary>
    /// Queues the string unchanged; SortList keeps it only if it contains "Level" or "Round", and
    /// it must follow the same word-plus-digits form to parse.
    /// </summary>
    public void AddToUnlockLists(string identifierString, int rewardAmount)
    {
        waitingUnlockStrings.Add(identifierString);
    }
    /// <summary>
    /// Grants the reward for the front entry, moves the highlight and scroll target to the next
    /// card, then drops the entry; with an empty queue it closes the unlock screen instead. Cards
    /// are not redrawn here, so card i stays on screen after its entry is removed.
    /// </summary>
    public void ClaimNextReward()
    {
        if (waitingUnlockStrings.Count > 0)
        {
            AudioManager.instance.NextUnlockElementSound();
            string identifierString = waitingUnlockStrings[0];
            if (identifierString.Contains("Level"))
            {
                int level = 0;
                // The number follows the five letters of "Level": length 6 holds one digit
                // ("Level4" gives 4), length 7 holds two ("Level12" gives 12); any other length or
                // a failed parse leaves 0.
                if (identifierString.Length == 6)
                {
                    int.TryParse(identifierString[5].ToString(), out level);
                }
                else if (identifierString.Length == 7)
                {
                    string sentString = identifierString[5].ToString() + identifierString[6].ToString();
                    int.TryParse(sentString, out level);
                }

                // Used directly as the index because level entries are zero-based; it must be
                // within the list.
                string levelUnlockName = levelRewardIdentifiers[level];

                if (levelUnlockName == "Coins")
                {
                    // GetReward adds one to level numbers, so level index 4 grants 25 coins.
                    GameManager.instance.ModifyCurrency(GetReward("Coins", "Level", level));
                }
                if (levelUnlockName == "Diamonds")
                {
                    GameManager.instance.ModifySpecialCurrency(GetReward("Diamonds", "Level", level));
                }
                // The weapon index is the text after the six letters of "WEAPON": "WEAPON3" gives
                // 3 and "WEAPON12" gives 12; a failed parse gives 0.
                if (levelUnlockName.Contains("WEAPON"))
                {
                    int weaponIndex = 0;
                    if (levelUnlockName.Length == 7)
                    {
                        int.TryParse(levelUnlockName[6].ToString(), out weaponIndex);
                    }
                    else if (levelUnlockName.Length == 8)
                    {
                        string sentString = levelUnlockName[6].ToString() + levelUnlockName[7].ToString();
                        int.TryParse(sentString, out weaponIndex);
                    }

                    // Only weapons are flagged as new here; coins and diamonds go straight to
                    // GameManager's balances.
                    HandleNewUnlockAmounts("Weapon", weaponIndex);
                }


            }
            // Checked separately from the level branch, so an entry containing only one of the two
            // words is handled exactly once.
            if (identifierString.Contains("Round"))
            {
                int round = 0;
                if (identifierString.Length == 6)
                {
                    int.TryParse(identifierString[5].ToString(), out round);
                }
                else if (identifierString.Length == 7)
                {
                    string sentString = identifierString[5].ToString() + identifierString[6].ToString();
                    int.TryParse(sentString, out round);
                }
                // Rounds are one-based, so round 1 reads element 0; a round of 0, including one
                // from a failed parse, indexes -1 and throws.
                string roundUnlockName = roundRewardIdentifiers[round - 1];

                if (roundUnlockName == "Coins")
                {
                    // Round numbers are not shifted by GetReward, so round 3 grants 30 coins.
                    GameManager.instance.ModifyCurrency(GetReward("Coins", "Round", round));
                }
                if (roundUnlockName == "Diamonds")
                {
                    GameManager.instance.ModifySpecialCurrency(GetReward("Diamonds", "Round", round));
                }
                // Item indexes follow the four letters of "ITEM": "ITEM5" gives 5 and "ITEM10"
                // gives 10.
                if (roundUnlockName.Contains("ITEM"))
                {
                    int itemIndex = 0;
                    if (roundUnlockName.Length == 5)
                    {
                        int.TryParse(roundUnlockName[4].ToString(), out itemIndex);
                    }
                    else if (roundUnlockName.Length == 6)
                    {
                        string sentString = roundUnlockName[4].ToString() + roundUnlockName[5].ToString();
                        int.TryParse(sentString, out itemIndex);
                    }
                    // HandleNewUnlockAmounts flags the item list child at itemIndex - 1.
                    HandleNewUnlockAmounts("Item", itemIndex);
                }



            }
            // After the first claim made by ShowUnlockPath this is 0. With 4 cards the targets run
            // 0, 0.25, 0.5, 0.75, so the last card sits at 0.75 rather than 1.
            currentUnlockElement++;

            wantedUnlockPathScrollX = ((float)currentUnlockElement / (float)amountOfActiveRewardElements);
            // Removed only after the reward is granted and the target set, so the entry just read
            // is the one dropped.
            waitingUnlockStrings.RemoveAt(0);
        }
        else
        {
            // Queue exhausted: closing the unlock screen also closes GameManager's end screen when
            // it is showing, and stops the scroll easing.
            unlockPathScreen.SetActive(false);
            if (GameManager.instance.endScreen.activeInHierarchy)
            {
                GameManager.instance.CloseEndScreen();

            }
            adjustUnlockPaths = false;
            AudioManager.instance.ClickSoundSoft();
        }
        // Runs on both branches, so the dots are refreshed even when the screen closes.
        UpdateDots(true);
    }

    /// <summary>
    /// Regroups the queue with all "Level" entries first and then all "Round" entries, each group
    /// keeping its earlier order. Entries containing neither word are dropped and duplicates are
    /// kept. Example: [Round3, Level4, Round5, Level5] becomes [Level4, Level5, Round3, Round5]
    /// with level bounds 0 and 1 and round bounds 2 and 3.
    /// </summary>
    public void SortList()
    {
        // The copy is needed because the loops below clear and refill the list they would
        // otherwise be reading.
        List<string> copyList = new List<string>();
        foreach(string s in waitingUnlockStrings)
        {
            copyList.Add(s);
        }

        // -10 marks that no entry of this kind has been placed yet; a run that stays empty keeps
        // it for both bounds.
        firstLevelUnlockIndex = -10;
        lastLevelUnlockIndex = -10;

        firstRoundUnlockIndex = -10;
        lastRoundUnlockIndex = -10;

        waitingUnlockStrings.Clear();


        foreach (string s in copyList)
        {
            if (s.Contains("Level"))
            {
                waitingUnlockStrings.Add(s);
                if(firstLevelUnlockIndex == -10)
                {
                    // IndexOf finds the first equal string; this is the first level entry added,
                    // so the result is 0.
                    firstLevelUnlockIndex = waitingUnlockStrings.IndexOf(s);
                }
            }
        }
        if (firstLevelUnlockIndex != -10)
        {
            // The level run fills the list up to here, so its last index is the current count
            // minus one.
            lastLevelUnlockIndex = waitingUnlockStrings.Count - 1;
        }


        foreach (string s in copyList)
        {
            if (s.Contains("Round"))
            {
                waitingUnlockStrings.Add(s);
                if(firstRoundUnlockIndex == -10)
                {
                    // No round entry precedes this one, so IndexOf returns the number of level
                    // entries.
                    firstRoundUnlockIndex = waitingUnlockStrings.IndexOf(s);
                }
            }     
        }
        if (firstRoundUnlockIndex != -10)
        {
            lastRoundUnlockIndex = waitingUnlockStrings.Count - 1;
        }
    }

    /// <summary>
    /// Order matters: SortList sets the run bounds UpdateUnlockPaths uses for card edges,
    /// UpdateUnlockPaths must read the whole queue before ClaimNextReward removes its front, and
    /// that first claim moves the highlight from -1 to the first card.
    /// </summary>
    public void ShowUnlockPath()
    {
        AudioManager.instance.ResetUnlockSource();

        SortList();

        unlockPathScreen.SetActive(true);

        UpdateUnlockPaths();

        ClaimNextReward();
    }
    /// <summary>
    /// With spawn true, shows exactly the first amountOfActiveRewardElements dots. Every call then
    /// sizes the dot at currentUnlockElement to 25 by 25 in the selected color and all others to 17
    /// by 17; at -1 no dot is selected.
    /// </summary>
    public void UpdateDots(bool spawn)
    {
        if (spawn)
        {
            foreach (Transform trans in dotsHolder.transform)
            {
                if (trans.GetSiblingIndex() < amountOfActiveRewardElements)
                {
                    trans.gameObject.SetActive(true);
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
        }
        
        foreach (Transform trans in dotsHolder.transform)
        {
            if (trans.GetSiblingIndex() == currentUnlockElement)
            {
                trans.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(25, 25);
                trans.GetComponent<Image>().color = selectedDotColor;
            }
            else
            {
                trans.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(17, 17);
                trans.GetComponent<Image>().color = unselectedDotColor;
            }
            
        }
    }

    /// <summary>
    /// Rebuilds the unlock screen from the queue: child i of unlockPathContentHolder shows queue
    /// entry i, and children beyond the queue are hidden. It resets the scroll to 0 and the
    /// highlight to -1 and starts the easing. Card lookups use fixed child indexes, so the card
    /// prefab's child order must match them.
    /// </summary>
    public void UpdateUnlockPaths()
    {
        adjustUnlockPaths = true;
        currentUnlockPathScrollX = 0f;
        currentUnlockElement = -1;

        amountOfActiveRewardElements = 0;


        // Snaps the view to the start; the easing in Update then also starts from 0.
        unlockPathLevelScrollRect.horizontalNormalizedPosition = 0f;

        foreach (Transform trans in unlockPathContentHolder.transform)
        {
            int trueIndex = trans.GetSiblingIndex();
            Image backgroundImageLeft = trans.GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>();
            Image backgroundImageTop = trans.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<Image>();
            Image backgroundImageRight = trans.GetChild(0).GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>();


            // Cards are matched to queue entries by sibling index, so the queue must already be
            // sorted for colors and run edges to group correctly.
            if (waitingUnlockStrings.Count > trueIndex)
            {
                trans.gameObject.SetActive(true);
                amountOfActiveRewardElements++;

                string unlockString = waitingUnlockStrings[trueIndex];
                // SortList drops entries equal to "Empty", so this case is reached only when the
                // queue was not sorted first.
                if (unlockString == "Empty")
                {
                    trans.GetChild(0).GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    trans.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }

                if (unlockString.Contains("Level"))
                {
                    backgroundImageLeft.color = levelProgressBackgroundColor;
                    backgroundImageTop.color = levelProgressBackgroundColor;
                    backgroundImageRight.color = levelProgressBackgroundColor;

                    //If the amount is the first level unlock, then the list starts with levels
                    if (trueIndex == firstLevelUnlockIndex)
                    {
                        trans.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        trans.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);
                    }
                    else
                    {
                        trans.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        trans.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
                    }
                    // Children 0 and 3 are hidden on the first card of the level run and children
                    // 1 and 4 on its last, so a run of one card hides all four.
                    if (trueIndex == lastLevelUnlockIndex)
                    {
                        trans.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                        trans.GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive(false);

                    }
                    else
                    {
                        trans.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        trans.GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive(true);

                    }

                    trans.GetChild(0).GetChild(0).GetChild(6).GetComponent<Text>().text = "LEVEL UP";
                    int levelNumber = 0;
                    // Same parse as in ClaimNextReward; a failed parse shows level 1 with the
                    // first level's reward.
                    if (unlockString.Length == 6)
                    {
                        int.TryParse(unlockString[5].ToString(), out levelNumber);
                    }
                    else if (unlockString.Length == 7)
                    {
                        string sentString = unlockString[5].ToString() + unlockString[6].ToString();
                        int.TryParse(sentString, out levelNumber);
                    }

                    // Shown one-based and padded to two digits: index 4 shows "05", index 12 shows
                    // "13".
                    int number = levelNumber + 1;
                    string numberText = string.Empty;
                    if (number < 10)
                    {
                        numberText = "0" + number.ToString();
                    }
                    else
                    {
                        numberText = number.ToString();
                    }

                    trans.GetChild(0).GetChild(0).GetChild(7).GetComponent<Text>().text = numberText;
                    // levelSymbolSprites is indexed by the zero-based level, the same index as
                    // levelRewardIdentifiers.
                    trans.GetChild(0).GetChild(0).GetChild(8).GetComponent<Image>().sprite = levelSymbolSprites[levelNumber];
                    GameManager.instance.FixImageSize(trans.GetChild(0).GetChild(0).GetChild(8).GetComponent<Image>(), 45, 45);

                    string theLevReward = levelRewardIdentifiers[levelNumber];

                    GameObject weaponGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(3).gameObject;
                    GameObject curGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(4).gameObject;
                    GameObject coinGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(5).gameObject;
                    GameObject diaGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(6).gameObject;

                    // Cards are reused between showings, so every reward widget is hidden first
                    // and only the one matching the reward is turned back on.
                    weaponGo.SetActive(false);
                    curGo.SetActive(false);
                    coinGo.SetActive(false);
                    diaGo.SetActive(false);

                    Text rewardTypeText = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(2).GetComponent<Text>();

                    // A weapon index that does not parse falls back to 0 and shows the first
                    // weapon sprite.
                    if (theLevReward.Contains("WEAPON"))
                    {
                        weaponGo.SetActive(true);
                        int weaponInt = 0;
                        string sentString = string.Empty;
                        if (theLevReward.Length == 7)
                        {
                            sentString = theLevReward[6].ToString();
                        }
                        if (theLevReward.Length == 8)
                        {
                            sentString = theLevReward[6].ToString();
                            sentString += theLevReward[7].ToString();
                        }
                        int.TryParse(sentString, out weaponInt);
                        weaponGo.transform.GetChild(0).GetComponent<Image>().sprite = WeaponManager.instance.weaponUiSprites[weaponInt];
                        GameManager.instance.FixImageSize(weaponGo.transform.GetChild(0).GetComponent<Image>(), 200, 200);

                        rewardTypeText.text = "weapon";
                    }
                    if (theLevReward == "Coins")
                    {
                        coinGo.SetActive(true);
                        // Uses the same GetReward call as ClaimNextReward, so the shown and
                        // granted amounts match.
                        coinGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Coins", "Level", levelNumber) + string.Empty;
                        rewardTypeText.text = "coins";
                    }
                    if (theLevReward == "Diamonds")
                    {
                        diaGo.SetActive(true);
                        diaGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Diamonds", "Level", levelNumber) + string.Empty;
                        rewardTypeText.text = "diamonds";
                    }
                }
                // Round cards use the level card layout with the crown in place of a level symbol,
                // and the round number is shown as stored, e.g. round 7 shows "07".
                if (unlockString.Contains("Round"))
                {
                    backgroundImageLeft.color = roundProgressBackgroundColor;
                    backgroundImageTop.color = roundProgressBackgroundColor;
                    backgroundImageRight.color = roundProgressBackgroundColor;

                    if (trueIndex == firstRoundUnlockIndex)
                    {
                        trans.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        trans.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);
                    }
                    else
                    {
                        trans.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        trans.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
                    }

                    if (trueIndex == lastRoundUnlockIndex)
                    {
                        trans.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                        trans.GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive(false);

                    }
                    else
                    {
                        trans.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        trans.GetChild(0).GetChild(0).GetChild(4).gameObject.SetActive(true);

                    }

                    trans.GetChild(0).GetChild(0).GetChild(6).GetComponent<Text>().text = "SURVIVED";


                    int theRound = 0;
                    if (unlockString.Length == 6)
                    {
                        int.TryParse(unlockString[5].ToString(), out theRound);
                    }
                    else if (unlockString.Length == 7)
                    {
                        string sentString = unlockString[5].ToString() + unlockString[6].ToString();
                        int.TryParse(sentString, out theRound);
                    }
                    int number = theRound;
                    string numberText = string.Empty;
                    if (number < 10)
                    {
                        numberText = "0" + number.ToString();
                    }
                    else
                    {
                        numberText = number.ToString();
                    }

                    trans.GetChild(0).GetChild(0).GetChild(7).GetComponent<Text>().text = numberText;
                    trans.GetChild(0).GetChild(0).GetChild(8).GetComponent<Image>().sprite = crownSprite;
                    GameManager.instance.FixImageSize(trans.GetChild(0).GetChild(0).GetChild(8).GetComponent<Image>(), 50, 50);

                    Text rewardTypeText = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(2).GetComponent<Text>();

                    GameObject itemGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(3).gameObject;
                    GameObject coinGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(5).gameObject;
                    // Unlike the progress path's round half, the unlock card keeps coins at child
                    // 5 and diamonds at child 6, the same slots level cards use.
                    GameObject diaGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(6).gameObject;

                    itemGo.SetActive(false);
                    coinGo.SetActive(false);
                    diaGo.SetActive(false);

                    Debug.Log(theRound);
                    // Same one-based lookup as in ClaimNextReward, so theRound must be at least 1.
                    string theRoundReward = roundRewardIdentifiers[theRound - 1];

                    if (theRoundReward.Contains("ITEM"))
                    {
                        rewardTypeText.text = "item";
                        itemGo.SetActive(true);
                        int itemIndex = 0;
                        string sentString = string.Empty;
                        if (theRoundReward.Length == 5)
                        {
                            sentString = theRoundReward[4].ToString();
                        }
                        if(theRoundReward.Length == 6)
                        {
                            sentString = theRoundReward[4].ToString();
                            sentString += theRoundReward[5].ToString();
                        }
                        int.TryParse(sentString, out itemIndex);
                        // itemSprites is indexed by the parsed item index as is, while
                        // HandleNewUnlockAmounts flags item list child itemIndex - 1.
                        itemGo.transform.GetChild(0).GetComponent<Image>().sprite = ItemManager.instance.itemSprites[itemIndex];
                        GameManager.instance.FixImageSize(itemGo.transform.GetChild(0).GetComponent<Image>(), 200, 200);
                    }
                    if (theRoundReward == "Coins")
                    {
                        coinGo.SetActive(true);
                        coinGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Coins", "Round", theRound) + string.Empty;
                        rewardTypeText.text = "coins";
                    }
                    if (theRoundReward == "Diamonds")
                    {
                        diaGo.SetActive(true);
                        diaGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Diamonds", "Round", theRound) + string.Empty;
                        rewardTypeText.text = "diamonds";
                    }



                }
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
        // Sets the animation flag on the first card only; with an empty queue that card is hidden
        // but the flag is still set.
        unlockPathContentHolder.transform.GetChild(0).GetComponent<UiElementScript>().playAnim = true;
    }

    private void Update()
    {
        if (adjustUnlockPaths)
        {
            // Mathf.Sin(3f) is a fixed factor of about 0.141, so each frame covers about 14% of
            // the remaining distance; the pace depends on frame rate and the value only approaches
            // the target.
            currentUnlockPathScrollX = Mathf.Lerp(currentUnlockPathScrollX, wantedUnlockPathScrollX, Mathf.Sin(3f));

            // Written every frame while easing is on, so any manual drag of the scroll view is
            // overridden until adjustUnlockPaths is cleared.
            unlockPathLevelScrollRect.horizontalNormalizedPosition = currentUnlockPathScrollX;
        }
    }

    /// <summary>
    /// Fills every row of the progress path: row i shows level i + 1 on its first half and round i
    /// + 1 on its second. levelRewardIdentifiers, roundRewardIdentifiers and levelSymbolSprites
    /// must each have at least as many entries as there are rows.
    /// </summary>
    public void UpdateProgressPath()
    {
        foreach (Transform trans in progressPathContentHolder.transform)
        {
            int trueIndex = trans.GetSiblingIndex();
            // C# keeps the sign in %, so row 0 gives -1 and takes color 2, row 1 gives 0 and takes
            // color 1, alternating from there.
            if ((trueIndex - 1)%2 == 0)
            {
                trans.GetChild(0).GetComponent<Image>().color = progressElementbackgroundColor1;
            }
            else
            {
                trans.GetChild(0).GetComponent<Image>().color = progressElementbackgroundColor2;
            }

            Image backgroundImageLeft = trans.GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>();
            Image backgroundImageTop = trans.GetChild(0).GetChild(0).GetChild(3).GetComponent<Image>();
            Image backgroundImageRight = trans.GetChild(0).GetChild(0).GetChild(4).GetComponent<Image>();


            Image roundBackgroundImageLeft = trans.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>();
            Image roundBackgroundImageTop = trans.GetChild(0).GetChild(1).GetChild(3).GetComponent<Image>();
            Image roundBackgroundImageRight = trans.GetChild(0).GetChild(1).GetChild(4).GetComponent<Image>();

            bool levelUnlocked = false;
            bool roundUnlocked = false;

            // Equivalent to playerLevel >= row index: at level 3, rows 0 to 3 are unlocked.
            if (GameManager.playerLevel + 1 >= trueIndex + 1)
            {
                levelUnlocked = true;
            }

            // A saved high score of 3 unlocks rows 0 to 2, i.e. rounds 1 to 3; PlayerPrefs.GetInt
            // returns 0 for a missing key, so then no round is unlocked.
            if (PlayerPrefs.GetInt(DataManager.hiscoreSaveString) >= trueIndex + 1)
            {
                roundUnlocked = true;
            }


            Image levelSymbolImage = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>();
            levelSymbolImage.sprite = levelSymbolSprites[trueIndex];
            GameManager.instance.FixImageSize(levelSymbolImage, 25, 25);


            if (levelUnlocked)
            {
                backgroundImageLeft.color = levelProgressBackgroundColor;
                backgroundImageTop.color = levelProgressBackgroundColor;
                backgroundImageRight.color = levelProgressBackgroundColor;
            }
            else
            {
                backgroundImageLeft.color = greyBackground;
                backgroundImageTop.color = greyBackground;
                backgroundImageRight.color = greyBackground;
            }
            if (roundUnlocked)
            {
                roundBackgroundImageLeft.color = roundProgressBackgroundColor;
                roundBackgroundImageTop.color = roundProgressBackgroundColor;
                roundBackgroundImageRight.color = roundProgressBackgroundColor;
            }
            else
            {
                roundBackgroundImageLeft.color = greyBackground;
                roundBackgroundImageTop.color = greyBackground;
                roundBackgroundImageRight.color = greyBackground;
            }
            // Row 0 has nothing before it, so both halves hide children 0 and 3.
            if (trueIndex == 0)
            {
                trans.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                trans.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);

                trans.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
                trans.GetChild(0).GetChild(1).GetChild(3).gameObject.SetActive(false);

            }
             
            // Row 0 also hides its whole round half, so round 1's reward, still set up below, is
            // not visible; row 1 then hides children 0 and 3 of its round half as the first shown
            // round card.
            if (trueIndex == 0)
            {
                trans.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
            if (trueIndex == 1)
            {
                trans.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
                trans.GetChild(0).GetChild(1).GetChild(3).gameObject.SetActive(false);
            }

            // Padding: row 8 shows "09" and row 9 shows "10".
            if (trueIndex < 9)
            {
                trans.GetChild(0).GetChild(0).GetChild(5).GetChild(1).GetComponent<Text>().text = "0" + (trueIndex + 1);

            }
            else
            {
                trans.GetChild(0).GetChild(0).GetChild(5).GetChild(1).GetComponent<Text>().text = (trueIndex + 1) + string.Empty;
            }


            string theLevReward = levelRewardIdentifiers[trueIndex];

            GameObject weaponGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(3).gameObject;
            GameObject currencyGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(4).gameObject;
            GameObject coinGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(5).gameObject;
            GameObject diaGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(6).gameObject;
            // All five level reward widgets are hidden first so that, after each refresh, only the
            // one matching the reward shows.
            GameObject curGo = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(7).gameObject;

            weaponGo.SetActive(false);
            currencyGo.SetActive(false);
            coinGo.SetActive(false);
            diaGo.SetActive(false);
            curGo.SetActive(false);

            Text rewardTypeText = trans.GetChild(0).GetChild(0).GetChild(5).GetChild(2).GetComponent<Text>();

            if (theLevReward.Contains("WEAPON"))
            {
                weaponGo.SetActive(true);
                int weaponInt = 0;
                string sentString = string.Empty;
                if (theLevReward.Length == 7)
                {
                    sentString = theLevReward[6].ToString();
                }
                if (theLevReward.Length == 8)
                {
                    sentString = theLevReward[6].ToString();
                    sentString += theLevReward[7].ToString();
                }
                int.TryParse(sentString, out weaponInt);
                weaponGo.transform.GetChild(0).GetComponent<Image>().sprite = WeaponManager.instance.weaponUiSprites[weaponInt];
                // Locked rewards keep their sprite and differ only by the lockedColor tint.
                if (levelUnlocked)
                {
                    weaponGo.transform.GetChild(0).GetComponent<Image>().color = unlockedColor;
                }
                else
                {
                    weaponGo.transform.GetChild(0).GetComponent<Image>().color = lockedColor;
                }

                GameManager.instance.FixImageSize(weaponGo.transform.GetChild(0).GetComponent<Image>(), 200, 200);

                rewardTypeText.text = "weapon";
            }
            if (theLevReward == "Coins")
            {
                coinGo.SetActive(true);
                // Level rewards pass the zero-based row, which GetReward shifts up by one, while
                // round rewards below pass row + 1 themselves; row 4 shows 25 level coins and 50
                // round coins.
                coinGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Coins", "Level", trueIndex) + string.Empty;
                rewardTypeText.text = "coins";
            }
            if (theLevReward == "Diamonds")
            {
                diaGo.SetActive(true);
                diaGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Diamonds", "Level", trueIndex) + string.Empty;
                rewardTypeText.text = "diamonds";
            }


            if (trueIndex < 9)
            {
                trans.GetChild(0).GetChild(1).GetChild(5).GetChild(1).GetComponent<Text>().text = "0" + (trueIndex + 1);

            }
            else
            {
                trans.GetChild(0).GetChild(1).GetChild(5).GetChild(1).GetComponent<Text>().text = (trueIndex + 1) + string.Empty;
            }

            // The round half's reward panel differs from the level half: coins sit at child 4 and
            // diamonds at child 5.
            Text roundRewardTypeText = trans.GetChild(0).GetChild(1).GetChild(5).GetChild(2).GetComponent<Text>();

            GameObject itemGo = trans.GetChild(0).GetChild(1).GetChild(5).GetChild(3).gameObject;
            GameObject roundCoinsGo = trans.GetChild(0).GetChild(1).GetChild(5).GetChild(4).gameObject;
            GameObject roundDiamondsGo = trans.GetChild(0).GetChild(1).GetChild(5).GetChild(5).gameObject;

            itemGo.SetActive(false);
            roundCoinsGo.SetActive(false);
            roundDiamondsGo.SetActive(false);

            // Indexed by row, so row i holds the reward for round i + 1, matching the round - 1
            // lookup in ClaimNextReward.
            string roundReward = roundRewardIdentifiers[trueIndex];
            if (roundReward.Contains("ITEM"))
            {
                itemGo.SetActive(true);
                roundRewardTypeText.text = "item";
                int itemIndex = 0;
                string sentString = string.Empty;
                if (roundReward.Length == 5)
                {
                    sentString = roundReward[4].ToString();
                }
                if (roundReward.Length == 6)
                {
                    sentString = roundReward[4].ToString();
                    sentString += roundReward[5].ToString();
                }

                int.TryParse(sentString, out itemIndex);
                Image itemImage = itemGo.transform.GetChild(0).GetComponent<Image>();
                itemImage.sprite = ItemManager.instance.itemSprites[itemIndex];
                if (roundUnlocked)
                {
                    itemImage.color = unlockedColor;
                }
                else
                {
                    itemImage.color = lockedColor;
                }

                GameManager.instance.FixImageSize(itemImage, 200, 200);
            }
            if (roundReward == "Coins")
            {
                roundCoinsGo.SetActive(true);
                roundCoinsGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Coins", "Round", trueIndex + 1) + string.Empty;
                roundRewardTypeText.text = "coins";
            }
            if (roundReward == "Diamonds")
            {
                roundDiamondsGo.SetActive(true);
                roundDiamondsGo.transform.GetChild(1).GetComponent<Text>().text = GetReward("Diamonds", "Round", trueIndex + 1) + string.Empty;
                roundRewardTypeText.text = "diamonds";
            }



        }
    }

    /// <summary>
    /// Computes a reward amount for a level (zero-based, shifted up by one first) or a round
    /// (one-based as given). Coins are 5 per level or 10 per round; diamonds are 0.33 per level or
    /// 0.5 per round, truncated, with a floor of 1. Level index 8 gives 45 coins or 2 diamonds
    /// (0.33 × 9 = 2.97); round 3 gives 30 coins or 1 diamond.
    /// </summary>
    public int GetReward(string rewardType, string entryType, int entryLevelOrRound)
    {
        int amount = 0;
        if (entryType == "Level")
        {
            entryLevelOrRound++;
        }

        // An unknown rewardType skips both branches and returns 0, as do coins with an entryType
        // other than "Level" or "Round".
        if (rewardType == "Coins")
        {
            if (entryType == "Level")
            {
                amount = 5*entryLevelOrRound;
            }
            if(entryType == "Round")
            {
                amount = 10*entryLevelOrRound;
            }
        }
        if (rewardType == "Diamonds")
        {
            // Starts at 1, so an entryType other than "Level" or "Round" yields 1 diamond.
            float diamondAmount = 1;
            if (entryType == "Level")
            {
                diamondAmount = 0.33f * entryLevelOrRound;
            }
            if (entryType == "Round")
            {
                diamondAmount = 0.50f * entryLevelOrRound;
            }
            // The cast truncates toward zero, so round 1 (0.5) or level index 0 (0.33) gives 0
            // before the floor below raises it to 1.
            amount = (int)diamondAmount;

            if(amount == 0)
            {
                amount = 1;
            }
        }
        return amount;
    }

    /// <summary>
    /// Gives GameManager a start position taken from the scroll rect's current position and a
    /// target of entryIndex over the row count, e.g. entry 5 of 20 rows gives 0.25, then sets its
    /// in-progress flag.
    /// </summary>
    public void PressedProgressPathElement(int entryIndex)
    {
        GameManager.currentProgressScrollRectX = GameManager.instance.progressSelectionScrollRect.horizontalNormalizedPosition;
        GameManager.progressScrollRectAdjustInProgress = true;
        GameManager.wantedProgressScrollRectX = (float)entryIndex / (float)progressPathContentHolder.transform.childCount;
    }
}
