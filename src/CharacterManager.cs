/*
 * Drives the character gear screen for three slots (head, body, leg), keeping a selected index, a
 * highlighted index and a one-character modifier for each. State lives in PlayerPrefs strings
 * where each character position matches a gear index: a "b" in HeadOwnage, BodyOwnage, LegOwnage
 * or MarkOwnage means owned or unlocked, and HeadModifiers, BodyModifiers and LegModifiers hold
 * each piece's modifier letter. Equipping a piece sets the static selection, re-reads the cached
 * modifier letters, then redraws the menu character and armor totals. Pressing a highlighted owned
 * list element opens a mark list, where SetMarkToItem writes a modifier letter into the chosen
 * gear's save string; if the mark is already on equipped gear, it first overwrites the mark with
 * "a" where it is found. Each frame outside gameplay, Update eases the three horizontal scroll
 * views toward their target element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Entry i of allModifiers, modifierTypes, modifierSprites, modifierDescriptionAmounts,
/// modifierDescriptionFollowUps and modifierAmountFloats must all describe the same modifier. Entry
/// i of each per-gear list must match the gear at list child i.
/// </summary>
public class CharacterManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so it is valid from Awake onward; a second CharacterManager in the scene
	/// would replace it.
	/// </summary>
	public static CharacterManager instance;

	/// <summary>
	/// The element each scroll view centers on. Update turns it into a target position while the
	/// slot's moveXScroll flag is false, and PressedCharacterElement compares presses against it.
	/// </summary>
	public static int highlightedHeadPieceIndex;
	public static int highlightedBodyPieceIndex;
	public static int highlightedLegPieceIndex;

	/// <summary>
	/// Equipped gear per slot. Each one indexes the per-gear sprite, color and armor lists and the
	/// character at that position in the slot's modifier and ownage save strings, so it must stay
	/// below all of their lengths.
	/// </summary>
	public static int selectedHeadPieceIndex;
	public static int selectedBodyPieceIndex;
	public static int selectedLegPieceIndex;

	/// <summary>
	/// Equipped pieces' modifier letters, filled by UpdateCurrentPieceModifierStrings.
	/// RequestCurrentBoostFromGear reads only these, so they must be refreshed after any change to
	/// a selection or a modifier string.
	/// </summary>
	public static string currentHeadPieceModifier;
	public static string currentBodyPieceModifier;
	public static string currentLegPieceModifier;

	/// <summary>
	/// When false, Update leaves that scroll view where it is; PressedCharacterElement sets it back
	/// to true.
	/// </summary>
	public bool adjustHeadScroll = true;
	public bool adjustBodyScroll = true;
	public bool adjustLegScroll = true;
	

	public GameObject headGearListContentHolder;
	public GameObject bodyGearListContentHolder;
	public GameObject legGearListContentHolder;

	public Color notOwnedMarkColor;
	public Color ownedMarkColor;
	public Color equippedMarkColor;

	public Color lockedModifierColor;
	public Color brokenModifierColor;
	public Color damagedModifierColor;
	public Color defaultModifierColor;
	public Color uncommonModifierColor;
	public Color rareModifierColor;
	public Color epicModifierColor;
	public Color legendaryModifierColor;

	/// <summary>
	/// Indexed with the same index as allModifiers; UpdateModifierList uses index + 1, so its first
	/// entry is never shown in the mark list.
	/// </summary>
	public List<Sprite> modifierSprites;
	/// <summary>
	/// Modifier letters. Position 0 is treated as no mark, so MarkOwnage character i belongs to
	/// allModifiers[i + 1].
	/// </summary>
	public List<string> allModifiers;
	public List<string> modifierTypes;
	public List<int> modifierTiers;
	public List<string> modifierNames;
	public List<string> modifierDescriptions;
	public List<string> modifierDescriptionFollowUps;
	public List<string> modifierDescriptionAmounts;
	public List<float> modifierAmountFloats; // positive for positive effects, and negative for negative effects
	public List<Sprite> modifierSymbolSprites;

	public List<Sprite> headGearUiSprites;
	public List<Sprite> bodyGearUiSprites;
	public List<Sprite> legGearUiSprites;

	public List<Sprite> headGearPlayerSprites;
	/// <summary>
	/// Indexed by the selected body index, so the body piece picks the hand sprites for both the
	/// pistol and SMG poses.
	/// </summary>
	public List<Sprite> bodyGearPlayerPistolRightHandsSprites;
	public List<Sprite> bodyGearPlayerPistolLeftHandsSprites;
	public List<Sprite> bodyGearPlayerSmgRightHandsSprites;
	public List<Sprite> bodyGearPlayerSmgLeftHandsSprites;

	/// <summary>
	/// Indexed by the selected leg index; legs are tinted rather than given their own sprites.
	/// </summary>
	public List<Color> legGearPlayerColors;

	public SpriteRenderer playerHeadSr;
	public SpriteRenderer playerPistolRightHandSr;
	public SpriteRenderer playerPistolLeftHandSr;
	public SpriteRenderer playerSmgRightHandSr;
	public SpriteRenderer playerSmgLeftHandSr;
	public SpriteRenderer playerLeg1sr;
	public SpriteRenderer playerLeg2sr;
	
	/// <summary>
	/// Armor per gear index, summed by RequestCurrentBaseHealth.
	/// </summary>
	public List<int> headGearArmorAmounts;
	public List<int> bodyGearArmorAmounts;
	public List<int> legGearArmorAmounts;
	
	/// <summary>
	/// Per-slot scroll state. current mirrors the ScrollRect each frame, wanted is the 0..1 target,
	/// move keeps Update from recomputing wanted, and dragging blocks the easing.
	/// </summary>
	public float currentHeadScrollX;
	public float wantedHeadScrollX;
	public bool moveHeadScroll;
	public bool draggingHeadScroll;
	public float currentBodyScrollX;
	public float wantedBodyScrollX;
	public bool moveBodyScroll;
	public bool draggingBodyScroll;
	public float currentLegScrollX;
	public float wantedLegScrollX;
	public bool moveLegScroll;
	public bool draggingLegScroll;

	public ScrollRect headScrollRect;
	public ScrollRect bodyScrollRect;
	public ScrollRect legScrollRect;

	public Image menuCharacterHeadGearImage;
	public Image menuCharacterBodyGearImage;
	public Image menuCharacterLegGearImage;

	public Text menuCharacterHeadBonusAmountText;
	public Text menuCharacterHeadBonusDescText;
	public Image menuCharacterHeadBonusTypeSymbolImage;
	public Text menuCharacterBodyBonusAmountText;
	public Text menuCharacterBodyBonusDescText;
	public Image menuCharacterBodyBonusTypeSymbolImage;
	public Text menuCharacterLegBonusAmountText;
	public Text menuCharacterLegBonusDescText;
	public Image menuCharacterLegBonusTypeSymbolImage;

	public Image avatarHeadImage;
	public Image avatarTorsoImage;

	public Text debugText;

	/// <summary>
	/// Gear index and slot name that the mark list acts on. Set by PressedCharacterElement and the
	/// SelectXForMarking methods; read by SetMarkToItem and UpdateSelectedGearType.
	/// </summary>
	int currentIndexSelectedForReforging;
	string currentGearTypeSelectedForReforging;
	public Text currentGearTypeSelectedText;

	public Text menuButtonArmorAmount;
	public Text menuArmorAmount;

	public GameObject modifierListHolder;

	public GameObject modifierListContentHolder;

	public GameObject hasModifiersTextHolder;
	public GameObject doesntHaveModifiersTextHolder;

	public Animator gearTypeHeadSelectedForMarkingAnimator;
	public Animator gearTypeBodySelectedForMarkingAnimator;
	public Animator gearTypeLegSelectedForMarkingAnimator;

	public Animation headAssignMarkAnim;
	public Animation bodyAssignMarkAnim;
	public Animation legAssignMarkAnim;
	public Animation gearTypeBounceAnimation;

	/// <summary>
	/// Unity runs every Awake before any Start, so the static instance is set before other objects'
	/// Start methods use it.
	/// </summary>
	void Awake(){
		instance = this;
	}

	void Start(){

		// Passes GameManager's save string writer the MarkOwnage key, which
		// IsRequestedModifierMarkUnlocked reads, together with the mark list content holder.
		GameManager.instance.WriteSaveString (true, "a", 0, "MarkOwnage", modifierListContentHolder);
	}

	/// <summary>
	/// Copies the equipped indices onto the in-game player's renderers; an index past the end of
	/// any list throws.
	/// </summary>
	public void UpdateWorldPlayerGraphics(){

		playerHeadSr.sprite = headGearPlayerSprites [selectedHeadPieceIndex];

		playerPistolLeftHandSr.sprite = bodyGearPlayerPistolLeftHandsSprites [selectedBodyPieceIndex];
		playerPistolRightHandSr.sprite = bodyGearPlayerPistolRightHandsSprites [selectedBodyPieceIndex];
		playerSmgLeftHandSr.sprite = bodyGearPlayerSmgLeftHandsSprites [selectedBodyPieceIndex];
		playerSmgRightHandSr.sprite = bodyGearPlayerSmgRightHandsSprites [selectedBodyPieceIndex];

		// Both legs get the same color.
		playerLeg1sr.color = legGearPlayerColors [selectedLegPieceIndex];
		playerLeg2sr.color = legGearPlayerColors [selectedLegPieceIndex];
	}

	public void UpdatePlayerAvatar(){
		// The avatar shows only head and torso; the legs are left out.
		avatarHeadImage.sprite = headGearUiSprites [selectedHeadPieceIndex];
		avatarTorsoImage.sprite = bodyGearUiSprites [selectedBodyPieceIndex];

		GameManager.instance.FixImageSize (avatarHeadImage, 300, 300);
		GameManager.instance.FixImageSize (avatarTorsoImage, 300, 300);
	}

	/// <summary>
	/// Relies on list child order matching gear index: the child at each selected index has its
	/// UiElementScript playAnim flag raised.
	/// </summary>
	public void HighlightSelectedGears(){
		headGearListContentHolder.transform.GetChild (selectedHeadPieceIndex).GetComponent<UiElementScript> ().playAnim = true;
		bodyGearListContentHolder.transform.GetChild (selectedBodyPieceIndex).GetComponent<UiElementScript> ().playAnim = true;
		legGearListContentHolder.transform.GetChild (selectedLegPieceIndex).GetComponent<UiElementScript> ().playAnim = true;
	}

	/// <summary>
	/// Redraws the menu character for all three slots from the selected indices, then refreshes the
	/// armor totals.
	/// </summary>
	public void UpdateMenuCharacterVisuals(){
		menuCharacterHeadGearImage.sprite = headGearUiSprites [selectedHeadPieceIndex];
		GameManager.instance.FixImageSize (menuCharacterHeadGearImage, 200, 200);

		menuCharacterBodyGearImage.sprite = bodyGearUiSprites [selectedBodyPieceIndex];
		GameManager.instance.FixImageSize (menuCharacterBodyGearImage, 200, 200);

		menuCharacterLegGearImage.sprite = legGearUiSprites [selectedLegPieceIndex];
		GameManager.instance.FixImageSize (menuCharacterLegGearImage, 200, 200);

		// The modifier is the single character at the selected index of the save string; index 2
		// takes the third character. A letter missing from allModifiers makes IndexOf return -1,
		// and the list lookups below then throw.
		string currentHeadModifier = PlayerPrefs.GetString ("HeadModifiers")[selectedHeadPieceIndex].ToString ();
		// RequestRarityWithModifierLetter returns "Default" for every letter, so this color is
		// always defaultModifierColor.
		string currentHeadRarityWord = RequestRarityWithModifierLetter (currentHeadModifier);
		Color currentHeadRarityColor = RequestColorWithRarityWord (currentHeadRarityWord);
		menuCharacterHeadBonusAmountText.text = modifierDescriptionAmounts [allModifiers.IndexOf (currentHeadModifier)];
		menuCharacterHeadBonusDescText.text = modifierDescriptionFollowUps [allModifiers.IndexOf (currentHeadModifier)];
		menuCharacterHeadBonusTypeSymbolImage.sprite = modifierSprites [allModifiers.IndexOf (currentHeadModifier)];
		GameManager.instance.FixImageSize (menuCharacterHeadBonusTypeSymbolImage, 25, 25);
		menuCharacterHeadBonusDescText.color = currentHeadRarityColor;
		menuCharacterHeadBonusTypeSymbolImage.color = currentHeadRarityColor;
		
		string currentBodyModifier = PlayerPrefs.GetString ("BodyModifiers")[selectedBodyPieceIndex].ToString ();
		string currentBodyRarityWord = RequestRarityWithModifierLetter (currentBodyModifier);
		Color currentBodyRarityColor = RequestColorWithRarityWord (currentBodyRarityWord);
		menuCharacterBodyBonusAmountText.text = modifierDescriptionAmounts [allModifiers.IndexOf (currentBodyModifier)];
		menuCharacterBodyBonusDescText.text = modifierDescriptionFollowUps [allModifiers.IndexOf (currentBodyModifier)];
		menuCharacterBodyBonusTypeSymbolImage.sprite = modifierSprites [allModifiers.IndexOf (currentBodyModifier)];
		GameManager.instance.FixImageSize (menuCharacterBodyBonusTypeSymbolImage, 25, 25);
		menuCharacterBodyBonusDescText.color = currentBodyRarityColor;
		menuCharacterBodyBonusTypeSymbolImage.color = currentBodyRarityColor;

		string currentLegModifier = PlayerPrefs.GetString ("LegModifiers")[selectedLegPieceIndex].ToString ();
		string currentLegRarityWord = RequestRarityWithModifierLetter (currentLegModifier);
		Color currentLegRarityColor = RequestColorWithRarityWord (currentLegRarityWord);
		menuCharacterLegBonusAmountText.text = modifierDescriptionAmounts [allModifiers.IndexOf (currentLegModifier)];
		menuCharacterLegBonusDescText.text = modifierDescriptionFollowUps [allModifiers.IndexOf (currentLegModifier)];
		menuCharacterLegBonusTypeSymbolImage.sprite = modifierSprites [allModifiers.IndexOf (currentLegModifier)];
		GameManager.instance.FixImageSize (menuCharacterLegBonusTypeSymbolImage, 25, 25);
		menuCharacterLegBonusDescText.color = currentLegRarityColor;
		menuCharacterLegBonusTypeSymbolImage.color = currentLegRarityColor;

		// Runs last so the armor text uses the current selections. It also reads the cached
		// modifier letters, which the callers refresh beforehand.
		UpdateArmorAmountToMenuButton ();
	}

	/// <summary>
	/// Ignores indices whose HeadOwnage character is not "b". The modifier cache is refreshed
	/// before UpdateMenuCharacterVisuals because that method's armor total reads it; the new index
	/// is then saved under SelectedHead.
	/// </summary>
	public void EquipHeadGear(int index){

		if (OwnsTheRequestedGearItem ("Head", index)) {
			selectedHeadPieceIndex = index;
			UpdateCurrentPieceModifierStrings ();


			UpdateMenuCharacterVisuals ();
			AudioManager.instance.EquipGearSound ();
			PlayerPrefs.SetInt ("SelectedHead", selectedHeadPieceIndex);
		}
	}

	/// <summary>
	/// Same flow as EquipHeadGear, checked against BodyOwnage and saved under SelectedBody.
	/// </summary>
	public void EquipBodyGear(int index){
		if (OwnsTheRequestedGearItem ("Body", index)) {
			selectedBodyPieceIndex = index;
			UpdateCurrentPieceModifierStrings ();

			UpdateMenuCharacterVisuals ();
			AudioManager.instance.EquipGearSound ();
			PlayerPrefs.SetInt ("SelectedBody", selectedBodyPieceIndex);
		}
	}

	/// <summary>
	/// Same flow as EquipHeadGear, checked against LegOwnage and saved under SelectedLeg.
	/// </summary>
	public void EquipLegGear(int index){
		if (OwnsTheRequestedGearItem ("Leg", index)) {
			selectedLegPieceIndex = index;
			UpdateCurrentPieceModifierStrings ();

			UpdateMenuCharacterVisuals ();
			AudioManager.instance.EquipGearSound ();
			PlayerPrefs.SetInt ("SelectedLeg", selectedLegPieceIndex);
		}
	}

	/// <summary>
	/// Sets each scroll view to index / childCount; body index 2 with 5 children gives 0.4. The
	/// last element, 4 of 5, lands at 0.8, not 1. An empty list divides by zero in float math,
	/// which gives NaN or infinity rather than an exception.
	/// </summary>
	public void LoadSelectedGears(){
		headScrollRect.horizontalNormalizedPosition = (float)selectedHeadPieceIndex/(float)headGearListContentHolder.transform.childCount;
		bodyScrollRect.horizontalNormalizedPosition = (float)selectedBodyPieceIndex/(float)bodyGearListContentHolder.transform.childCount;
		legScrollRect.horizontalNormalizedPosition = (float)selectedLegPieceIndex/(float)legGearListContentHolder.transform.childCount;
	}

	/// <summary>
	/// Rebuilds every head, body and leg list element from the save strings. Each element's sibling
	/// index is used as the string position, so each slot's modifier string needs a character for
	/// every list child.
	/// </summary>
	public void UpdateCharacterList(){

		string headModifierString = PlayerPrefs.GetString ("HeadModifiers");
		foreach (Transform listElement in headGearListContentHolder.transform) {

			int index = listElement.GetSiblingIndex ();

			string currentHeadModifier = headModifierString[index].ToString();

			string currentHeadRarityWord = RequestRarityWithModifierLetter (currentHeadModifier);
			Color currentHeadRarityColor = RequestColorWithRarityWord (currentHeadRarityWord);

			bool owned = OwnsTheRequestedGearItem ("Head", index);

			// An owned item shows card child 2 with its sprite, armor, modifier symbol and rarity
			// tint. A locked item shows card child 3 with its sprite, a tier label and the locked
			// color.
			if (owned) {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (true);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (false);

				Image headImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (0).GetComponent<Image> ();		//set head image (u)
				headImage.sprite = headGearUiSprites [index];			//set head image (u)
				GameManager.instance.FixImageSize(headImage, 200, 200);

				listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (1).GetChild (0).GetComponent<Text> ().text = headGearArmorAmounts [index] + "";		//show head armor amount

				Image headModifierSymbolImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (2).GetComponent<Image> ();

				headModifierSymbolImage.sprite = modifierSprites [allModifiers.IndexOf(currentHeadModifier)];					//set head modifier symbol image (u)

				headModifierSymbolImage.color = currentHeadRarityColor;
				GameManager.instance.FixImageSize(headModifierSymbolImage, 25, 25);

				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = currentHeadRarityColor;	//--------------rarity color here

				// Once the element's UiElementScript reports the status as claimed, its NEW marker
				// is hidden; this method only ever hides it.
				if (listElement.GetComponent<UiElementScript> ().claimedNewStatusOfThisElement) {
					listElement.GetComponent<UiElementScript> ().newObject.SetActive (false);					//NEW button UI
				}

				// The bubble count is the global new-modifier total, so every owned item in every
				// slot shows the same number.
				if (GameManager.newModifiersGlobal > 0) {											//NEW bubble UI
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (true);
					listElement.GetChild (1).GetChild (0).GetChild (5).GetChild (0).GetChild (0).GetComponent<Text> ().text = GameManager.newModifiersGlobal + "";
				} else {
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (false);
				}
		
			} else {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (false);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (true);
				Image lockImage = listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (0).GetComponent<Image> ();				// set head image (l)
				lockImage.sprite = headGearUiSprites [index];			// set head image (l)
				GameManager.instance.FixImageSize(lockImage, 200, 200);

				// The tier label is just the gear index, so gear 3 reads "tier 3".
				listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (3).GetComponent<Text> ().text = "tier " + index; // show tier
				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = lockedModifierColor;			//set locked modifier color
			}
		}

		// Same layout and rules as the head loop, using the body lists and BodyOwnage.
		string bodyModifierString = PlayerPrefs.GetString ("BodyModifiers");
		foreach (Transform listElement in bodyGearListContentHolder.transform) {

			int index = listElement.GetSiblingIndex ();

			string currentBodyModifier = bodyModifierString[index].ToString();
			string currentBodyRarityWord = RequestRarityWithModifierLetter (currentBodyModifier);
			Color currentBodyRarityColor = RequestColorWithRarityWord (currentBodyRarityWord);

			bool owned = OwnsTheRequestedGearItem ("Body", index);
			if (owned) {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (true);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (false);

				Image bodyImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (0).GetComponent<Image> ();
				bodyImage.sprite = bodyGearUiSprites [index];
				GameManager.instance.FixImageSize(bodyImage, 200, 200);

				listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (1).GetChild (0).GetComponent<Text> ().text = bodyGearArmorAmounts [index] + "";

				Image bodyModifierSymbolImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (2).GetComponent<Image> ();

				bodyModifierSymbolImage.sprite = modifierSprites [allModifiers.IndexOf(currentBodyModifier)];
				bodyModifierSymbolImage.color = currentBodyRarityColor;
				GameManager.instance.FixImageSize(bodyModifierSymbolImage, 25, 25);

				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = currentBodyRarityColor;

				if (listElement.GetComponent<UiElementScript> ().claimedNewStatusOfThisElement) {
					listElement.GetComponent<UiElementScript> ().newObject.SetActive (false);
				}

				if (GameManager.newModifiersGlobal > 0) {
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (true);
					listElement.GetChild (1).GetChild (0).GetChild (5).GetChild (0).GetChild (0).GetComponent<Text> ().text = GameManager.newModifiersGlobal + "";
				} else {
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (false);
				}
			} else {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (false);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (true);
				Image lockImage = listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (0).GetComponent<Image> ();
				lockImage.sprite = bodyGearUiSprites [index];
				GameManager.instance.FixImageSize(lockImage, 200, 200);

				listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (3).GetComponent<Text> ().text = "tier " + index;
				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = lockedModifierColor;
			}
		}

		// Same layout and rules as the head loop, using the leg lists and LegOwnage.
		string legModifierString = PlayerPrefs.GetString ("LegModifiers");
		foreach (Transform listElement in legGearListContentHolder.transform) {

			int index = listElement.GetSiblingIndex ();

			string currentLegModifier = legModifierString[index].ToString();

			string currentLegRarityWord = RequestRarityWithModifierLetter (currentLegModifier);
			Color currentLegRarityColor = RequestColorWithRarityWord (currentLegRarityWord);

			bool owned = OwnsTheRequestedGearItem ("Leg", index);

			if (owned) {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (true);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (false);

				Image legImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (0).GetComponent<Image> ();
				legImage.sprite = legGearUiSprites [index];
				GameManager.instance.FixImageSize(legImage, 200, 200);

				listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (1).GetChild (0).GetComponent<Text> ().text = legGearArmorAmounts [index] + "";

				Image legModifierSymbolImage = listElement.GetChild (1).GetChild (0).GetChild (2).GetChild (2).GetComponent<Image> ();

				legModifierSymbolImage.sprite = modifierSprites [allModifiers.IndexOf(currentLegModifier)];
				legModifierSymbolImage.color = currentLegRarityColor;
				GameManager.instance.FixImageSize(legModifierSymbolImage, 25, 25);

				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = currentLegRarityColor;

				if (listElement.GetComponent<UiElementScript> ().claimedNewStatusOfThisElement) {
					listElement.GetComponent<UiElementScript> ().newObject.SetActive (false);
				}

				if (GameManager.newModifiersGlobal > 0) {
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (true);
					listElement.GetChild (1).GetChild (0).GetChild (5).GetChild (0).GetChild (0).GetComponent<Text> ().text = GameManager.newModifiersGlobal + "";
				} else {
					listElement.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (false);
				}
			} else {
				listElement.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (false);
				listElement.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (true);
				Image lockImage = listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (0).GetComponent<Image> ();
				lockImage.sprite = legGearUiSprites [index];
				GameManager.instance.FixImageSize(lockImage, 200, 200);

				listElement.GetChild (1).GetChild (0).GetChild (3).GetChild (3).GetComponent<Text> ().text = "tier " + index;
				listElement.GetChild (1).GetChild (0).GetComponent<Image> ().color = lockedModifierColor;
			}
		}
	}

	/// <summary>
	/// Ignores its argument and returns "Default" for any letter.
	/// </summary>
	public string RequestRarityWithModifierLetter(string letter){
		return "Default";
	}

	/// <summary>
	/// Maps a rarity word to its configured color; any other word, null included, falls through to
	/// white.
	/// </summary>
	public Color RequestColorWithRarityWord(string word){
		Color requestedColor = Color.white;
		if (word == "Broken") {
			requestedColor = brokenModifierColor;
		}else if (word == "Damaged") {
			requestedColor = damagedModifierColor;
		}else if (word == "Default") {
			requestedColor = defaultModifierColor;
		}else if (word == "Uncommon") {
			requestedColor = uncommonModifierColor;
		}else if (word == "Rare") {
			requestedColor = rareModifierColor;
		}else if (word == "Epic") {
			requestedColor = epicModifierColor;
		}else if (word == "Legendary") {
			requestedColor = legendaryModifierColor;
		}

		return requestedColor;
	}


	/// <summary>
	/// Runs only while GameManager.gameOn is false. For each slot the target is the highlighted
	/// index over the child count, unless moveXScroll pins it. The ScrollRect position is read
	/// back, and it moves toward the target only when easing is on, the user is not dragging and
	/// the horizontal speed is under 25.
	/// </summary>
	void Update(){
		if (!GameManager.gameOn) {
			
			if (!moveHeadScroll) {
				//HEAD
				wantedHeadScrollX = (float)highlightedHeadPieceIndex/(float)headGearListContentHolder.transform.GetChildCount();
			}

			currentHeadScrollX = headScrollRect.horizontalNormalizedPosition;

			if (adjustHeadScroll && !draggingHeadScroll) {
				if (Mathf.Abs (headScrollRect.velocity.x) < 25f) {
					// The factor Mathf.Sin(3f) is a constant of about 0.141, so each frame closes
					// roughly 14% of the remaining gap; from 0 toward 0.5, the first frame lands
					// near 0.071. The step is per frame, not per second, so the easing speed
					// follows the frame rate.
					currentHeadScrollX = Mathf.Lerp (currentHeadScrollX, wantedHeadScrollX, Mathf.Sin (3f));
					headScrollRect.horizontalNormalizedPosition = currentHeadScrollX;
				}
			}

			//BODY
			if (!moveBodyScroll) {
				wantedBodyScrollX = (float)highlightedBodyPieceIndex/(float)bodyGearListContentHolder.transform.GetChildCount();
			}
			currentBodyScrollX = bodyScrollRect.horizontalNormalizedPosition;
			if (adjustBodyScroll && !draggingBodyScroll) {
				if (Mathf.Abs (bodyScrollRect.velocity.x) < 25f) {
					currentBodyScrollX = Mathf.Lerp (currentBodyScrollX, wantedBodyScrollX, Mathf.Sin (3f));
					bodyScrollRect.horizontalNormalizedPosition = currentBodyScrollX;
				}
			}

			//LEG
			if (!moveLegScroll) {
				wantedLegScrollX = (float)highlightedLegPieceIndex/(float)legGearListContentHolder.transform.GetChildCount();
			}
			currentLegScrollX = legScrollRect.horizontalNormalizedPosition;
			if (adjustLegScroll && !draggingLegScroll) {
				if (Mathf.Abs (legScrollRect.velocity.x) < 25f) {
					currentLegScrollX = Mathf.Lerp (currentLegScrollX, wantedLegScrollX, Mathf.Sin (3f));
					legScrollRect.horizontalNormalizedPosition = currentLegScrollX;
				}
			}
		}
	}

	/// <summary>
	/// Pressing the already highlighted element opens the mark list for an owned item and plays the
	/// error sound for a locked one. Pressing any other element pins a new scroll target at index /
	/// childCount and turns easing back on, so Update eases toward it instead of the highlighted
	/// index.
	/// </summary>
	public void PressedCharacterElement(int index, string gearType){
		if (gearType == "Head") {
			if (index == highlightedHeadPieceIndex) {

				if (OwnsTheRequestedGearItem ("Head", index)) {
					//open mark menu
					currentIndexSelectedForReforging = index;
					currentGearTypeSelectedForReforging = gearType;
					OpenModifierList ();
				} else {
					AudioManager.instance.ErrorSound2 ();
				}
			} else {
				currentHeadScrollX = headScrollRect.horizontalNormalizedPosition;
				wantedHeadScrollX = (float)index/(float)headGearListContentHolder.transform.GetChildCount();
				moveHeadScroll = true;
				adjustHeadScroll = true;
			}
		}

		if (gearType == "Body") {
			if (index == highlightedBodyPieceIndex) {

				if (OwnsTheRequestedGearItem ("Body", index)) {
					//open mark menu
					currentIndexSelectedForReforging = index;
					currentGearTypeSelectedForReforging = gearType;
					OpenModifierList ();
				} else {
					AudioManager.instance.ErrorSound2 ();
				}
			} else {
				currentBodyScrollX = bodyScrollRect.horizontalNormalizedPosition;
				wantedBodyScrollX = (float)index/(float)bodyGearListContentHolder.transform.GetChildCount();
				moveBodyScroll = true;
				adjustBodyScroll = true;
			}
		}

		if (gearType == "Leg") {
			if (index == highlightedLegPieceIndex) {

				if (OwnsTheRequestedGearItem ("Leg", index)) {
					//open mark menu
					currentIndexSelectedForReforging = index;
					currentGearTypeSelectedForReforging = gearType;
					OpenModifierList ();
				} else {
					AudioManager.instance.ErrorSound2 ();
				}
			} else {
				currentLegScrollX = legScrollRect.horizontalNormalizedPosition;
				wantedLegScrollX = (float)index/(float)legGearListContentHolder.transform.GetChildCount();
				moveLegScroll = true;
				adjustLegScroll = true;
			}
		}

	}

	/// <summary>
	/// Must run after any change to the selections or modifier strings and before
	/// RequestCurrentBoostFromGear. Each entry is the character at the selected index of the slot's
	/// save string.
	/// </summary>
	public void UpdateCurrentPieceModifierStrings(){
		currentHeadPieceModifier = PlayerPrefs.GetString ("HeadModifiers") [selectedHeadPieceIndex].ToString();

		currentBodyPieceModifier = PlayerPrefs.GetString ("BodyModifiers") [selectedBodyPieceIndex].ToString();

		currentLegPieceModifier = PlayerPrefs.GetString ("LegModifiers") [selectedLegPieceIndex].ToString();
	}

	/// <summary>
	/// Sums modifierAmountFloats for each equipped piece whose modifier type equals entryType. A
	/// head of type "Health" worth 10, a body of type "Health" worth -2 and a leg of another type
	/// give 8. A cached letter missing from allModifiers gives index -1, and the lookup throws.
	/// </summary>
	public float RequestCurrentBoostFromGear(string entryType){
		float amount = 0;
		string headType = modifierTypes [allModifiers.IndexOf (currentHeadPieceModifier)];
		string bodyType = modifierTypes [allModifiers.IndexOf (currentBodyPieceModifier)];
		string legType = modifierTypes [allModifiers.IndexOf (currentLegPieceModifier)];

		if (headType == entryType) {
			amount += modifierAmountFloats [allModifiers.IndexOf (currentHeadPieceModifier)];
		}
		if (bodyType == entryType) {
			amount += modifierAmountFloats [allModifiers.IndexOf (currentBodyPieceModifier)];
		}
		if (legType == entryType) {
			amount += modifierAmountFloats [allModifiers.IndexOf (currentLegPieceModifier)];
		}
		return amount;
	}

	/// <summary>
	/// Adds the three equipped pieces' armor values, so 3 + 5 + 2 gives 10; modifier boosts are not
	/// included.
	/// </summary>
	public int RequestCurrentBaseHealth(){
		float amount = 0f;

		//add gear head armor amount
		amount +=  headGearArmorAmounts [selectedHeadPieceIndex];

		//add gear body armor amount
		amount += bodyGearArmorAmounts [selectedBodyPieceIndex];

		//add gear legs armor amount
		amount += legGearArmorAmounts [selectedLegPieceIndex];
		return (int) amount;
	}

	public void UpdateArmorAmountToMenuButton(){
		// The boost is a float, so the sum is a float turned into text; whole values show without
		// decimals, so 10 + 5 shows "15". Both labels get the same value.
		menuButtonArmorAmount.text = (RequestCurrentBaseHealth () + RequestCurrentBoostFromGear ("Health")) + "";
		menuArmorAmount.text = (RequestCurrentBaseHealth () + RequestCurrentBoostFromGear ("Health")) + "";
	}

	/// <summary>
	/// Reads the gear index from the character right after the slot word: "Head" and "Body" have
	/// four letters so position 4 is used, and "Leg" has three so position 3. For example, "Body2"
	/// checks body gear 2. A non-digit there makes TryParse give 0, and if several slot words
	/// appear, the last check wins.
	/// </summary>
	public bool OwnsTheRequestedGearItemLootType(string type){ // for themes
		bool owned = false;
		int index = 0;
		if (type.Contains ("Head")) {
			int.TryParse (type [4].ToString (), out index);
			owned = OwnsTheRequestedGearItem ("Head", index);
		}
		if (type.Contains ("Body")) {
			int.TryParse (type [4].ToString (), out index);
			owned = OwnsTheRequestedGearItem ("Body", index);
		}
		if (type.Contains ("Leg")) {
			int.TryParse (type [3].ToString (), out index);
			owned = OwnsTheRequestedGearItem ("Leg", index);
		}
		return owned;
	}

	/// <summary>
	/// A gear item counts as owned only when the slot's ownage save string has "b" at that index.
	/// An unknown type returns false, and an index past the string's end throws.
	/// </summary>
	public bool OwnsTheRequestedGearItem(string type, int index){
		bool owned = false;
		//----------------
		if (type == "Head") {
			string currentHeadOwnage = PlayerPrefs.GetString ("HeadOwnage") [index].ToString();

			if (currentHeadOwnage == "b") {
				owned = true;
			}
		}
		//----------------
		if (type == "Body") {
			string currentBodyOwnage = PlayerPrefs.GetString ("BodyOwnage") [index].ToString();
			if (currentBodyOwnage == "b") {
				owned = true;
			}
		}
		//----------------
		if (type == "Leg") {
			if (PlayerPrefs.GetString ("LegOwnage") [index].ToString () == "b") {
				owned = true;
			}
		}
		//----------------
		return owned;
	}

	/// <summary>
	/// Shows the mark list, refreshes its elements and the slot highlight, then shows one of two
	/// text holders depending on whether any mark is unlocked. Because each letter is passed, the
	/// first entry of allModifiers maps to -1 and never counts.
	/// </summary>
	public void OpenModifierList(){
		modifierListHolder.SetActive (true);
		UpdateModifierList ();
		UpdateSelectedGearType ();

		bool hasAnyMarksUnlocked = false;
		foreach (string mark in allModifiers) {
			if (IsRequestedModifierMarkUnlocked (mark, 0)) {
				hasAnyMarksUnlocked = true;
				break;
			}
		}

		if (hasAnyMarksUnlocked) {
			hasModifiersTextHolder.SetActive (true);
			doesntHaveModifiersTextHolder.SetActive (false);
		} else {
			hasModifiersTextHolder.SetActive (false);
			doesntHaveModifiersTextHolder.SetActive (true);
		}
	}

	/// <summary>
	/// Rebuilds the gear lists on close, since marks may have changed their modifier letters, and
	/// clears every slot highlight.
	/// </summary>
	public void CloseModifierList(){
		modifierListHolder.SetActive (false);
		UpdateCharacterList ();
		gearTypeHeadSelectedForMarkingAnimator.SetInteger ("State", 0);
		gearTypeBodySelectedForMarkingAnimator.SetInteger ("State", 0);
		gearTypeLegSelectedForMarkingAnimator.SetInteger ("State", 0);
	}

	/// <summary>
	/// List element i stands for allModifiers[i + 1]: its sprite and in-use check use i + 1, and
	/// its unlock check uses MarkOwnage position i. Unlocked marks get the owned color, or the
	/// equipped color and Animator state 1 when an equipped piece holds them; locked marks get the
	/// not-owned color.
	/// </summary>
	public void UpdateModifierList(){
		foreach(Transform modifierElement in modifierListContentHolder.transform){
			int index = modifierElement.GetSiblingIndex ();
			Image image = modifierElement.GetChild (1).GetChild (0).GetChild (1).GetComponent<Image> ();			//mod image (u)
			image.sprite = modifierSprites [index + 1];

			if (IsRequestedModifierMarkUnlocked (null, index)) {
				image.color = ownedMarkColor;
				if (IsRequestedModifierInUse (null, index + 1)) {
					//now active
					modifierElement.GetChild (1).GetChild (0).GetComponent<Animator> ().SetInteger ("State", 1);
					image.color = equippedMarkColor;
				} else {
					modifierElement.GetChild (1).GetChild (0).GetComponent<Animator> ().SetInteger ("State", 0);
				}
				if (modifierElement.GetComponent<UiElementScript> ().claimedNewStatusOfThisElement) {
					modifierElement.GetComponent<UiElementScript> ().newObject.SetActive (false);
				}
			} else {
				image.color = notOwnedMarkColor;
			}
		}
	}

	/// <summary>
	/// Assigns list element markIndex, which is allModifiers[markIndex + 1], to the gear chosen for
	/// the mark list, but only if that mark is unlocked. If an equipped piece already holds the
	/// mark, the first position holding it in each slot's modifier string is overwritten with "a"
	/// before the new mark is written.
	/// </summary>
	public void SetMarkToItem(int markIndex){
		//marker: PlayerPrefs.GetString("markOwnage")[index] <----- INDEX IS -1 SINCE ELEMENT 0 = NONE
		int index = 0;
		string modifierSaveKey = string.Empty;
		GameObject currentGearListContentHolder = null;
		string newMark = allModifiers [markIndex + 1];

		// With a non-null letter the -1 index argument is never read; the letter's position minus
		// one is checked in MarkOwnage instead.
		if (IsRequestedModifierMarkUnlocked (newMark, -1)) {
			index = currentIndexSelectedForReforging;
			if (currentGearTypeSelectedForReforging == "Head") {
				modifierSaveKey = "HeadModifiers";
				currentGearListContentHolder = headGearListContentHolder;
				// Calling Stop before Play makes the head animation start over from the beginning
				// if it was already running.
				headAssignMarkAnim.Stop ();
				headAssignMarkAnim.Play ();
			}
			if (currentGearTypeSelectedForReforging == "Body") {
				modifierSaveKey = "BodyModifiers";
				currentGearListContentHolder = bodyGearListContentHolder;
				bodyAssignMarkAnim.Play ();
			}
			if (currentGearTypeSelectedForReforging == "Leg") {
				modifierSaveKey = "LegModifiers";
				currentGearListContentHolder = legGearListContentHolder;
				legAssignMarkAnim.Play ();
			}

				if (IsRequestedModifierInUse (null, markIndex + 1)) {
					int headIndex = -1;
					int bodyIndex = -1;
					int legIndex = -1;
	
					//head loop
					string headModifierString = PlayerPrefs.GetString ("HeadModifiers");
					// Stops with headIndex at the first match, or at the last position when
					// nothing matches. The check below tells these two cases apart, and an empty
					// string leaves -1.
					foreach (char headCharacter in headModifierString) {
						headIndex ++;
					string currentHeadModifier = headCharacter.ToString();
						if (currentHeadModifier == newMark) {
							break;
						}
						Debug.Log ("Test");
					}
					if (headIndex >= 0 && headModifierString [headIndex].ToString () != newMark) {
						headIndex = -1;
					}

					//body loop
					string bodyModifierString = PlayerPrefs.GetString ("BodyModifiers");
					foreach (char bodyCharacter in bodyModifierString) {
					bodyIndex ++;	
					string currentBodyModifier = bodyCharacter.ToString();
						if (currentBodyModifier == newMark) {
							break;
						}
					}
					if (bodyIndex >= 0 && bodyModifierString [bodyIndex].ToString () != newMark) {
						bodyIndex = -1;
					}

					//leg loop
					string legModifierString = PlayerPrefs.GetString ("LegModifiers");
					foreach (char legCharacter in legModifierString) {
					legIndex ++;	
					string currentLegModifier = legCharacter.ToString();
						if (currentLegModifier == newMark) {
							break;
						}
					}
					if (legIndex >= 0 && legModifierString [legIndex].ToString () != newMark) {
						legIndex = -1;
					}

					//--

					if (headIndex >= 0) {
						// Each match gets "a" written at its own position through GameManager's
						// writer, along with that slot's list holder.
						GameManager.instance.WriteSaveString (false, "a", headIndex, "HeadModifiers", headGearListContentHolder);
						headAssignMarkAnim.Play ();
					}

					if (bodyIndex >= 0) {
						GameManager.instance.WriteSaveString (false, "a", bodyIndex, "BodyModifiers", bodyGearListContentHolder);
						bodyAssignMarkAnim.Play ();
					}

	
					if (legIndex >= 0) {
						GameManager.instance.WriteSaveString (false, "a", legIndex, "LegModifiers", legGearListContentHolder);
						legAssignMarkAnim.Play ();
					}

				}
			// Runs after the clears above, so when the chosen piece itself held the mark, it still
			// ends with newMark. The caches are refreshed before UpdateMenuCharacterVisuals, whose
			// armor total reads them.
			GameManager.instance.WriteSaveString (false, newMark, index, modifierSaveKey, currentGearListContentHolder);
			UpdateCurrentPieceModifierStrings ();
			UpdateMenuCharacterVisuals ();
			AudioManager.instance.AssignMarkSound ();

			UpdateModifierList ();
		} else {
			AudioManager.instance.ErrorSound2 ();
		}
	}

	/// <summary>
	/// Returns -1 for a letter not found in allModifiers.
	/// </summary>
	public int RequestModifierIndexWithLetter(string entryLetter){
		return allModifiers.IndexOf (entryLetter);
	}

	/// <summary>
	/// Looks up allModifiers[index] and returns true when the save-string character of any of the
	/// three equipped pieces equals it.
	/// </summary>
	public bool IsRequestedModifierInUse(string entryMarkLetter, int index){
		bool inUse = false;
		string currentMarkInUse = allModifiers [index];

		//lookup of head gear
		string currentHeadModifier = PlayerPrefs.GetString ("HeadModifiers") [selectedHeadPieceIndex].ToString();
		if (currentHeadModifier == currentMarkInUse) {
			inUse = true;
		}
		//lookup of body gear
		string currentBodyModifier = PlayerPrefs.GetString ("BodyModifiers") [selectedBodyPieceIndex].ToString();
		if (currentBodyModifier == currentMarkInUse) {
			inUse = true;
		}
		//lookup of leg gear
		string currentLegModifier = PlayerPrefs.GetString ("LegModifiers") [selectedLegPieceIndex].ToString();
		if (currentLegModifier == currentMarkInUse) {
			inUse = true;
		}
		return inUse;
	}

	/// <summary>
	/// Uses the character at position 8 of lootType as the mark letter; a string shorter than 9
	/// characters throws.
	/// </summary>
	public bool IsRequestedModifierUnlockedLootType(string lootType){
		string markId = lootType [8].ToString ();
		return IsRequestedModifierMarkUnlocked (markId, 0);
	}

	/// <summary>
	/// With a letter, the position is its index in allModifiers minus one; otherwise index is used
	/// as given. Position 0 of allModifiers gives -1 and a missing letter gives -2, and both return
	/// false; a position at or past the MarkOwnage length throws.
	/// </summary>
	public bool IsRequestedModifierMarkUnlocked(string entryMarkLetter, int index){
		bool owned = false;
		int i = index;
		if (entryMarkLetter != null) {
			i = allModifiers.IndexOf (entryMarkLetter) - 1;
		}
		if (i >= 0) {
			if (PlayerPrefs.GetString ("MarkOwnage") [i].ToString () == "b") {
				owned = true;
			}
		}
		return owned;
	}

	/// <summary>
	/// Highlights only the slot being marked, labels it and replays the bounce; an unknown slot
	/// name changes neither the highlight nor the label.
	/// </summary>
	public void UpdateSelectedGearType(){
		if (currentGearTypeSelectedForReforging == "Head") {
			gearTypeHeadSelectedForMarkingAnimator.SetInteger ("State", 1);
			gearTypeBodySelectedForMarkingAnimator.SetInteger ("State", 0);
			gearTypeLegSelectedForMarkingAnimator.SetInteger ("State", 0);
			currentGearTypeSelectedText.text = "head gear";
		}
		if (currentGearTypeSelectedForReforging == "Body") {
			gearTypeHeadSelectedForMarkingAnimator.SetInteger ("State", 0);
			gearTypeBodySelectedForMarkingAnimator.SetInteger ("State", 1);
			gearTypeLegSelectedForMarkingAnimator.SetInteger ("State", 0);
			currentGearTypeSelectedText.text = "body gear";
		}
		if (currentGearTypeSelectedForReforging == "Leg") {
			gearTypeHeadSelectedForMarkingAnimator.SetInteger ("State", 0);
			gearTypeBodySelectedForMarkingAnimator.SetInteger ("State", 0);
			gearTypeLegSelectedForMarkingAnimator.SetInteger ("State", 1);
			currentGearTypeSelectedText.text = "leg gear";
		}
		gearTypeBounceAnimation.Stop ();
		gearTypeBounceAnimation.Play ();
	}

	/// <summary>
	/// Acts only while the character selection menu is active. Targets the equipped head piece, and
	/// opens the mark list if it is closed; otherwise it just switches the slot.
	/// </summary>
	public void SelectHeadForMarking(){
		if (GameManager.instance.characterSelectionMenu.activeInHierarchy) {
			currentGearTypeSelectedForReforging = "Head";
			currentIndexSelectedForReforging = selectedHeadPieceIndex;
			UpdateSelectedGearType ();
			if (!modifierListHolder.activeInHierarchy) {
				OpenModifierList ();
			}
		}
	}

	/// <summary>
	/// Same as SelectHeadForMarking, targeting the equipped body piece.
	/// </summary>
	public void SelectBodyForMarking(){
		if (GameManager.instance.characterSelectionMenu.activeInHierarchy) {
			currentGearTypeSelectedForReforging = "Body";
			currentIndexSelectedForReforging = selectedBodyPieceIndex;
			UpdateSelectedGearType ();
			if (!modifierListHolder.activeInHierarchy) {
				OpenModifierList ();
			}
		}
	}

	/// <summary>
	/// Same as SelectHeadForMarking, targeting the equipped leg piece.
	/// </summary>
	public void SelectLegForMarking(){
		if (GameManager.instance.characterSelectionMenu.activeInHierarchy) {
			currentGearTypeSelectedForReforging = "Leg";
			currentIndexSelectedForReforging = selectedLegPieceIndex;
			UpdateSelectedGearType ();
			if (!modifierListHolder.activeInHierarchy) {
				OpenModifierList ();
			}
		}
	}
}
