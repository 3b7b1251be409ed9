/*
 * Tracks progress on two maps, chosen by the static selectedMapNumber (0 or 1), through
 * PlayerPrefs strings whose characters line up by sibling index with children of a holder, a 'b'
 * marking that door or silo mark as opened or looted. Key counts are PlayerPrefs ints per tier.
 * Opening a gate runs in order: a caller fills the three static currentDoor fields,
 * SetWorldOpenElementToDoor shows the prompt, UnlockArea spends a key and passes a 'b' to
 * GameManager.WriteSaveString, and UpdateMap reads the door string back, hides or animates blocks
 * and rescans the pathfinding graph. During play, each key change refreshes the map-0 gateway
 * markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this object has woken; if two MapManagers exist, the
    /// later Awake wins.
    /// </summary>
    public static MapManager instance;

    /// <summary>
    /// Rescanned at the end of every UpdateMap call so the pathfinding graph matches the blocks
    /// that were just hidden or had their colliders turned off.
    /// </summary>
    public AstarPath path;

    /// <summary>
    /// Each child is one gate block whose sibling index is also its position in the "Map0doors"
    /// string ("Map1doors" for the map 1 holder), so reordering children changes which saved
    /// character belongs to which block.
    /// </summary>
    public GameObject map0blocksHolder;
	public GameObject map1blocksHolder;
	/// <summary>
	/// Children are silo marks, matched by sibling index to the characters of "Map0silos" or
	/// "Map1silos".
	/// </summary>
	public GameObject map0siloMarksHolder;
	public GameObject map1siloMarksHolder;
	/// <summary>
	/// Each master holder carries a MapScript; UpdateMap keeps only the chosen map's master active.
	/// </summary>
	public GameObject map0masterHolder;
	public GameObject map1masterHolder;

	/// <summary>
	/// If the value is anything other than 0 or 1, no map branch matches: save calls are skipped,
	/// holders keep their old values and RequestPlayerSpawnPosition returns (0, 0).
	/// </summary>
	public static int selectedMapNumber = 0;


    public List<int> mapSiloMarkRequirements;

	#region Holders

	/// <summary>
	/// Filled by UpdateCurrentMapHolders; RequestCrateSpawnPosition reads it, so that call has to
	/// happen first after a map change.
	/// </summary>
	public GameObject currentCrateSpawnPositionsHolder;
	public GameObject currentAllTreesHolder;
	public GameObject currentAllExitsHolder;


	#endregion

	#region Key UI elements

	/// <summary>
	/// Shown by UpdateMenuKeyAmounts only when all five tiers hold zero keys; ingameNoKeysHolder
	/// plays the same role for UpdateIngameKeyAmounts.
	/// </summary>
	public GameObject menuNoKeysHolder;
	public GameObject ingameNoKeysHolder;

	/// <summary>
	/// Tier n uses the nth field; the parent of each text is the object that is hidden at zero
	/// keys, not the text itself.
	/// </summary>
	public Text ingameUiKey1amountText;
	public Text ingameUiKey2amountText;
	public Text ingameUiKey3amountText;
	public Text ingameUiKey4amountText;
	public Text ingameUiKey5amountText;

	public Text menuUiKey1amountText;
	public Text menuUiKey2amountText;
	public Text menuUiKey3amountText;
	public Text menuUiKey4amountText;
	public Text menuUiKey5amountText;

	/// <summary>
	/// UpdateMenuKeyAmounts plays the animation of the tier it is given and stops all five when it
	/// is given 0.
	/// </summary>
	public Animation menuUiKey1AddAnim;
	public Animation menuUiKey2AddAnim;
	public Animation menuUiKey3AddAnim;
	public Animation menuUiKey4AddAnim;
	public Animation menuUiKey5AddAnim;

	#endregion

	#region World UI elements

	/// <summary>
	/// Moved half a unit above the chosen door; its Animator integer "State" is set to 1 when
	/// placed over a door and to 0 by DisableWorldOpenElement.
	/// </summary>
	public GameObject worldDoorUiHolder;

	public SpriteRenderer worldDoorKeySr;

	/// <summary>
	/// Indexed by tier minus one, so tier 1 uses element 0 and the list needs an entry for the
	/// highest tier any door has.
	/// </summary>
	public List<Sprite> keyTierSprites;

	/// <summary>
	/// The caller sets these three before SetWorldOpenElementToDoor and UnlockArea run: the door's
	/// sibling index in the current blocks holder, its key tier starting at 1, and the door object
	/// whose collider UnlockArea turns off.
	/// </summary>
	public static int currentDoorSelectedForOpening;
	public static int currentDoorTierSelectedForOpening;
	public static GameObject currentDoorObjectSelectedForOpening;

	/// <summary>
	/// Exactly one of these two is active: the open text when a key of the door's tier is owned,
	/// and the get text otherwise.
	/// </summary>
	public GameObject doorOpeningOpenText;
	public GameObject doorOpeningGetText;

	/// <summary>
	/// Shows the number of owned keys over the single key a door costs, for example "0/1".
	/// </summary>
	public TextMesh doorCostText;

	#endregion


	/// <summary>
	/// The last non-null door passed to SetWorldOpenElementToDoor, reused when that method is asked
	/// for the old door.
	/// </summary>
	GameObject oldDoor;



	private void Awake()
	{
		instance = this;
	}

    public void UpdateMapSelection()
    {
    }

	/// <summary>
	/// Goes through ModifyKeyAmount, so the gateway markers also refresh while a game is on.
	/// </summary>
	public void PickUpKey(int tier)
	{
		ModifyKeyAmount(tier, 1);
	}

    /// <summary>
    /// The looted object's sibling index selects the character to record, so the object must be a
    /// direct child of the current map's silo marks holder; for any other selectedMapNumber nothing
    /// is recorded, though the count and alert below still run.
    /// </summary>
    public void LootSiloMark(GameObject sourceObject)
    {
        if (selectedMapNumber == 0)
        {
            GameManager.instance.WriteSaveString(false, "b", sourceObject.transform.GetSiblingIndex(), "Map0silos", map0siloMarksHolder);
        }
        if (selectedMapNumber == 1)
        {
            GameManager.instance.WriteSaveString(false, "b", sourceObject.transform.GetSiblingIndex(), "Map1silos", map1siloMarksHolder);
        }
        // Items that unlock after finding silo marks read this count.
        PlayerPrefs.SetInt(DataManager.siloMarksSaveString, RequestSiloMarkTotalAmount(false));

        // Example: with "bab" for map 0 and "b" for map 1 the alert reads "3/4".
        GameManager.instance.ShowMidGameAlert(RequestSiloMarkTotalAmount(false) + "/" + RequestSiloMarkTotalAmount(true) + " SILO MARKS");

    }


	/// <summary>
	/// With total false, returns looted marks ("b" characters) across both maps; with total true,
	/// returns the length of both maps' strings. An absent key yields an empty string and 0.
	/// </summary>
	public int RequestSiloMarkTotalAmount(bool total)
    {
        
        // Both maps are counted whichever map is selected; for example, "ab" for map 0 and no map
        // 1 entry give 1 looted and a total of 2.
        int amount = 0;
        int sizeAmount = 0;
        foreach (char c in PlayerPrefs.GetString("Map0silos"))
        {
            if (c.ToString() == "b")
            {
                amount++;
            }
            sizeAmount++;

        }
        foreach (char c in PlayerPrefs.GetString("Map1silos"))
        {
            if (c.ToString() == "b")
            {
                amount++;
            }
            sizeAmount++;
        }
        if (total)
        {
            amount = sizeAmount; 
        }
        return amount;
    }

    #region Unlocking an Area

    /// <summary>
    /// With at least one key of the door's tier, the door opens and its block is updated; with
    /// none, the game pauses and the purchase screen opens for that tier, and no key is spent.
    /// </summary>
    public void UnlockArea()
	{
        // The three statics are copied first; UpdateMap later compares sibling indexes with
        // currentDoorSelectedForOpening directly, so that field must still name this door when
        // UpdateMap runs.
        GameObject doorObject = currentDoorObjectSelectedForOpening;
        int doorChildIndex = currentDoorSelectedForOpening;
        int doorTier = currentDoorTierSelectedForOpening;
        int keyAmount = RequestKeyAmount(doorTier);
		if(keyAmount >= 1)
		{
			ModifyKeyAmount(doorTier, -1);
            GameManager.instance.ShowMidGameAlert("NEW AREA UNLOCKED");
            if (selectedMapNumber == 0)
            {
                doorObject.GetComponent<CircleCollider2D>().enabled = false;
                // The save call has to come before UpdateMap below, which reads the door string
                // back from PlayerPrefs to find the block to animate.
                GameManager.instance.WriteSaveString(false, "b", doorChildIndex, "Map0doors", map0blocksHolder);
                // The sound call receives the number of child objects of the opened block.
                AudioManager.instance.OpenGateSounds(map0blocksHolder.transform.GetChild(doorChildIndex).childCount);
            }
            if (selectedMapNumber == 1)
            {
                doorObject.GetComponent<CircleCollider2D>().enabled = false;
                GameManager.instance.WriteSaveString(false, "b", doorChildIndex, "Map1doors", map1blocksHolder);
                AudioManager.instance.OpenGateSounds(map1blocksHolder.transform.GetChild(doorChildIndex).childCount);
            }
            // Passing withKey as true makes UpdateMap animate the block at doorChildIndex instead
            // of just hiding it.
            UpdateMap(selectedMapNumber, true);
        }
        else
		{
            GameManager.instance.PauseGame("Purchase");
            // For example, a tier 3 door opens the purchase screen with "Key3".
            string reason = "Key" + currentDoorTierSelectedForOpening.ToString();
            GameManager.instance.OpenPurchaseScreen(reason);
            AudioManager.instance.ClickSound();
		}
	}

	#endregion

	#region Handling Maps

	public void SelectMap(int number)
	{
	}

    /// <summary>
    /// Crates spawn in the selected map's crate holder.
    /// </summary>
    public void UpdateCurrentMapHolders()
    {
        // For any other map number, the holder keeps its previous value.
        if (selectedMapNumber == 0)
        {
			currentCrateSpawnPositionsHolder = map0masterHolder.GetComponent<MapScript>().crateSpawnPositionsHolder;
        }
        if (selectedMapNumber == 1)
        {
			currentCrateSpawnPositionsHolder = map1masterHolder.GetComponent<MapScript>().crateSpawnPositionsHolder;
        }
    }


    /// <summary>
    /// Each mark of the selected map is hidden when its saved character is 'b' and shown otherwise,
    /// so the saved string needs at least as many characters as the holder has children, or
    /// indexing throws.
    /// </summary>
    public void UpdateWorldSiloMarks()
	{
		if (selectedMapNumber == 0)
		{
			string siloMarkString = PlayerPrefs.GetString("Map0silos");

			foreach (Transform siloMark in map0siloMarksHolder.transform)
			{
				char c = siloMarkString[siloMark.GetSiblingIndex()];
				if (c.ToString() == "b")
				{
					siloMark.gameObject.SetActive(false);
				}
				else
				{
                    siloMark.gameObject.SetActive(true);
				}
			}
		}
		if (selectedMapNumber == 1)
		{
			string siloMarkString = PlayerPrefs.GetString("Map1silos");

			foreach (Transform siloMark in map1siloMarksHolder.transform)
			{
				char c = siloMarkString[siloMark.GetSiblingIndex()];
				if (c.ToString() == "b")
				{
					siloMark.gameObject.SetActive(false);
				}
				else
				{
					siloMark.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Shows the chosen map and applies the saved door states. With withKey, the block just unlocked
	/// animates and loses its colliders; other opened blocks, and all of them without withKey, for
	/// example on load, are simply deactivated. The scan always runs.
	/// </summary>
	public void UpdateMap(int mapNumber, bool withKey)
	{
        // Any other map number skips the door work, but the graph is still rescanned below.
        if (mapNumber == 0 || mapNumber == 1)
		{
            string doorString = PlayerPrefs.GetString(mapNumber == 0 ? "Map0doors" : "Map1doors");
            // The visible map switches before the blocks loop, leaving only the chosen master
            // active.
            map0masterHolder.SetActive(mapNumber == 0);
            map1masterHolder.SetActive(mapNumber == 1);
            // A block whose character is not 'b' is left as it is, so this loop never brings back
            // a hidden block.
            foreach (Transform childBlockEntry in (mapNumber == 0 ? map0blocksHolder : map1blocksHolder).transform)
            {
				// The door string must be at least as long as the holder's child count, or this
				// index throws.
				char c = doorString[childBlockEntry.GetSiblingIndex()];
				if (c.ToString() == "b")
				{
					// Only the block just opened stays active so its animation can play; its
					// BoxCollider2Ds are turned off by hand instead.
					if (withKey && childBlockEntry.GetSiblingIndex() == currentDoorSelectedForOpening)
					{
						Debug.Log(childBlockEntry.name);
						childBlockEntry.GetComponent<Animation>().Play();
						foreach (Transform grandchild in childBlockEntry)
						{
							// Grandchildren are checked only under a child that has its own
							// BoxCollider2D, and no deeper level is searched.
							if (grandchild.GetComponent<BoxCollider2D>() != null)
							{
								grandchild.GetComponent<BoxCollider2D>().enabled = false;
								foreach (Transform greatGrandchild in grandchild)
								{
									if (greatGrandchild.GetComponent<BoxCollider2D>() != null)
									{
										greatGrandchild.GetComponent<BoxCollider2D>().enabled = false;
									}
								}
							}
						}
					}
					else
					{
						// Deactivation also removes the block's colliders before the scan below.
						childBlockEntry.gameObject.SetActive(false);
					}
				}
			}
        }

        // Runs even when mapNumber matched nothing, so every call costs a full scan.
        path.Scan();
    }
    #endregion

    #region key stuff

    /// <summary>
    /// Each tier from 1 to 5 shows its count, or hides its panel at zero; addedTo 1 to 5 plays that
    /// tier's animation, 0 stops all five, and any other value leaves the animations as they are.
    /// </summary>
    public void UpdateMenuKeyAmounts(int addedTo)
	{
		bool shouldHaveNoKeys = true;
		if (RequestKeyAmount(1) == 0)
		{
			menuUiKey1amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			if (!menuUiKey1amountText.transform.parent.gameObject.activeInHierarchy)
			{
				menuUiKey1amountText.transform.parent.gameObject.SetActive(true);
			}
			menuUiKey1amountText.text = RequestKeyAmount(1) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(2) == 0)
		{
			menuUiKey2amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			menuUiKey2amountText.transform.parent.gameObject.SetActive(true);
			menuUiKey2amountText.text = RequestKeyAmount(2) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(3) == 0)
		{
			menuUiKey3amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			menuUiKey3amountText.transform.parent.gameObject.SetActive(true);
			menuUiKey3amountText.text = RequestKeyAmount(3) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(4) == 0)
		{
			menuUiKey4amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			menuUiKey4amountText.transform.parent.gameObject.SetActive(true);
			menuUiKey4amountText.text = RequestKeyAmount(4) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(5) == 0)
		{
			menuUiKey5amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			menuUiKey5amountText.transform.parent.gameObject.SetActive(true);
			menuUiKey5amountText.text = RequestKeyAmount(5) + "";
			shouldHaveNoKeys = false;
		}

		if (addedTo == 0)
		{
			menuUiKey1AddAnim.Stop();
			menuUiKey2AddAnim.Stop();
			menuUiKey3AddAnim.Stop();
			menuUiKey4AddAnim.Stop();
			menuUiKey5AddAnim.Stop();
		}
		if (addedTo == 1)
		{
			menuUiKey1AddAnim.Play();
		}
		if (addedTo == 2)
		{
			menuUiKey2AddAnim.Play();
		}
		if (addedTo == 3)
		{
			menuUiKey3AddAnim.Play();
		}
		if (addedTo == 4)
		{
			menuUiKey4AddAnim.Play();
		}
		if (addedTo == 5)
		{
			menuUiKey5AddAnim.Play();
		}

		// Shown only if every tier read zero above.
		if (shouldHaveNoKeys)
		{
			menuNoKeysHolder.SetActive(true);
		}
		else
		{
			menuNoKeysHolder.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the same show-or-hide pass per tier as UpdateMenuKeyAmounts, for the in-game panel and
	/// without animations.
	/// </summary>
	public void UpdateIngameKeyAmounts()
	{
		bool shouldHaveNoKeys = true;
		if (RequestKeyAmount(1) == 0)
		{
			ingameUiKey1amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ingameUiKey1amountText.transform.parent.gameObject.SetActive(true);
			ingameUiKey1amountText.text = RequestKeyAmount(1) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(2) == 0)
		{
			ingameUiKey2amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ingameUiKey2amountText.transform.parent.gameObject.SetActive(true);
			ingameUiKey2amountText.text = RequestKeyAmount(2) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(3) == 0)
		{
			ingameUiKey3amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ingameUiKey3amountText.transform.parent.gameObject.SetActive(true);
			ingameUiKey3amountText.text = RequestKeyAmount(3) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(4) == 0)
		{
			ingameUiKey4amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ingameUiKey4amountText.transform.parent.gameObject.SetActive(true);
			ingameUiKey4amountText.text = RequestKeyAmount(4) + "";
			shouldHaveNoKeys = false;
		}

		if (RequestKeyAmount(5) == 0)
		{
			ingameUiKey5amountText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ingameUiKey5amountText.transform.parent.gameObject.SetActive(true);
			ingameUiKey5amountText.text = RequestKeyAmount(5) + "";
			shouldHaveNoKeys = false;
		}

		if (shouldHaveNoKeys)
		{
			ingameNoKeysHolder.SetActive(true);
		}
		else
		{
			ingameNoKeysHolder.SetActive(false);
		}
	}

	/// <summary>
	/// The key name is DataManager.keySaveStringStart followed by the tier, for example the prefix
	/// plus "2" for tier 2; PlayerPrefs.GetInt returns 0 for a missing key, so an untouched tier
	/// reads as zero.
	/// </summary>
	public int RequestKeyAmount(int entryTier)
	{
		string keyTierString = DataManager.keySaveStringStart + (entryTier.ToString());
		return PlayerPrefs.GetInt(keyTierString);
	}

	/// <summary>
	/// Adds amount to the stored count, so negative values spend keys; callers check the balance
	/// first, as UnlockArea does. The gateway markers refresh only while GameManager.gameOn is set.
	/// </summary>
	public void ModifyKeyAmount(int entryTier, int amount)
	{
		string keyTierString = DataManager.keySaveStringStart + (entryTier.ToString());
		PlayerPrefs.SetInt(keyTierString, PlayerPrefs.GetInt(keyTierString) + amount);

        if (GameManager.gameOn)
        {
            ShowHasKeyWorlds();
        }
	}

	#endregion

	#region world door open element

	/// <summary>
	/// A non-null doorObject is remembered in oldDoor; useOldDoor with a null doorObject falls back
	/// to the last remembered door, and a null door with nothing remembered throws on the position
	/// line.
	/// </summary>
	public void SetWorldOpenElementToDoor(GameObject doorObject, bool useOldDoor)
    {
        if (doorObject != null)
        {
            oldDoor = doorObject;
        }

        if (useOldDoor == true && oldDoor != null)
        {
            doorObject = oldDoor;
        }
        // Places the holder half a unit above the door; assigning a Vector2 sets z to 0.
        worldDoorUiHolder.transform.position = new Vector2(doorObject.transform.position.x,doorObject.transform.position.y+0.5f);
        worldDoorUiHolder.GetComponent<Animator>().SetInteger("State",1);
        doorCostText.GetComponent<Renderer>().sortingLayerName = "DoorUi";
        // The cost text and the toggles below use the static tier rather than doorObject, so the
        // statics must already describe this door; for example, 2 keys of that tier show "2/1".
        doorCostText.text = RequestKeyAmount(currentDoorTierSelectedForOpening) + "/1";
        if (OwnsEntryTierKey(currentDoorTierSelectedForOpening))
        {
            doorOpeningOpenText.SetActive(true);
            doorOpeningGetText.SetActive(false);
        }
        else
        {
            doorOpeningOpenText.SetActive(false);
            doorOpeningGetText.SetActive(true);
        }
        // Tier 1 uses the first sprite.
        worldDoorKeySr.sprite = keyTierSprites[currentDoorTierSelectedForOpening - 1];
    }

    public void DisableWorldOpenElement()
    {
        worldDoorUiHolder.GetComponent<Animator>().SetInteger("State",0);
    }

    #endregion

    #region requestors

    /// <summary>
    /// Takes the position from the selected map's MapScript player spawn holder; other map numbers
    /// return (0, 0).
    /// </summary>
    public Vector2 RequestPlayerSpawnPosition()
    {
		Vector2 spawnPosition = new Vector2(0,0);
        if (selectedMapNumber == 0)
        {
            spawnPosition = map0masterHolder.GetComponent<MapScript>().playerSpawnPointHolder.transform.position;
        }
		if (selectedMapNumber == 1)
		{
			spawnPosition = map1masterHolder.GetComponent<MapScript>().playerSpawnPointHolder.transform.position;
		}
        return spawnPosition;
    }

	public Vector2 RequestCrateSpawnPosition()
	{
        // The integer Random.Range excludes its upper bound, so any child from 0 to childCount - 1
        // can be picked; the holder must have at least one child and must already be set by
        // UpdateCurrentMapHolders.
        return currentCrateSpawnPositionsHolder.transform.GetChild(UnityEngine.Random.Range(0, currentCrateSpawnPositionsHolder.transform.childCount)).position;
	}

    /// <summary>
    /// Trees without a TreeScript, or with area -1, are always accessible; the rest follow
    /// HasAccessToArea.
    /// </summary>
    public bool HasAccessToTree(GameObject treeHolder)
    {
        bool shouldShowTree = false;
        int treeAreaNumber = -1;

        if (treeHolder.GetComponent<TreeScript>() != null)
        {
            treeAreaNumber = treeHolder.GetComponent<TreeScript>().treeAreaNumber;
        }

        if (treeAreaNumber == -1)
        {
            shouldShowTree = true;
        }
        else if(HasAccessToArea(treeAreaNumber))
        {
            shouldShowTree = true;
        }

        return shouldShowTree;
    }

    /// <summary>
    /// Only map 0 has area rules; on any other map, and for area numbers outside 0 to 9, the result
    /// is false. An area counts as reachable when any one of its listed door characters is 'b'.
    /// </summary>
    public bool HasAccessToArea(int areaNumber)
    {
        bool hasAccess = false;
        string doorString = string.Empty;

        if (selectedMapNumber == 0)
        {
            doorString = PlayerPrefs.GetString("Map0doors");
            // Index 12 is read on every map-0 call, so the door string needs at least 13
            // characters before any area is checked.
            char c = doorString[12];
            Debug.Log(c.ToString());
            

            #region area 0
            // Doors are shared between areas: door 0 leads to areas 0 and 1, door 10 to areas 6
            // and 7, and door 12 to areas 8 and 9.
            if (areaNumber == 0)
            {
                char c1 = doorString[0];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[2];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 1
            if (areaNumber == 1)
            {
                char c1 = doorString[0];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[1];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c3 = doorString[3];
                if (c3.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 2
            if (areaNumber == 2)
            {
                char c1 = doorString[1];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[4];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 3
            if (areaNumber == 3)
            {
                char c1 = doorString[2];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[6];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 4
            if (areaNumber == 4)
            {
                // Area 4 is reachable without opening any door.
                hasAccess = true;
            }
            #endregion

            #region area 5
            if (areaNumber == 5)
            {
                char c1 = doorString[5];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[9];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 6
            if (areaNumber == 6)
            {
                char c1 = doorString[6];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[10];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 7
            if (areaNumber == 7)
            {
                char c1 = doorString[7];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[10];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c3 = doorString[11];
                if (c3.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 8
            if (areaNumber == 8)
            {
                char c1 = doorString[8];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[11];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c3 = doorString[12];
                if (c3.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion

            #region area 9
            if (areaNumber == 9)
            {
                char c1 = doorString[9];
                if (c1.ToString() == "b")
                {
                    hasAccess = true;
                }
                char c2 = doorString[12];
                if (c2.ToString() == "b")
                {
                    hasAccess = true;
                }
            }
            #endregion


        }
        return hasAccess;
    }




    #region More

    /// <summary>
    /// Covers map 0's gateways only; each gateway's first child is active exactly when a key of
    /// that gateway's MapDoorScript tier is owned.
    /// </summary>
    public void ShowHasKeyWorlds()
    {
        for (int i = 0; i < map0gateWayHolders.Count; i++)
        {
            int doorTier = map0gateWayHolders[i].GetComponent<MapDoorScript>().doorTier;
            if (OwnsEntryTierKey(doorTier))
            {
                map0gateWayHolders[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                map0gateWayHolders[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any count above zero counts as owning; zero or a negative stored count does not.
    /// </summary>
    public bool OwnsEntryTierKey(int entryTier)
    {
        bool owns = false;
        string keyTierString = DataManager.keySaveStringStart + (entryTier.ToString());
        if (PlayerPrefs.GetInt(keyTierString) > 0)
        {
            owns = true;
        }

        return owns;
    }

    #endregion


    #endregion

    /// <summary>
    /// Read by ShowHasKeyWorlds; each entry needs a MapDoorScript and at least one child.
    /// </summary>
    public List<GameObject> map0gateWayHolders;
}
