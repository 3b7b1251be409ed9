/*
 * Drives one entry of a horizontally scrolling list. Each frame it measures how far the element's
 * x position is from a target point near the screen centre. When the element first comes within
 * range it plays a tick sound, switches its animators to state 1 and records its sibling index as
 * the current selection in whichever managers its flags name. Leaving the range resets the
 * animators and re-arms playAnim, so the next entry into range fires again. A tap goes through
 * ClickListElement, which forwards the same sibling index to the matching managers, and both paths
 * can clear a "new" badge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiElementScript : MonoBehaviour {

    /// <summary>
    /// Type flags set per element. Several may be true at once, and each true flag adds its own
    /// branch in Update and ClickListElement.
    /// </summary>
    public bool thisElementHasWeapon;
    public bool thisElementHasItem;
    public bool thisElementHasIapStoreItem;
    public bool thisElementHasDiamondStoreItem;
    public bool thisElementHasProgressElement;
    public bool thisElementHasItemStoreItem;
    public bool thisElementHasGearItem;
    public bool thisElementHasUnlockElement;
    public bool thisElementHasModifierMark;
    /// <summary>
    /// Compared with "Head", "Body" and "Leg" in Update; any other value equips nothing there,
    /// though it is still passed to PressedCharacterElement on click.
    /// </summary>
    public string gearType;
    public string backgroundRequirementString;
    public int backgroundRequirementAmount;
    
    [HideInInspector]
    public bool playAnim;
    float middleOfScreen;
    float distanceLimit;
    [HideInInspector]
    public int siblingIndexi;

    public Animator imageFlashAnimator;
    public Animator unlockElementAnimator;

    public GameObject newObject;
    int newIndex;

    public GameObject perk1dotsHolder;
    public GameObject perk2dotsHolder;
    public GameObject perk3dotsHolder;
	public bool claimedNewStatusOfThisElement;

    public GameObject weaponUpgradeAnimationHolder;

    void Awake () {
        claimedNewStatusOfThisElement = false;
        // The element's position among its siblings is the list index for every manager call
        // below.
        siblingIndexi = this.gameObject.transform.GetSiblingIndex();
        playAnim = false;
        // Only the first sibling starts armed; the others become armed on the first frame Update
        // finds them outside the range.
        if (siblingIndexi == 0) {
            playAnim = true;
        }
        // Screen.width / 2 is integer division, so a 1080-pixel screen gives 540, and
        // distanceLimit becomes 540 / 3.3333 ≈ 162 pixels either side.
        middleOfScreen = Screen.width / 2;
        distanceLimit = middleOfScreen / 3.3333f;
        
        // Gear lists use a narrower window: on a 1080-pixel screen this gives 540 / 6 = 90.
        if (thisElementHasGearItem) {
            distanceLimit = middleOfScreen / 6;
        }
        if (thisElementHasModifierMark) {
            // Modifier marks move the target right by a sixth of the width. On 1080 pixels that is
            // 540 + 180 = 720, and the limit becomes 720 / 6 = 120.
            middleOfScreen = middleOfScreen + Screen.width / 6;
            distanceLimit = middleOfScreen / 6;
        }

        if (thisElementHasItem) {
            newIndex = 0;
        }
        if (thisElementHasWeapon) {
            newIndex = 6;
        }

        if (thisElementHasIapStoreItem) {
            newIndex = 0;
        }
    }

	void Update () {
        // The transform's x is compared directly with pixel values derived from Screen.width.
        float distanceFromMiddle = Mathf.Abs(this.transform.position.x - middleOfScreen);

        if (distanceFromMiddle < distanceLimit) {
            // playAnim limits the selection block to one run per entry into range.
            if (playAnim) {

                AudioManager.instance.UiTickSound();
                                
                playAnim = false;
                if (imageFlashAnimator != null) {
                    imageFlashAnimator.SetInteger("State", 1);    
                }
                // Elements with an unlock overlay animate that overlay instead of their own
                // Animator; leaving the range sets the overlay to state 2 rather than 0.
                if (!thisElementHasUnlockElement) {
                    this.gameObject.GetComponent<Animator>().SetInteger("State", 1);
                }
                else {
                    unlockElementAnimator.SetInteger("State", 1);
                }

                if (thisElementHasWeapon) {
                    GameManager.currentSelectetWeaponInList = siblingIndexi;
                	// The small guide is shown only for the second weapon slot, and only if weapon
                	// 1 is unlocked.
                	if (siblingIndexi == 1) {
                		if (WeaponManager.instance.IsRequestedWeaponUnlocked(1)) {
                			GameManager.instance.ActivateSmallGuide("Weapon");
                		}
                	}

                    
                }

                if (thisElementHasGearItem) {
                    if (gearType == "Head") {
                        CharacterManager.instance.EquipHeadGear(siblingIndexi);
                        CharacterManager.highlightedHeadPieceIndex = siblingIndexi;
                    }
                    if (gearType == "Body") {
                        CharacterManager.instance.EquipBodyGear(siblingIndexi);
                        CharacterManager.highlightedBodyPieceIndex = siblingIndexi;
                    }
                    if (gearType == "Leg") {
                        CharacterManager.instance.EquipLegGear(siblingIndexi);
                        CharacterManager.highlightedLegPieceIndex = siblingIndexi;
                    }
                }

                if (thisElementHasItem) {
                    ItemManager.currentSelectetItemInList = siblingIndexi;
                    // Item unlock ids are one higher than the sibling index, so sibling 0 asks
                    // about item 1.
                    if (ItemManager.instance.IsRequestedItemUnlocked(siblingIndexi + 1)) {
                        GameManager.instance.ActivateSmallGuide("Item");
                    }
                }

                if (thisElementHasIapStoreItem) {
                    ShopManager.currentSelectedShopItem = siblingIndexi;
                }

                if (newObject != null) {    
                    // Modifier marks are skipped here; their badge is cleared only by a click in
                    // ClickListElement.
                    if (newObject.activeSelf == true && thisElementHasModifierMark == false) {
                        // The flag lets this component decrement a global "new" counter at most
                        // once, since Awake sets it false only at startup.
                        if (claimedNewStatusOfThisElement == false) {
                            claimedNewStatusOfThisElement = true;
                            // Counters drop only when the badge animator moves from state 0 to 1,
                            // so a badge already in another state changes nothing.
                            if (newObject.GetComponent<Animator>().GetInteger("State") == 0) {
                                newObject.GetComponent<Animator>().SetInteger("State", 1);
                                if (thisElementHasWeapon) {
                                    GameManager.newWeaponsGlobal--;
                                }
                                if (thisElementHasItem) {
                                    GameManager.newItemsGlobal--;
                                }
                                if (thisElementHasGearItem) {
                                    GameManager.newGearPiecesGlobal--;
                                }
                                
                                GameManager.instance.HandleNewBalls();
                            }
                        }    
                    }
                }
            }

            

            
        }
        else {
            // Runs on every frame the element is out of range, rewriting state 0 (or 2 for the
            // unlock overlay) each time.
            if (!thisElementHasUnlockElement) {
                this.gameObject.GetComponent<Animator>().SetInteger("State", 0);
            }
            else {
                unlockElementAnimator.SetInteger("State", 2);
            }
            if (imageFlashAnimator != null) {
                imageFlashAnimator.SetInteger("State", 0);    
            }
            playAnim = true;
        }
	}

    /// <summary>
    /// Each true flag triggers its own manager call, so an element with several flags notifies
    /// several managers with the same index.
    /// </summary>
    public void ClickListElement () {
        if (thisElementHasWeapon) {
            WeaponManager.instance.PressedWeaponElement(siblingIndexi);
        }
        if (thisElementHasIapStoreItem) {
            ShopManager.instance.PressedShopElement(siblingIndexi);
        }

        if (thisElementHasItem) {
            ItemManager.instance.PressedItemElement(siblingIndexi);
        }
        if (thisElementHasGearItem) {
            CharacterManager.instance.PressedCharacterElement(siblingIndexi, gearType); 
            // Among these branches, only gear elements play a click sound here.
            AudioManager.instance.ClickSound();
        }

        if (thisElementHasModifierMark) {
            CharacterManager.instance.SetMarkToItem(siblingIndexi);
            if (newObject != null) {    
                if (newObject.activeSelf == true) {

                    if (claimedNewStatusOfThisElement == false) {
                        claimedNewStatusOfThisElement = true;

                        if (newObject.GetComponent<Animator>().GetInteger("State") == 0) {
                            newObject.GetComponent<Animator>().SetInteger("State", 1);
                            if (thisElementHasModifierMark) {
                                GameManager.newModifiersGlobal--;
                            }
                            
                            
                            GameManager.instance.HandleNewBalls();
                        }
                    }    
                }
            }

        }
        if (thisElementHasProgressElement) {
            ProgressManager.instance.PressedProgressPathElement(siblingIndexi);
        }
    }
}
