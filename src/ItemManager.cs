/*
 * Drives the item screen. It fills a scrolling list of item entries from parallel inspector lists
 * and decides which items are unlocked from the saved high score or silo-mark count. It then
 * equips unlocked items into up to four slots, and the number of open slots grows with purchases
 * or player level. Tapping an entry either scrolls the list to it or, if it is already the current
 * one, equips it directly or opens a slot chooser whose buttons call SetItem1 to SetItem4.
 * Equipped item indices live in four static fields saved to PlayerPrefs, and each equip rebuilds
 * the list and the bottom arsenal from those fields. Other scripts read the same fields through
 * RequestCurrentBoostFromItems to sum the bonuses of the equipped items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton MonoBehaviour reached through the static instance. Item data is kept in parallel lists
/// indexed by item index, and the entry at list position n stands for item index n + 1.
/// </summary>
public class ItemManager : MonoBehaviour
{
    //script managing all item-based actions

    public static ItemManager instance;
    /// <summary>
    /// Zero-based position of the current entry in the on-screen list, not an item index. Add 1
    /// before indexing the item data lists, as SetItem1 to SetItem4 do and as the callers of
    /// IsRequestedItemUnlocked do.
    /// </summary>
    public static int currentSelectetItemInList;   
    /// <summary>
    /// Every image here shows the item equipped in slot 1 and is refreshed by UpdateItemArsenal;
    /// the slot 2 to 4 lists work the same way for their slots. SetItemN plays the Animation of
    /// each of these images that is active in the hierarchy, so each needs an Animation component.
    /// </summary>
    public List<Image> itemSlot1itemImages = new List<Image>();
    public List<Image> itemSlot2itemImages = new List<Image>();
    public List<Image> itemSlot3itemImages = new List<Image>();
    public List<Image> itemSlot4itemImages = new List<Image>();
    /// <summary>
    /// Alternative arsenal layouts for one to four open slots; UpdateItemArsenal activates exactly
    /// one of them and deactivates the other three.
    /// </summary>
    public GameObject menuItemArsenal1slots;
    public GameObject menuItemArsenal2slots;
    public GameObject menuItemArsenal3slots;
    public GameObject menuItemArsenal4slots;
    /// <summary>
    /// Parent whose children are the item entries. A child's sibling index is its list position,
    /// and UpdateItemSelection reaches name, image, info and locked panels by fixed child indices
    /// under each child's first child.
    /// </summary>
    public GameObject itemListContentHolder;
    /// <summary>
    /// Item index equipped in each of the four slots, shared statically so other scripts can read
    /// them. LoadSelectedItems fills them from PlayerPrefs, which yields 0 for a key never saved,
    /// so item index 0 is what an untouched slot holds.
    /// </summary>
    public static int selectedItem1index;
    public static int selectedItem2index;
    public static int selectedItem3index;
    public static int selectedItem4index;

    /// <summary>
    /// All item data lists are indexed by item index, and entry n reads index n + 1, so each list
    /// needs at least one more element than there are entries.
    /// </summary>
    [Space(10)]
    [Header("The following lists need to have equal amount of elements!")]
    public List<string> itemNames = new List<string>();
    public List<string> itemDescriptions = new List<string>();
    /// <summary>
    /// Boost type per item, compared with the string passed to RequestCurrentBoostFromItems; the
    /// matching element of itemBoostAmounts is added when the types match.
    /// </summary>
    public List<string> itemBoostTypes = new List<string>();
    public List<float> itemBoostAmounts = new List<float>();
    public List<Sprite> itemSprites = new List<Sprite>();
    /// <summary>
    /// Threshold per item: compared with the saved high score for 'Round' items and with the saved
    /// silo-mark count for 'Silo' items.
    /// </summary>
    public List<int> itemRoundRequirements = new List<int>();
    /// <summary>
    /// Only the strings 'Round' and 'Silo' can unlock an item; any other value leaves it locked in
    /// both UpdateItemSelection and IsRequestedItemUnlocked.
    /// </summary>
    public List<string> itemRequirementTypes = new List<string>();

    [Space(10)]
    public Color itemOwnedColor;
    /// <summary>
    /// Tint for the image of a locked entry, while itemOwnedColor tints unlocked ones.
    /// notActiveColor and activeColor color the equip status text of unlocked entries.
    /// </summary>
    public Color itemLockedColor;
    public Color notActiveColor;
    public Color activeColor;

    [Space(10)]
    public Sprite crownSprite;
    public Sprite siloMarkSprite;

    [Space(10)]
    public Color itemSelectionColor2;
    /// <summary>
    /// Back panel colors alternate by list position: even positions get itemSelectionColor2 and odd
    /// positions get itemSelectionColor1.
    /// </summary>
    public Color itemSelectionColor1;

    [Space(10)]
    public GameObject itemSelectorScreen;
    /// <summary>
    /// Slot buttons of the chooser screen. OpenItemSelectorScreen shows only as many as there are
    /// open slots and places them evenly around the centre.
    /// </summary>
    public GameObject itemSelectorItemSlot1;
    public GameObject itemSelectorItemSlot2;
    public GameObject itemSelectorItemSlot3;
    public GameObject itemSelectorItemSlot4;
    public Image itemSelectorItemSlot1image;
    public Image itemSelectorItemSlot2image;
    public Image itemSelectorItemSlot3image;
    public Image itemSelectorItemSlot4image;
    public Text itemSelectorItemSlot1description;
    public Text itemSelectorItemSlot2description;
    public Text itemSelectorItemSlot3description;
    public Text itemSelectorItemSlot4description;
    /// <summary>
    /// Played on the chosen slot by CloseItemSelectorScreenWithDelay just before the chooser
    /// closes.
    /// </summary>
    public Animation itemSelectorItemSlot1animation;
    public Animation itemSelectorItemSlot2animation;
    public Animation itemSelectorItemSlot3animation;
    public Animation itemSelectorItemSlot4animation;
    public Image itemSelectorTitleItemImage;
    public Text itemSelectorTitleText;
    /// <summary>
    /// Shown in a chooser slot whose selected index is negative, together with the text 'Empty'.
    /// </summary>
    public Sprite unselectedItemSprite;

    /// <summary>
    /// Player level thresholds for slots 2 to 4, checked against playerLevel + 1 in
    /// HasAccessToItemSlot. A purchase flag opens a slot whatever the level.
    /// </summary>
    int levelRequirementItemSlot2 = 30;
    int levelRequirementItemSlot3 = 60;
    int levelRequirementItemSlot4 = 90;

    ///////////////////////////

    void Awake()
    {
        // Whichever ItemManager runs Awake last is the one every static caller reaches.
        instance = this;
    }

    ///////////////////////////

    public void UpdateItemSelection()
    {
        // Both save values are read once for the whole loop, whereas IsRequestedItemUnlocked reads
        // PlayerPrefs on each call.
        int currentHiScore = PlayerPrefs.GetInt(DataManager.hiscoreSaveString);
        int currentSiloMarks = PlayerPrefs.GetInt(DataManager.siloMarksSaveString);      

        foreach (Transform entry in itemListContentHolder.transform)
        {
            // The sibling index is the list position, so the first entry shows item index 1 and
            // item index 0 never gets an entry of its own.
            int itemIndex = entry.GetSiblingIndex();
            itemIndex++; //since items start from index '1'

            // Unlock rule: 'Round' items need a high score at least equal to the requirement,
            // 'Silo' items at least that many silo marks. For example, requirement 20 with a high
            // score of 19 stays locked, and with 20 it unlocks.
            string entryRequirementType = itemRequirementTypes[itemIndex];            

            //check if player can use this item
            bool playerHasAccessToItem = false;
            if (entryRequirementType == "Round" && currentHiScore >= itemRoundRequirements[itemIndex])
            {
                playerHasAccessToItem = true;
            }            
            if (entryRequirementType == "Silo" && currentSiloMarks >= itemRoundRequirements[itemIndex])
            {
                playerHasAccessToItem = true;
            }
            
            //color of item back panel
            if ((itemIndex - 1) % 2 == 0)
            {
                //1
                entry.GetChild(0).GetChild(0).GetComponent<Image>().color = itemSelectionColor2;
            }
            else
            {
                //2
                entry.GetChild(0).GetChild(0).GetComponent<Image>().color = itemSelectionColor1;
            }

            //color and sprite of item image
            Image itemImage = entry.GetChild(0).GetChild(2).GetComponent<Image>();
            // The sprite is set for every entry, locked or not; only the tint below tells the two
            // apart.
            itemImage.sprite = itemSprites[itemIndex];
            // After each sprite change the image is passed to GameManager.FixImageSize with a 200
            // by 200 size.
            GameManager.instance.FixImageSize(itemImage, 200, 200);

            if (playerHasAccessToItem)
            {
                // Unlocked entries show the real name, the bonus description and whether the item
                // is equipped.
                itemImage.color = itemOwnedColor;

                //name of item
                entry.GetChild(0).GetChild(1).GetComponent<Text>().text = itemNames[itemIndex];

                //item description
                entry.GetChild(0).GetChild(3).gameObject.SetActive(true);
                // Child 3 holds the unlocked info and child 4 the locked info; each branch turns
                // one on and the other off, so exactly one is visible per entry.
                entry.GetChild(0).GetChild(4).gameObject.SetActive(false);
                entry.GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = "BONUS";
                entry.GetChild(0).GetChild(3).GetChild(2).GetComponent<Text>().text = itemDescriptions[itemIndex];

                //item active or not?
                string isItemActiveString = "press to equip";
                // An item counts as equipped if any of the four slot fields holds its index,
                // including a slot that is not open.
                if (selectedItem1index == itemIndex || selectedItem2index == itemIndex || selectedItem3index == itemIndex || selectedItem4index == itemIndex)
                {
                    isItemActiveString = "activated";
                    entry.GetChild(0).GetChild(3).GetChild(3).GetComponent<Text>().color = activeColor;
                }
                else
                {
                    entry.GetChild(0).GetChild(3).GetChild(3).GetComponent<Text>().color = notActiveColor;
                }
                entry.GetChild(0).GetChild(3).GetChild(3).GetComponent<Text>().text = isItemActiveString;

                //disable 'NEW!' mark
                if (entry.GetComponent<UiElementScript>().claimedNewStatusOfThisElement)
                {
                    // The 'NEW!' mark is hidden only once the entry's UiElementScript reports its
                    // new status as claimed; otherwise it is left as it was.
                    entry.GetComponent<UiElementScript>().newObject.SetActive(false);
                }
            }
            else
            {
                //name of item
                itemImage.color = itemLockedColor;
                // Locked entries hide the item name as well as showing the locked tint.
                entry.GetChild(0).GetChild(1).GetComponent<Text>().text = "LOCKED";

                //item description
                entry.GetChild(0).GetChild(3).gameObject.SetActive(false);
                entry.GetChild(0).GetChild(4).gameObject.SetActive(true);
                // The same requirement number is shown for every type, so for "Silo" items
                // itemRoundRequirements holds the number of silo marks needed.
                entry.GetChild(0).GetChild(4).GetChild(2).GetComponent<Text>().text = itemRoundRequirements[itemIndex] + "";
                // The two type checks choose the icon and the label. For any other type these
                // children keep whatever they showed before.
                if (entryRequirementType == "Round")
                {
                    entry.GetChild(0).GetChild(4).GetChild(3).GetComponent<Image>().sprite = crownSprite;                  
                    entry.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = "unlocked at round";
                }
                if (entryRequirementType == "Silo")
                {
                    entry.GetChild(0).GetChild(4).GetChild(3).GetComponent<Image>().sprite = siloMarkSprite;                  
                    entry.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = "unlocked after finding";
                }
            }
        }

        //update bottom item arsenal
        UpdateItemArsenal();
    }

    ///////////////////////////    

    public bool IsRequestedItemUnlocked(int itemIndex)
    {
        //function to quick-check item unlock status

        bool isReqItemUnlocked = false;

        // Takes an item index, not a list position; callers pass currentSelectetItemInList + 1 or
        // entryItemIndex + 1. It uses the same rule as UpdateItemSelection.
        string entryRequirementType = itemRequirementTypes[itemIndex];
        if (entryRequirementType == "Round" && PlayerPrefs.GetInt(DataManager.hiscoreSaveString) >= itemRoundRequirements[itemIndex])
        {
            isReqItemUnlocked = true;
        }
        if (entryRequirementType == "Silo" && PlayerPrefs.GetInt(DataManager.siloMarksSaveString) >= itemRoundRequirements[itemIndex])
        {
            isReqItemUnlocked = true;
        }

        return isReqItemUnlocked;
    }

    ///////////////////////////

    public void PressedItemElement(int entryItemIndex)
    {
        // A tap on the entry that is already current tries to equip it. A tap on any other entry
        // only starts scrolling towards it, so equipping a new entry takes two taps.
        if (entryItemIndex == currentSelectetItemInList)
        {
            //already active, proceed         
            if (IsRequestedItemUnlocked(entryItemIndex + 1))
            {
                //item unlocked
                //check which slot is eligible
                int eligibleSlot = 0; //0 = none, 1 = slot1, etc.
                // Open slots are counted as a contiguous run from slot 2: slot 3 is checked only
                // if slot 2 is open, so a bought slot 3 without slot 2 still counts as one slot
                // here. OpenItemSelectorScreen and UpdateItemArsenal use the same nesting.
                if (HasAccessToItemSlot(2))
                {
                    if (HasAccessToItemSlot(3))
                    {
                        if (HasAccessToItemSlot(4))
                        {
                            eligibleSlot = 4;
                        }
                        else
                        {
                            eligibleSlot = 3;
                        }
                    }
                    else
                    {
                        eligibleSlot = 2;
                    }
                }
                else
                {
                    eligibleSlot = 1;
                }

                // With only slot 1 open there is nothing to choose, so the item is equipped at
                // once. SetItem1 reads currentSelectetItemInList, which equals entryItemIndex in
                // this branch.
                if (eligibleSlot == 1)
                {
                    //direct set
                    SetItem1();
                }
                else
                {
                    //open slot set screen
                    OpenItemSelectorScreen(entryItemIndex);
                }              
            }
            else
            {
                //item locked, play error sound
                AudioManager.instance.ErrorSound2();
            }
        }
        else
        {
            //multiple-frame scrolling
            GameManager.currentItemScrollRectX = GameManager.instance.itemSelectionScrollRect.horizontalNormalizedPosition; //this variable is used to make sure each ms's scrolling time only depends on the ms's range with the target
            GameManager.itemScrollRectAdjustInProgress = true;
            // Target scroll position is the entry's position divided by the entry count; for
            // example, entry 3 of 10 entries gives 0.3. The flag set above marks the scroll as in
            // progress for GameManager.
            GameManager.wantedItemScrollRectX = (float)entryItemIndex / (float)itemListContentHolder.transform.childCount;
        }
    }

    ///////////////////////////

    public void OpenItemSelectorScreen(int entryItemIndex)
    {
        //refresh screen
        itemSelectorScreen.SetActive(true);

        // Same contiguous slot count as in PressedItemElement; the count also selects what
        // ItemSelectorAudio plays.
        int eligibleSlot = 0; //0 = none, 1 = slot1, etc.
        if (HasAccessToItemSlot(2))
        {
            if (HasAccessToItemSlot(3))
            {
                if (HasAccessToItemSlot(4))
                {
                    eligibleSlot = 4;
                }
                else
                {
                    eligibleSlot = 3;
                }
            }
            else
            {
                eligibleSlot = 2;
            }
        }
        else
        {
            eligibleSlot = 1;
        }

        //play sound
        AudioManager.instance.ItemSelectorAudio(eligibleSlot);

        //setup slots
        if (eligibleSlot == 1)
        {
            // Slots are 230 units apart and centred on zero: one slot sits at 0, two at -115 and
            // 115, three at -230, 0 and 230, and four at -345, -115, 115 and 345.
            itemSelectorItemSlot1.SetActive(true);
            itemSelectorItemSlot2.SetActive(false);
            itemSelectorItemSlot3.SetActive(false);
            itemSelectorItemSlot4.SetActive(false);
            itemSelectorItemSlot1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        if (eligibleSlot == 2)
        {
            itemSelectorItemSlot1.SetActive(true);
            itemSelectorItemSlot2.SetActive(true);
            itemSelectorItemSlot3.SetActive(false);
            itemSelectorItemSlot4.SetActive(false);
            itemSelectorItemSlot1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-115, 0);
            itemSelectorItemSlot2.GetComponent<RectTransform>().anchoredPosition = new Vector2(115, 0);
        }
        if (eligibleSlot == 3)
        {
            itemSelectorItemSlot1.SetActive(true);
            itemSelectorItemSlot2.SetActive(true);
            itemSelectorItemSlot3.SetActive(true);
            itemSelectorItemSlot4.SetActive(false);
            itemSelectorItemSlot1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-230, 0);
            itemSelectorItemSlot2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            itemSelectorItemSlot3.GetComponent<RectTransform>().anchoredPosition = new Vector2(230, 0);
        }
        if (eligibleSlot == 4)
        {
            itemSelectorItemSlot1.SetActive(true);
            itemSelectorItemSlot2.SetActive(true);
            itemSelectorItemSlot3.SetActive(true);
            itemSelectorItemSlot4.SetActive(true);
            itemSelectorItemSlot1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-345, 0);
            itemSelectorItemSlot2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-115, 0);
            itemSelectorItemSlot3.GetComponent<RectTransform>().anchoredPosition = new Vector2(115, 0);
            itemSelectorItemSlot4.GetComponent<RectTransform>().anchoredPosition = new Vector2(345, 0);
        }

        //setup active
        if (selectedItem1index >= 0)
        {
            // Each slot shows the sprite and description of its equipped item. Item index 0 passes
            // the >= 0 test and shows the first element of the lists.
            itemSelectorItemSlot1image.sprite = itemSprites[selectedItem1index];
            itemSelectorItemSlot1description.text = itemDescriptions[selectedItem1index];
        }
        else
        {
            itemSelectorItemSlot1image.sprite = unselectedItemSprite;
            itemSelectorItemSlot1description.text = "Empty";
        }
        if (selectedItem2index >= 0)
        {
            itemSelectorItemSlot2image.sprite = itemSprites[selectedItem2index];
            itemSelectorItemSlot2description.text = itemDescriptions[selectedItem2index];
        }
        else
        {
            itemSelectorItemSlot2image.sprite = unselectedItemSprite;
            itemSelectorItemSlot2description.text = "Empty";
        }
        if (selectedItem3index >= 0)
        {
            itemSelectorItemSlot3image.sprite = itemSprites[selectedItem3index];
            itemSelectorItemSlot3description.text = itemDescriptions[selectedItem3index];
        }
        else
        {
            itemSelectorItemSlot3image.sprite = unselectedItemSprite;
            itemSelectorItemSlot3description.text = "Empty";
        }
        if (selectedItem4index >= 0)
        {
            itemSelectorItemSlot4image.sprite = itemSprites[selectedItem4index];
            itemSelectorItemSlot4description.text = itemDescriptions[selectedItem4index];
        }
        else
        {
            itemSelectorItemSlot4image.sprite = unselectedItemSprite;
            itemSelectorItemSlot4description.text = "Empty";
        }

        //setup title
        itemSelectorTitleItemImage.sprite = itemSprites[entryItemIndex + 1];
        itemSelectorTitleText.text = "Choose slot for";

        //other
        GameManager.instance.FixImageSize(itemSelectorTitleItemImage, 50, 50);

        // After their sprites are set, slot images get a 300 by 300 size and the title image a 50
        // by 50 size.
        GameManager.instance.FixImageSize(itemSelectorItemSlot1image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot2image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot3image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot4image, 300, 300);
    }

    /// <summary>
    /// Hides the chooser at once, without the closing animation and delay used by
    /// CloseItemSelectorScreenWithDelay.
    /// </summary>
    public void CloseItemSelectorScreen()
    {
        //refresh screen
        itemSelectorScreen.SetActive(false);
    }

    /// <summary>
    /// Slot button handlers: each equips into its slot and then closes the chooser with that slot's
    /// animation. The chooser closes even when SetItemN refused the item or the game is running.
    /// </summary>
    public void ClickSlot1onItemSelector()
    {
        SetItem1();
        CloseItemSelectorScreenWithDelay(1);
    }
    public void ClickSlot2onItemSelector()
    {
        SetItem2();
        CloseItemSelectorScreenWithDelay(2);
    }
    public void ClickSlot3onItemSelector()
    {
        SetItem3();
        CloseItemSelectorScreenWithDelay(3);
    }
    public void ClickSlot4onItemSelector()
    {
        SetItem4();
        CloseItemSelectorScreenWithDelay(4);
    }

    /// <summary>
    /// Redraws all four chooser slots from the selected fields first, so the slot just changed
    /// already shows its new item while its animation plays. A slot value outside 1 to 4 plays no
    /// animation but still closes the screen.
    /// </summary>
    public void CloseItemSelectorScreenWithDelay(int slot)
    {
        //refresh screen
        if (selectedItem1index >= 0)
        {
            itemSelectorItemSlot1image.sprite = itemSprites[selectedItem1index];
            itemSelectorItemSlot1description.text = itemDescriptions[selectedItem1index];
        }
        else
        {
            itemSelectorItemSlot1image.sprite = unselectedItemSprite;
            itemSelectorItemSlot1description.text = "Empty";
        }
        if (selectedItem2index >= 0)
        {
            itemSelectorItemSlot2image.sprite = itemSprites[selectedItem2index];
            itemSelectorItemSlot2description.text = itemDescriptions[selectedItem2index];
        }
        else
        {
            itemSelectorItemSlot2image.sprite = unselectedItemSprite;
            itemSelectorItemSlot2description.text = "Empty";
        }
        if (selectedItem3index >= 0)
        {
            itemSelectorItemSlot3image.sprite = itemSprites[selectedItem3index];
            itemSelectorItemSlot3description.text = itemDescriptions[selectedItem3index];
        }
        else
        {
            itemSelectorItemSlot3image.sprite = unselectedItemSprite;
            itemSelectorItemSlot3description.text = "Empty";
        }
        if (selectedItem4index >= 0)
        {
            itemSelectorItemSlot4image.sprite = itemSprites[selectedItem4index];
            itemSelectorItemSlot4description.text = itemDescriptions[selectedItem4index];
        }
        else
        {
            itemSelectorItemSlot4image.sprite = unselectedItemSprite;
            itemSelectorItemSlot4description.text = "Empty";
        }       
        GameManager.instance.FixImageSize(itemSelectorItemSlot1image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot2image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot3image, 300, 300);
        GameManager.instance.FixImageSize(itemSelectorItemSlot4image, 300, 300);

        if (slot == 1)
        {
            itemSelectorItemSlot1animation.Play();
        }
        if (slot == 2)
        {
            itemSelectorItemSlot2animation.Play();
        }
        if (slot == 3)
        {
            itemSelectorItemSlot3animation.Play();
        }
        if (slot == 4)
        {
            itemSelectorItemSlot4animation.Play();
        }
        StartCoroutine(CloseItemSelectorScreenWithDelayOrder());
    }

    /// <summary>
    /// Sets the Animator's State parameter to 1, then waits half a second before deactivating the
    /// chooser, giving the closing animation time to play.
    /// </summary>
    IEnumerator CloseItemSelectorScreenWithDelayOrder()
    {
        itemSelectorScreen.GetComponent<Animator>().SetInteger("State", 1);
        yield return new WaitForSeconds(0.5f);
        itemSelectorScreen.SetActive(false);
    }

    ///////////////////////////

    public void SetItem1()
    {
        // Equipping is allowed only while no game is running, and HasAccessToItemSlot(1) always
        // returns true. While gameOn is true the method does nothing at all, with no sound and no
        // refresh.
        if (GameManager.gameOn == false && HasAccessToItemSlot(1))
        {
            if (IsRequestedItemUnlocked(currentSelectetItemInList + 1))
            {
                //item copy checks
                if (selectedItem2index == currentSelectetItemInList + 1)
                {
                    // Swaps instead of duplicating: a slot that already holds the new item
                    // receives slot 1's old item. For example, with slot 1 = 5 and slot 3 = 7,
                    // equipping 7 into slot 1 leaves slot 3 = 5 and slot 1 = 7.
                    selectedItem2index = selectedItem1index;
                }
                if (selectedItem3index == currentSelectetItemInList + 1)
                {
                    selectedItem3index = selectedItem1index;
                }
                if (selectedItem4index == currentSelectetItemInList + 1)
                {
                    selectedItem4index = selectedItem1index;
                }

                //set
                selectedItem1index = currentSelectetItemInList + 1;
                // Saved straight away, so PlayerPrefs matches the static fields after each
                // successful equip.
                SaveSelectedItems();
                foreach (Image img in itemSlot1itemImages)
                {
                    if (img.gameObject.activeInHierarchy)
                    {
                        // Only images active in the hierarchy play the success effect, so slot 1
                        // images in hidden arsenal layouts stay still.
                        img.GetComponent<Animation>().Play(); //item slot fx - success
                    }
                }
                AudioManager.instance.SelectItemSound();
            }
            else
            {
                //item inaccessible
                AudioManager.instance.ErrorSound2();
            }

            //refresh screen            
            UpdateItemSelection();

            // Runs whether or not the item was unlocked, like the list refresh above it.
            GameManager.instance.DeactivateSmallGuide("Item");
        }
    }

    public void SetItem2()
    {
        // Same flow as SetItem1 for slot 2, except that a slot without access opens the
        // 'ItemSlot2' purchase screen instead.
        if (GameManager.gameOn == false)
        {
            if (HasAccessToItemSlot(2))
            {
                if (IsRequestedItemUnlocked(currentSelectetItemInList + 1))
                {
                    //item copy checks
                    if (selectedItem1index == currentSelectetItemInList + 1)
                    {
                        // Swap as in SetItem1: a slot that already holds the new item receives
                        // slot 2's old item, so no item sits in two slots.
                        selectedItem1index = selectedItem2index;
                    }
                    if (selectedItem3index == currentSelectetItemInList + 1)
                    {
                        selectedItem3index = selectedItem2index;
                    }
                    if (selectedItem4index == currentSelectetItemInList + 1)
                    {
                        selectedItem4index = selectedItem2index;
                    }

                    //set
                    selectedItem2index = currentSelectetItemInList + 1;
                    SaveSelectedItems();
                    foreach (Image img in itemSlot2itemImages)
                    {
                        if (img.gameObject.activeInHierarchy)
                        {
                            img.GetComponent<Animation>().Play(); //item slot fx - success
                        }
                    }
                    AudioManager.instance.SelectItemSound();
                }
                else
                {
                    //item inaccessible
                    AudioManager.instance.ErrorSound2();
                }

                //refresh screen
                UpdateItemSelection();
            }
            else
            {
                //item slot inaccessible
                GameManager.instance.OpenPurchaseScreen("ItemSlot2");
            }
        }        
    }
    public void SetItem3()
    {
        // Slot 3 version of SetItem2; without access it opens the 'ItemSlot3' purchase screen.
        // Access here is checked for slot 3 alone, not through the contiguous count the chooser
        // uses.
        if (GameManager.gameOn == false)
        {
            if (HasAccessToItemSlot(3))
            {
                if (IsRequestedItemUnlocked(currentSelectetItemInList + 1))
                {
                    //item copy checks
                    if (selectedItem1index == currentSelectetItemInList + 1)
                    {
                        // A slot that already holds the new item receives slot 3's old item.
                        selectedItem1index = selectedItem3index;
                    }
                    if (selectedItem2index == currentSelectetItemInList + 1)
                    {
                        selectedItem2index = selectedItem3index;
                    }
                    if (selectedItem4index == currentSelectetItemInList + 1)
                    {
                        selectedItem4index = selectedItem3index;
                    }

                    //set
                    selectedItem3index = currentSelectetItemInList + 1;
                    SaveSelectedItems();
                    foreach (Image img in itemSlot3itemImages)
                    {
                        if (img.gameObject.activeInHierarchy)
                        {
                            img.GetComponent<Animation>().Play(); //item slot fx - success
                        }
                    }
                    AudioManager.instance.SelectItemSound();
                }
                else
                {
                    //item inaccessible
                    AudioManager.instance.ErrorSound2();
                }

                //refresh screen
                UpdateItemSelection();
            }
            else
            {
                //item slot inaccessible
                GameManager.instance.OpenPurchaseScreen("ItemSlot3");
            }
        }       
    }
    public void SetItem4()
    {
        // Slot 4 version of SetItem2; without access it opens the 'ItemSlot4' purchase screen,
        // checked for slot 4 alone.
        if (GameManager.gameOn == false)
        {
            if (HasAccessToItemSlot(4))
            {
                if (IsRequestedItemUnlocked(currentSelectetItemInList + 1))
                {
                    //item copy checks
                    if (selectedItem1index == currentSelectetItemInList + 1)
                    {
                        // A slot that already holds the new item receives slot 4's old item.
                        selectedItem1index = selectedItem4index;
                    }
                    if (selectedItem2index == currentSelectetItemInList + 1)
                    {
                        selectedItem2index = selectedItem4index;
                    }
                    if (selectedItem3index == currentSelectetItemInList + 1)
                    {
                        selectedItem3index = selectedItem4index;
                    }

                    //set
                    selectedItem4index = currentSelectetItemInList + 1;
                    SaveSelectedItems();
                    foreach (Image img in itemSlot4itemImages)
                    {
                        if (img.gameObject.activeInHierarchy)
                        {
                            img.GetComponent<Animation>().Play(); //item slot fx - success
                        }
                    }
                    AudioManager.instance.SelectItemSound();
                }
                else
                {
                    //item inaccessible
                    AudioManager.instance.ErrorSound2();
                }

                //refresh screen
                UpdateItemSelection();
            }
            else
            {
                //item slot inaccessible
                GameManager.instance.OpenPurchaseScreen("ItemSlot4");
            }
        }        
    }

    /// <summary>
    /// Writes the four slot indices under the keys SelIt1 to SelIt4. LoadSelectedItems reads the
    /// same keys, so both must change together.
    /// </summary>
    public void SaveSelectedItems()
    {
        //save selected items
        PlayerPrefs.SetInt("SelIt1", selectedItem1index);
        PlayerPrefs.SetInt("SelIt2", selectedItem2index);
        PlayerPrefs.SetInt("SelIt3", selectedItem3index);
        PlayerPrefs.SetInt("SelIt4", selectedItem4index);
    }
    /// <summary>
    /// Keys that were never saved read as 0, so a fresh save puts item index 0 in every slot.
    /// </summary>
    public void LoadSelectedItems()
    {
        //load selected items
        selectedItem1index = PlayerPrefs.GetInt("SelIt1");
        selectedItem2index = PlayerPrefs.GetInt("SelIt2");
        selectedItem3index = PlayerPrefs.GetInt("SelIt3");
        selectedItem4index = PlayerPrefs.GetInt("SelIt4");
    }

    ///////////////////////////

    public void UpdateItemArsenal()
    {
        //set image size    
        int targetImageSizeX = 120;
        // Every arsenal image gets a 120 by 60 size.
        int targetImageSizeY = 60;

        //setup based on what slots are activated
        if (HasAccessToItemSlot(2))
        {
            // The nested checks give the contiguous slot count. Only the matching layout is
            // activated and only the images of counted slots get new sprites, so images of other
            // slots keep their previous sprites.
            if (HasAccessToItemSlot(3))
            {
                if (HasAccessToItemSlot(4))
                {
                    //4 slots activated
                    menuItemArsenal1slots.SetActive(false);
                    menuItemArsenal2slots.SetActive(false);
                    menuItemArsenal3slots.SetActive(false);
                    menuItemArsenal4slots.SetActive(true);

                    //update item images
                    foreach (Image img in itemSlot1itemImages)
                    {
                        img.sprite = itemSprites[selectedItem1index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                    foreach (Image img in itemSlot2itemImages)
                    {
                        img.sprite = itemSprites[selectedItem2index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                    foreach (Image img in itemSlot3itemImages)
                    {
                        img.sprite = itemSprites[selectedItem3index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                    foreach (Image img in itemSlot4itemImages)
                    {
                        img.sprite = itemSprites[selectedItem4index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                }
                else
                {
                    //3 slots activated
                    menuItemArsenal1slots.SetActive(false);
                    menuItemArsenal2slots.SetActive(false);
                    menuItemArsenal3slots.SetActive(true);
                    menuItemArsenal4slots.SetActive(false);

                    //update item images
                    foreach (Image img in itemSlot1itemImages)
                    {
                        img.sprite = itemSprites[selectedItem1index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                    foreach (Image img in itemSlot2itemImages)
                    {
                        img.sprite = itemSprites[selectedItem2index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                    foreach (Image img in itemSlot3itemImages)
                    {
                        img.sprite = itemSprites[selectedItem3index];
                        GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                    }
                }
            }
            else
            {
                //2 slots activated
                menuItemArsenal1slots.SetActive(false);
                menuItemArsenal2slots.SetActive(true);
                menuItemArsenal3slots.SetActive(false);
                menuItemArsenal4slots.SetActive(false);

                //update item images                
                foreach (Image img in itemSlot1itemImages)
                {
                    img.sprite = itemSprites[selectedItem1index];
                    GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                }
                foreach (Image img in itemSlot2itemImages)
                {
                    img.sprite = itemSprites[selectedItem2index];
                    GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
                }
            }
        }
        else
        {
            //1 slots activated
            menuItemArsenal1slots.SetActive(true);
            menuItemArsenal2slots.SetActive(false);
            menuItemArsenal3slots.SetActive(false);
            menuItemArsenal4slots.SetActive(false);

            //update item images            
            foreach (Image img in itemSlot1itemImages)
            {
                img.sprite = itemSprites[selectedItem1index];
                GameManager.instance.FixImageSize(img, targetImageSizeX, targetImageSizeY);
            }
        }
    }

    public void HighlightSelectedItem()
    {
        // Uses the list position directly as the child index, with no + 1. It only sets playAnim
        // on the entry's UiElementScript.
        itemListContentHolder.transform.GetChild(currentSelectetItemInList).GetComponent<UiElementScript>().playAnim = true;
    }    

    public float RequestCurrentBoostFromItems(string entryType)
    {
        // Sums the boost of every equipped item whose boost type matches entryType, over all four
        // slots whether open or not. For example, slots 1 and 3 holding matching items worth 0.1
        // and 0.25 give 0.35, and no match at all gives 0.
        float itemBoostAmount = 0;

        //item1       
        if (itemBoostTypes[selectedItem1index] == entryType)
        {
            itemBoostAmount += itemBoostAmounts[selectedItem1index];
        }


        //item2
        if (itemBoostTypes[selectedItem2index] == entryType)
        {
            itemBoostAmount += itemBoostAmounts[selectedItem2index];
        }


        //item3
        if (itemBoostTypes[selectedItem3index] == entryType)
        {
            itemBoostAmount += itemBoostAmounts[selectedItem3index];
        }


        //item4
        if (itemBoostTypes[selectedItem4index] == entryType)
        {
            itemBoostAmount += itemBoostAmounts[selectedItem4index];
        }

        return itemBoostAmount;
    }

    public bool HasAccessToItemSlot(int slot)
    {
        // Slot 1 is always open. Slots 2 to 4 open when their purchase flag in PlayerPrefs is 1 or
        // when playerLevel + 1 reaches the threshold. For example, playerLevel 29 gives 30, which
        // opens slot 2 but not slot 3. Any other slot number returns false.
        bool hasAccess = false;

        if (slot == 1)
        {
            //item slot 1
            hasAccess = true;
        }
        if (slot == 2)
        {
            //item slot 2
            if (PlayerPrefs.GetInt("HasPurchasedItemSlot2") == 1 || (GameManager.playerLevel + 1) >= levelRequirementItemSlot2)
            {
                hasAccess = true;
            }                
        }
        if (slot == 3)
        {
            //item slot 3
            if (PlayerPrefs.GetInt("HasPurchasedItemSlot3") == 1 || (GameManager.playerLevel + 1) >= levelRequirementItemSlot3)
            {
                hasAccess = true;
            }               
        }
        if (slot == 4)
        {
            //item slot 4
            if (PlayerPrefs.GetInt("HasPurchasedItemSlot4") == 1 || (GameManager.playerLevel + 1) >= levelRequirementItemSlot4)
            {
                hasAccess = true;
            }                
        }

        return hasAccess;
    }
}
