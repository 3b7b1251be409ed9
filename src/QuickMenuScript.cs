/*
 * Turns a drag that starts on empty screen space into a four-slot radial item menu. Update follows
 * the touches: a touch that begins off any UI element records its finger, and once that finger has
 * moved more than 30 pixels the menu opens and the drag direction picks a slot. Lifting the finger
 * uses the picked item and hides the menu, while the UseQuickMenuItem methods spend grenades,
 * medkits or mines from GameManager statics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;


public class QuickMenuScript : MonoBehaviour
{

	/// <summary>
	/// Read by ShowQuickMenu and UseItems; while false, a drag shows nothing and a release uses
	/// nothing.
	/// </summary>
	public static bool globalAllowQuickMenu = true;

	public static QuickMenuScript instance;

	/// <summary>
	/// Stays true for one frame after hiding (see ClearQuickMenuOpenNextFrame), so code reading it in
	/// the same frame as the release still sees the menu as open.
	/// </summary>
	public static bool quickMenuOpen;

	public Animator quickMenuAnimator;

	/// <summary>
	/// startPos is the touch point in canvas-local units; startPosRaw is the same point in screen
	/// pixels, used for the 30-pixel drag threshold.
	/// </summary>
	private Vector2 startPos;
	private Vector2 startPosRaw;

	public Canvas myCanvas;
	/// <summary>
	/// Set on each touch Began; false when the touch lands on UI, so a drag from a button never
	/// opens the menu.
	/// </summary>
	private bool allowQuickMenu;


	public GameObject quickMenuHolder;

	public CanvasGroup canvasGrouppi;
	public GameObject selectorRotator;
	public GameObject quickMenuItemsHolder;


	public Text quickMenuItem1Amount;
	public Text quickMenuItem2Amount;
	public Text quickMenuItem3Amount;
	public Text quickMenuItem4Amount;

	public Image quickMenuItem1itemImage;
	public Image quickMenuItem2itemImage;
	public Image quickMenuItem3itemImage;
	public Image quickMenuItem4itemImage; 


	public Color ownedItemColor;
	public Color notOwnedItemColor;
	public Color outOfItemColor;

	/// <summary>
	/// Slot from 1 to 4 picked during the drag; UseItems reads it on release. It is not cleared on
	/// hide.
	/// </summary>
	int selectedItemGlobal;
	/// <summary>
	/// Finger id that owns the open menu, or -1; while it is set, new Began touches are ignored.
	/// </summary>
	int currentQuickMenuTouchIndex = -1;
	int currentQuickMenuTouchIndexStarted = -1;

	public Animator killfeedHolderAnimator;

	public Animator ingameStatsHolderAnimator;



	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		HideQuickMenu();
	}



	/// <summary>
	/// Slot picked on the previous frame, so the tick plays only on a change; it survives hiding,
	/// so reopening onto the same slot gives no tick.
	/// </summary>
	int oldSelectedItemOnQuickMenu;

	// Update is called once per frame
	void Update()
	{


		foreach (Touch myTouch in Input.touches)
		{


			if (myTouch.phase == TouchPhase.Began && currentQuickMenuTouchIndex == -1)
			{
				// Maps the screen touch onto the canvas through its camera and moves this object
				// there, so the menu opens under the finger.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform  as RectTransform, myTouch.position,
						    myCanvas.worldCamera, out startPos);

				transform.position = myCanvas.transform.TransformPoint(startPos);
				startPosRaw = myTouch.position;

				if (IsTouchOverUIObject (myTouch.position)) {
					allowQuickMenu = false;
				} else {
					allowQuickMenu = true;
					currentQuickMenuTouchIndexStarted = myTouch.fingerId;
				}
			}

			if (myTouch.phase == TouchPhase.Moved && myTouch.fingerId == currentQuickMenuTouchIndexStarted)
			{
				Vector3 touchPos = myTouch.position;

				if (Vector2.Distance(startPosRaw, touchPos) > 30 && allowQuickMenu) {
					ShowQuickMenu ();

					currentQuickMenuTouchIndex = myTouch.fingerId;

					// Vector from the finger back to the menu holder; Atan2 gives -180 to 180
					// degrees, and the +135 offset shifts this to -45 to 315.
					Vector2 dir = new Vector2(quickMenuHolder.transform.position.x - touchPos.x, quickMenuHolder.transform.position.y - touchPos.y);
					float rot_z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
					this.selectorRotator.transform.rotation = Quaternion.Euler(0f, 0f, rot_z + 135);

					// Each 90-degree band of selectorAngle picks one slot, e.g. rot_z = -90 gives
					// selectorAngle 45, slot 1.
					float selectorAngle = rot_z + 135;

					int selectedItem = 0;

					if (selectorAngle < 90 && selectorAngle > 0) {
						selectedItem = 1;
					}

					if (selectorAngle < 360 && selectorAngle > 270) {
						selectedItem = 2;
					}

					if (selectorAngle < 270 && selectorAngle > 180) {
						selectedItem = 3;
					}

					if (selectorAngle < 180 && selectorAngle > 90) {
						selectedItem = 4;
					}

					// Angles from -45 to 0, and ones exactly on an edge such as 90, match no band
					// and fall back to slot 2; e.g. rot_z -170 gives -35, slot 2.
					if (selectedItem == 0) {
						selectedItem = 2;
					}

					if (selectedItem != oldSelectedItemOnQuickMenu) {
						AudioManager.instance.UiTickSound ();
						oldSelectedItemOnQuickMenu = selectedItem;
					}

					// Children 0 to 3 of the items holder are slots 1 to 4; the picked one gets
					// State 1 and the rest State 0.
					if (selectedItem == 1) {
						quickMenuItemsHolder.transform.GetChild (0).GetComponent<Animator> ().SetInteger ("State", 1);
						quickMenuItemsHolder.transform.GetChild (1).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (2).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (3).GetComponent<Animator> ().SetInteger ("State", 0);
					}

					if (selectedItem == 2) {
						quickMenuItemsHolder.transform.GetChild (0).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (1).GetComponent<Animator> ().SetInteger ("State", 1);
						quickMenuItemsHolder.transform.GetChild (2).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (3).GetComponent<Animator> ().SetInteger ("State", 0);
					}

					if (selectedItem == 3) {
						quickMenuItemsHolder.transform.GetChild (0).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (1).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (2).GetComponent<Animator> ().SetInteger ("State", 1);
						quickMenuItemsHolder.transform.GetChild (3).GetComponent<Animator> ().SetInteger ("State", 0);
					}

					if (selectedItem == 4) {
						quickMenuItemsHolder.transform.GetChild (0).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (1).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (2).GetComponent<Animator> ().SetInteger ("State", 0);
						quickMenuItemsHolder.transform.GetChild (3).GetComponent<Animator> ().SetInteger ("State", 1);
					}

					selectedItemGlobal = selectedItem;
				}
			}

			// Only the finger that opened the menu triggers an item; a touch that never passed the
			// threshold set no id and uses nothing.
			if (myTouch.phase == TouchPhase.Ended && myTouch.fingerId == currentQuickMenuTouchIndex)
			{
				UseItems ();

				HideQuickMenu ();

				currentQuickMenuTouchIndex = -1;
			}

			// A touch the system cancels hides the menu without using an item.
			if (myTouch.phase == TouchPhase.Canceled && myTouch.fingerId == currentQuickMenuTouchIndex)
			{
				HideQuickMenu ();

				currentQuickMenuTouchIndex = -1;
			}
		}
	}





	/// <summary>
	/// Runs on every Moved frame past the threshold. Outside the tutorial it passes -1, which makes
	/// ShowIngameCollectibles skip the key check.
	/// </summary>
	public void ShowQuickMenu() {


		if (globalAllowQuickMenu) {
			quickMenuAnimator.SetInteger ("State", 1);
			canvasGrouppi.blocksRaycasts = true;
			canvasGrouppi.interactable = true;

			GameManager.instance.rangeRadiusCircleSr.enabled = false;
			UpdateQuickMenuVisuals ();
			quickMenuOpen = true;

			if (TutorialManager.tutorialIsOn) {
				TutorialManager.instance.swipeAlphaAnimator.SetInteger ("State", 0); 
			} else {
				ShowIngameCollectibles (-1);
			}
		}
	}

	/// <summary>
	/// Opens the panels when the key for entryKey is owned, or for -1; MapManager is still queried
	/// with -1, since that test comes first.
	/// </summary>
	public void ShowIngameCollectibles(int entryKey) {
		if (MapManager.instance.OwnsEntryTierKey (entryKey) || entryKey == -1) {
			MapManager.instance.UpdateIngameKeyAmounts ();
			killfeedHolderAnimator.SetInteger ("State", 1); 
			ingameStatsHolderAnimator.SetInteger ("State", 1); 
		} else {
			GameManager.instance.ShowIngameInfo ("NoKey", entryKey);
		}
	}

	public void HideIngameCollectibles() {
		killfeedHolderAnimator.SetInteger ("State", 0); 
		ingameStatsHolderAnimator.SetInteger ("State", 0); 
	}

	public void UseItems() {
		if (globalAllowQuickMenu) {
			if (selectedItemGlobal == 1) {
				UseQuickMenuItem1 ();
			}
			if (selectedItemGlobal == 2) {
				UseQuickMenuItem2 ();
			}
			if (selectedItemGlobal == 3) {
				UseQuickMenuItem3 ();
			}
			if (selectedItemGlobal == 4) {
				UseQuickMenuItem4 ();
			}
		}
	}

	/// <summary>
	/// Also runs from Start so the menu begins closed. Clearing blocksRaycasts keeps the hidden
	/// menu's graphics out of IsTouchOverUIObject hits.
	/// </summary>
	public void HideQuickMenu() {
		quickMenuAnimator.SetInteger ("State", 0);
		canvasGrouppi.blocksRaycasts = false;
		canvasGrouppi.interactable = false;

		GameManager.instance.rangeRadiusCircleSr.enabled = true;

		StartCoroutine(ClearQuickMenuOpenNextFrame ());

		killfeedHolderAnimator.SetInteger ("State", 0); 
		ingameStatsHolderAnimator.SetInteger ("State", 0); 

		if (TutorialManager.tutorialIsOn && TutorialManager.currentTutorialPhaseString == "Heal") {
			TutorialManager.instance.swipeAlphaAnimator.SetInteger ("State", 1); 
		}
	}

	IEnumerator ClearQuickMenuOpenNextFrame() {
		yield return new WaitForEndOfFrame ();
		quickMenuOpen = false;
	}

	/// <summary>
	/// The level gate uses playerLevel + 1, e.g. a requirement of 3 unlocks at playerLevel 2. Slots
	/// 1 and 4 show an empty label and the not-owned tint until unlocked; slot 2 has no gate; a
	/// count of zero tints a shown label outOfItemColor.
	/// </summary>
	public void UpdateQuickMenuVisuals() {
		if ((GameManager.playerLevel + 1) >= GameManager.grenadeLevelRequirement) {
			quickMenuItem1Amount.text = GameManager.grenadeAmount + "";
			quickMenuItem1itemImage.color = ownedItemColor;
			if (GameManager.grenadeAmount == 0) {
				quickMenuItem1Amount.color = outOfItemColor;
			} else {
				quickMenuItem1Amount.color = Color.white;
			}
		} else {
			quickMenuItem1Amount.text = string.Empty;
			quickMenuItem1itemImage.color = notOwnedItemColor;
		}

		quickMenuItem2Amount.text = GameManager.medkitsAmount + "";

		if (GameManager.medkitsAmount == 0) {
			quickMenuItem2Amount.color = outOfItemColor;
		} else {
			quickMenuItem2Amount.color = Color.white;
		}

		if ((GameManager.playerLevel + 1) >= GameManager.mineLevelRequirement) {
			quickMenuItem4Amount.text = GameManager.mineAmount + "";
			quickMenuItem4itemImage.color = ownedItemColor;
			if (GameManager.mineAmount == 0) {
				quickMenuItem4Amount.color = outOfItemColor;
			} else {
				quickMenuItem4Amount.color = Color.white;
			}
		} else {
			quickMenuItem4Amount.text = string.Empty;
			quickMenuItem4itemImage.color = notOwnedItemColor;
		}

	}


	/// <summary>
	/// With no grenades the error sound plays at any level; with grenades but below the level
	/// requirement, nothing happens.
	/// </summary>
	public void UseQuickMenuItem1() {
		if (GameManager.grenadeAmount > 0) {
			if ((GameManager.playerLevel + 1) >= GameManager.grenadeLevelRequirement) {
				WeaponManager.instance.ChooseGrenade ();
				UpdateQuickMenuVisuals ();
				AudioManager.instance.WeaponSlotSound ();
			}
		} else {
			AudioManager.instance.ErrorSound2 ();
		}
	}

	/// <summary>
	/// Heal is 1 plus the medkit boost truncated to int, e.g. boost 1.7 gives 2; health 4 of 5
	/// becomes 6 and is clamped to 5, yet the floating text shows 2.
	/// </summary>
	public void UseQuickMenuItem2() {
		if (GameManager.medkitsAmount > 0 && GameManager.currentPlayerHealth < GameManager.maxPlayerHealth) {
			int healAmount = 1;
			healAmount = healAmount + (int)ItemManager.instance.RequestCurrentBoostFromItems ("Medkit");

			GameManager.currentPlayerHealth = GameManager.currentPlayerHealth + healAmount;

			if (GameManager.currentPlayerHealth > GameManager.maxPlayerHealth) {
				GameManager.currentPlayerHealth = GameManager.maxPlayerHealth;
			}

			GameManager.instance.ConsumeItem ("MedKit", -1);
			UpdateQuickMenuVisuals ();

			GameManager.instance.UpdatePlayerHealthBar ();
			AudioManager.instance.HealSound ();

			DamageTexts.instance.InsertDamageTextToHitLocation(GameManager.instance.playerHolder.transform.position, healAmount, false, true, true);

			GameManager.instance.UpdatePlayerHealthText ();

			TutorialManager.instance.Healed ();

		} else {
			AudioManager.instance.ErrorSound2 ();
		}

	}

	public void UseQuickMenuItem3() {
		
	}


	/// <summary>
	/// Below the mine level nothing happens; at 10 or more active mines the request is dropped
	/// silently and no mine is spent.
	/// </summary>
	public void UseQuickMenuItem4() {
		if ((GameManager.playerLevel + 1) >= GameManager.mineLevelRequirement) {
			if (GameManager.mineAmount > 0) {
				if (MineManager.instance.GetAmountOfActiveMines () < 10) {
					MineManager.instance.SpawnMine ();
					GameManager.instance.ConsumeItem ("Mine", -1);
					UpdateQuickMenuVisuals ();
				}
			} else {
				AudioManager.instance.ErrorSound2 ();
			}
		}
	}

	/// <summary>
	/// Raycasts every raycaster of the current EventSystem at a screen point; any hit at all counts
	/// as UI.
	/// </summary>
	public static bool IsTouchOverUIObject(Vector2 touchPos)
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = touchPos;
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, raycastResults);
		return raycastResults.Count > 0;
	}


	public static bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData (EventSystem.current);
		eventDataCurrentPosition.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
