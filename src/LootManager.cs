/*
 * Spawns and tracks the game's loot: it picks tiered drop ids from an enemy source string,
 * activates objects from a pool of inactive children under ingameLootHolder, maps loot ids to
 * sprites, records pickups, triggers air-drop crates and shows pickup totals in five pop-up slots.
 * Loot ids are built as a prefix plus a tier digit or a modifier name. RequestSpriteWithLootId and
 * the PickUp methods read them back at fixed character positions, so both sides must keep the same
 * layout. Drop chances come from Random.Range rolls keyed on the digits in the source, and "Boss"
 * sources and one-time help drops are forced to drop. The pop-up slots share string state with
 * their DisableItem coroutines, which free each slot when its timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class LootManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to this component; other scripts reach the loot logic through it.
	/// </summary>
	public static LootManager instance;
	/// <summary>
	/// Pool of reusable loot objects. Each child carries a LootObjectScript, and an inactive child
	/// counts as free, so the Spawn methods take inactive children and DisableAllLoot returns them
	/// all to the pool.
	/// </summary>
	public GameObject ingameLootHolder;

	/// <summary>
	/// Each direct child is one crate whose own first child holds the AirDropScript;
	/// AirDropWithDelay relies on that layout.
	/// </summary>
	public GameObject airDropsHolder;

	public static Vector3 currentAirDropLocation;

	public List<string> airDropsLocations;

	public Text airDropLocationText;

	public List<Sprite> headWorldDrops;
	public List<Sprite> bodyWorldDrops;
	public List<Sprite> legWorldDrops;
	public List<Sprite> keySpritesWorldDrops;
	//drops should be setup via editor

	public List<GameObject> area0airDrops;
	public List<GameObject> area1airDrops;
	public List<GameObject> area2airDrops;
	public List<GameObject> area3airDrops;
	public List<GameObject> area4airDrops;
	public List<GameObject> area5airDrops;
	public List<GameObject> area6airDrops;
	public List<GameObject> area7airDrops;
	public List<GameObject> area8airDrops;
	public List<GameObject> area9airDrops;
	//airdrop holders for each area should be set via editor.

	private string currentSlot1type = "Empty";
	/// <summary>
	/// Slot types hold a normalized loot type or "Empty". HandleLootUiPopUps claims and matches
	/// slots by these strings, and the DisableItem coroutines set them back to "Empty".
	/// </summary>
	private string currentSlot2type = "Empty";
	private string currentSlot3type = "Empty";
	private string currentSlot4type = "Empty";
	private string currentSlot5type = "Empty";

	/// <summary>
	/// Kill-count thresholds for the one-time help drops, rolled in Awake. When the saved total
	/// kills equals one of them exactly, a modifier or gear drop is forced.
	/// </summary>
	private int randomModifierHelpAmount;
	private int randomGearHelpAmount;
	private int randomKeyHelpAmount;

	public Text lootPopUpItem1text;
	public Text lootPopUpItem2text;
	public Text lootPopUpItem3text;
	public Text lootPopUpItem4text;
	public Text lootPopUpItem5text;

	public Image lootPopUpItem1lootImage;
	public Image lootPopUpItem2lootImage;
	public Image lootPopUpItem3lootImage;
	public Image lootPopUpItem4lootImage;
	public Image lootPopUpItem5lootImage;

	public Animator lootPopUpItem1holderAnimator;
	public Animator lootPopUpItem2holderAnimator;
	public Animator lootPopUpItem3holderAnimator;
	public Animator lootPopUpItem4holderAnimator;
	public Animator lootPopUpItem5holderAnimator;

	public Animation lootPopUpItem1popAnim;
	public Animation lootPopUpItem2popAnim;
	public Animation lootPopUpItem3popAnim;
	public Animation lootPopUpItem4popAnim;
	public Animation lootPopUpItem5popAnim;

	/// <summary>
	/// How long each pop-up slot stays shown before its DisableItem coroutine hides it;
	/// HandleLootUiPopUps sets it per loot type.
	/// </summary>
	private float slot1time;
	private float slot2time;
	private float slot3time;
	private float slot4time;
	private float slot5time;

	public GameObject lootPopUp1xpHolder;
	public GameObject lootPopUp2xpHolder;
	public GameObject lootPopUp3xpHolder;
	public GameObject lootPopUp4xpHolder;
	public GameObject lootPopUp5xpHolder;

	/// <summary>
	/// Ammo pop-up icons chosen by the running total in a slot: below 3 uses singleAmmo, 3 or 4
	/// uses multipleAmmo, and 5 and above uses lotAmmo.
	/// </summary>
	public Sprite singleAmmo;
	public Sprite multipleAmmo;
	public Sprite lotAmmo;


	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the modifier help drop falls
	/// on kill 3 to 6 and the gear help drop on kill 5 to 9.
	/// </summary>
	private void Awake () 
	{
		instance = this;
		randomModifierHelpAmount = UnityEngine.Random.Range (3,7);
		randomGearHelpAmount = UnityEngine.Random. Range (5,10);
	}
	/// <summary>
	/// Reads the door string saved under "Map0doors" and marks an area reachable when any character
	/// at that area's door positions is "b"; for example, area 5 checks positions 4, 5 and 9. Area
	/// 4 needs no check. On any map other than 0, or for an area outside 0 to 9, the result stays
	/// false. Areas 6 to 9 read up to position 12, so the saved string must hold at least 13
	/// characters for them.
	/// </summary>
	public bool HasAccessToArea(int areaNumber)
	{
		bool isAccessible = false;
		if (MapManager.selectedMapNumber == 0) 
		{
			string doorsStatus = PlayerPrefs.GetString ("Map0doors");
			if (areaNumber == 0) 
			{
				if(doorsStatus[0].ToString() == "b")
				{
					isAccessible = true;
				}
				if(doorsStatus[2].ToString() == "b")
				{
					isAccessible = true;
				}
			}
			if (areaNumber == 1) 
			{
				if(doorsStatus[0].ToString() == "b")
				{
					isAccessible = true;
				}
				if(doorsStatus[1].ToString() == "b")
				{
					isAccessible = true;
				}
				if(doorsStatus[3].ToString() == "b")
				{
					isAccessible = true;
				}
			}
			if (areaNumber == 2) 
			{
				if(doorsStatus[1].ToString() == "b")
				{
					isAccessible = true;
				}
				if(doorsStatus[4].ToString() == "b")
				{
					isAccessible = true;
				}
			}
			if (areaNumber == 3) 
			{
				if(doorsStatus[2].ToString() == "b")
				{
					isAccessible = true;
				}
				if(doorsStatus[6].ToString() == "b")
				{
					isAccessible = true;
				}
			}
			if (areaNumber == 4) 
			{
				isAccessible = true;
			}
			if (areaNumber == 5) {
				if (doorsStatus [4].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [5].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [9].ToString () == "b") {
					isAccessible = true;
				}
			}
			if (areaNumber == 6) {
				if (doorsStatus [6].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [10].ToString () == "b") {
					isAccessible = true;
				}
			}
			if (areaNumber == 7) {
				if (doorsStatus [10].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [7].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [11].ToString () == "b") {
					isAccessible = true;
				}
			}
			if (areaNumber == 8) {
				if (doorsStatus [11].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [8].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [12].ToString () == "b") {
					isAccessible = true;
				}
			}
			if (areaNumber == 9) {
				if (doorsStatus [12].ToString () == "b") {
					isAccessible = true;
				}
				if (doorsStatus [9].ToString () == "b") {
					isAccessible = true;
				}
			}
		}
		return isAccessible;
	}

	/// <summary>
	/// Deactivates each direct child of the crate holder; objects nested below a crate are hidden
	/// along with their parent.
	/// </summary>
	public void DisableCrates()
	{
		foreach(Transform item in airDropsHolder.transform)
		{
			item.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Deactivates every pooled loot object, which returns all of them to the free state the spawn
	/// methods look for.
	/// </summary>
	public void DisableAllLoot()
	{
		foreach (Transform item in ingameLootHolder.transform) 
		{
			item.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Appends every digit 1 to 5 found in the source, in ascending order, so "E13" yields "Key13"
	/// and a source with no digit yields just "Key". RequestSpriteWithLootId reads only index 3, so
	/// "Key13" shows the sprite for key 1.
	/// </summary>
	public string RequestKeyLootWithEnemySource(string source)
	{
		string actualLoot = "Key";
		if (source.Contains ("1")) 
		{
			actualLoot = actualLoot + "1";
		}
		if (source.Contains ("2")) 
		{
			actualLoot = actualLoot + "2";
		}
		if (source.Contains ("3")) 
		{
			actualLoot = actualLoot + "3";
		}
		if (source.Contains ("4")) 
		{
			actualLoot = actualLoot + "4";
		}
		if (source.Contains ("5")) 
		{
			actualLoot = actualLoot + "5";
		}
		return actualLoot;
	}
	/// <summary>
	/// Picks uniformly from all modifiers regardless of tier. The id is "Modifier" followed by the
	/// modifier's name, whose first character is later read at index 8.
	/// </summary>
	public string RequestModifierLootForPreLoot()
	{
		string actualLoot = "Modifier";
		List<string> available = new List<string> ();
		foreach (string item in CharacterManager.instance.allModifiers) 
		{
			available.Add (item);
		}
		actualLoot = actualLoot + available [UnityEngine.Random.Range (0,available.Count)];
		return actualLoot;
	}
	/// <summary>
	/// Pools every modifier whose tier matches any digit 1 to 5 in the source, so "E13" draws from
	/// tiers 1 and 3 together. Tiers are looked up through IndexOf, which returns the first match,
	/// so duplicate names in allModifiers all take the first entry's tier and each copy adds one
	/// more chance.
	/// </summary>
	public string RequestModifierLootWithEnemySource(string source)
	{
		string actualLoot = "Modifier";
		List<string> available = new List<string> ();
		if (source.Contains ("1")) 
		{
			foreach (string item in CharacterManager.instance.allModifiers) 
			{
				if (CharacterManager.instance.modifierTiers [CharacterManager.instance.allModifiers.IndexOf (item)] == 1) 
				{
					available.Add (item);
				}
			}
		}
		if (source.Contains ("2")) 
		{
			foreach (string item in CharacterManager.instance.allModifiers) 
			{
				if (CharacterManager.instance.modifierTiers [CharacterManager.instance.allModifiers.IndexOf (item)] == 2) 
				{
					available.Add (item);
				}
			}
		}
		if (source.Contains ("3")) 
		{
			foreach (string item in CharacterManager.instance.allModifiers) 
			{
				if (CharacterManager.instance.modifierTiers [CharacterManager.instance.allModifiers.IndexOf (item)] == 3) 
				{
					available.Add (item);
				}
			}
		}
		if (source.Contains ("4")) 
		{
			foreach (string item in CharacterManager.instance.allModifiers) 
			{
				if (CharacterManager.instance.modifierTiers [CharacterManager.instance.allModifiers.IndexOf (item)] == 4) 
				{
					available.Add (item);
				}
			}
		}
		if (source.Contains ("5")) 
		{
			foreach (string item in CharacterManager.instance.allModifiers) 
			{
				if (CharacterManager.instance.modifierTiers [CharacterManager.instance.allModifiers.IndexOf (item)] == 5) 
				{
					available.Add (item);
				}
			}
		}
		actualLoot = actualLoot + available [UnityEngine.Random.Range (0,available.Count)];
		return actualLoot;
	}
	public string RequestGearLootWithEnemySource (string source) 
	{
		// Random.Range excludes 3 here, so leg, body and head are equally likely.
		int whichGear = UnityEngine.Random.Range (0,3);
		string actualLoot = string.Empty;
		//Item Types: 0 = Leg. 1 = Body. 2 = Head
		if(whichGear == 0)
		{
			actualLoot = "Leg";
		}
		else if(whichGear == 1)
		{
			actualLoot = "Body";
		}
		else if(whichGear == 2)
		{
			actualLoot = "Head";
		}

		// Unlike the key and modifier requests, only the first digit found in the order 1 to 5 is
		// used, so "E31" gives tier 1. With no digit, the id has no tier suffix.
		if(source.Contains("1"))
		{
			actualLoot = actualLoot + "1";
		}
		else if (source.Contains ("2")) 
		{
			actualLoot = actualLoot + "2";
		}
		else if (source.Contains ("3")) 
		{
			actualLoot = actualLoot + "3";
		}
		else if (source.Contains ("4")) 
		{
			actualLoot = actualLoot + "4";
		}
		else if (source.Contains ("5")) 
		{
			actualLoot = actualLoot + "5";
		}
		return actualLoot;
	}
	/// <summary>
	/// Parses the tier digit at a fixed position after the prefix: index 4 for "Head" and "Body",
	/// and index 3 for "Leg" and "Key". So "Head3" maps to headWorldDrops[3], and "Key2" maps to
	/// keySpritesWorldDrops[1]. int.TryParse leaves itemId at 0 when that character is not a digit.
	/// </summary>
	public Sprite RequestSpriteWithLootId(string lootId)
	{
		Sprite result = null;
		int itemId = 0;

		if(lootId.Contains("Head"))
		{
			int.TryParse (lootId[4].ToString(), out itemId);
			result = headWorldDrops [itemId];
		}

		else if(lootId.Contains("Body"))
		{
			int.TryParse (lootId[4].ToString(), out itemId);
			result = bodyWorldDrops [itemId];
		}

		else if(lootId.Contains("Leg"))
		{
			int.TryParse (lootId[3].ToString(), out itemId);
			result = legWorldDrops [itemId];
		}
		// Key ids are numbered from 1, so each is shifted down by one to index the sprite list;
		// any other digit leaves result unchanged.
		if (lootId.Contains ("Key"))
		{
			int.TryParse (lootId[3].ToString (), out itemId);
			if (itemId == 1) 
			{
				result = keySpritesWorldDrops [0];
			}
			if (itemId == 2) 
			{
				result = keySpritesWorldDrops [1];
			}
			if (itemId == 3) 
			{
				result = keySpritesWorldDrops [2];
			}
			if (itemId == 4) 
			{
				result = keySpritesWorldDrops [3];
			}
			if (itemId == 5) 
			{
				result = keySpritesWorldDrops [4];
			}
		}
		// Index 8 is the first character after "Modifier", and CharacterManager turns it into the
		// sprite index.
		if (lootId.Contains ("Modifier")) 
		{
			string modifierLetter = lootId [8].ToString ();
			result = CharacterManager.instance.modifierSprites [CharacterManager.instance.RequestModifierIndexWithLetter (modifierLetter)];
		}
		return result;
	}

	/// <summary>
	/// Turns the letter into a modifier index and uses that index minus one for both the unlock
	/// check and the save write. Progress counts the modifier only when it was not already
	/// unlocked, while ownership is written on every pickup.
	/// </summary>
	public void PickUpModifierItem(string lootId)
	{
		string modifierLetter = lootId [8].ToString();
		int modifierIndex = CharacterManager.instance.RequestModifierIndexWithLetter (modifierLetter);
		if (CharacterManager.instance.IsRequestedModifierMarkUnlocked(null, modifierIndex-1) == false) {
			ProgressManager.instance.HandleNewUnlockAmounts ("Modifier", modifierIndex - 1);
		}
        GameManager.instance.WriteSaveString(false, "b", modifierIndex - 1, "MarkOwnage", CharacterManager.instance.modifierListContentHolder);
	}
	/// <summary>
	/// Passes the key digit at index 3 to MapManager; a non-digit there passes 0.
	/// </summary>
	public void PickUpKeypartItem(string lootId)
	{
		int itemId = 0;
		int.TryParse (lootId [3].ToString (), out itemId);
		MapManager.instance.PickUpKey (itemId);
	}
	/// <summary>
	/// Uses the same digit positions as RequestSpriteWithLootId and counts an unlock only for gear
	/// not yet owned. It writes ownership for each matching prefix, then plays the pickup sound
	/// once, whichever branch ran.
	/// </summary>
	public void PickUpGearItem(string lootId)
	{
		int itemId = 0;
        if(lootId.Contains("Head"))
		{
			int.TryParse (lootId[4].ToString(), out itemId);
			//do actions for head
			if (CharacterManager.instance.OwnsTheRequestedGearItem("Head", itemId) == false) {
				ProgressManager.instance.HandleNewUnlockAmounts ("Head",itemId);
			}
        GameManager.instance.WriteSaveString(false, "b", itemId, "HeadOwnage", GameManager.instance.headPiecesListContentHolder);
		}

		if(lootId.Contains("Body"))
		{
			int.TryParse (lootId[4].ToString(), out itemId);
			//do actions for body
			if (CharacterManager.instance.OwnsTheRequestedGearItem("Body", itemId) == false) {
				ProgressManager.instance.HandleNewUnlockAmounts ("Body",itemId);
			}
        GameManager.instance.WriteSaveString(false, "b", itemId, "BodyOwnage", GameManager.instance.bodyPiecesListContentHolder);
		}
		if(lootId.Contains("Leg"))
		{
			int.TryParse (lootId[3].ToString(), out itemId);

			//do actions for leg
			if (CharacterManager.instance.OwnsTheRequestedGearItem("Leg", itemId) == false) {
				ProgressManager.instance.HandleNewUnlockAmounts ("Leg",itemId);
			}
        GameManager.instance.WriteSaveString(false, "b", itemId, "LegOwnage", GameManager.instance.legPiecesListContentHolder);
		}
		AudioManager.instance.GearPickUpSound ();
	}

	/// <summary>
	/// Restarting by name keeps at most one pending drop. A call during the delay cancels the
	/// earlier wait, because StopCoroutine with a string stops coroutines started with that same
	/// string.
	/// </summary>
	public void SetUpNewAirDrop()
	{
		StopCoroutine ("AirDropWithDelay");
		StartCoroutine ("AirDropWithDelay");
	}
	IEnumerator AirDropWithDelay()
	{
		// The float overload of Random.Range includes both ends, so the crate appears 0.5 to 3
		// seconds after the request.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f,3f));
		// Every crate is first reset as inactive; then only the first child crate is activated and
		// reset as live, so each drop uses that crate.
		foreach(Transform t in airDropsHolder.transform)
		{
			t.GetChild(0).GetComponent<AirDropScript>().ResetAirDrop(false);
		}
		airDropsHolder.transform.GetChild (0).gameObject.SetActive (true);
		airDropsHolder.transform.GetChild (0).GetChild(0).GetComponent<AirDropScript> ().ResetAirDrop (true);
        GameManager.instance.HandleSpecificBoostIcon("Crate1spawn");
	}
	/// <summary>
	/// Range(0, 101) gives one chance in 101 of a key, while a source containing "Boss" rerolls for
	/// one chance in 3. Only the first inactive pooled object is used; if none is free, nothing
	/// spawns.
	/// </summary>
	public void SpawnKeyForEnemy(Vector2 spawnLocation, string source)
	{
	
		int dropRoll = UnityEngine.Random.Range (0, 101);
		if (source.Contains ("Boss")) {
			dropRoll = UnityEngine.Random.Range (0, 3);
		}
			
		if (dropRoll == 0) {

			foreach (Transform lootObject in ingameLootHolder.transform)
			{
				if (lootObject.gameObject.activeInHierarchy == false)
				{
					// The three flags differ between the spawn methods: key drops pass (false,
					// true, false), modifiers (false, false, true), gear (true, false, false), and
					// plain loot passes all false.
					lootObject.GetComponent<LootObjectScript> ().ResetLoot (spawnLocation, source, false, true, false);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Odds depend on the first tier digit found: one in 45 for "1", one in 40 for "2", one in 35
	/// for "3" and one in 30 otherwise. "Boss" sources always drop.
	/// </summary>
	public void SpawnModifierForEnemy(Vector2 spawnLocation, string source)
	{
		int dropRoll = UnityEngine.Random.Range (0, 45);
		bool isHelpDrop = false;
		// The help drop fires at most once per saved data. It needs the saved kill total to equal
		// the rolled threshold exactly, and it sets "PHModifier" so it cannot repeat.
		if (PlayerPrefs.GetInt (DataManager.totalKillsSave) == randomModifierHelpAmount && !PlayerPrefs.HasKey ("PHModifier")) {
			PlayerPrefs.SetInt ("PHModifier", 1);
			dropRoll = 0;
			isHelpDrop = true;
		}
		// This reroll overwrites the zero set just above, so isHelpDrop is what keeps the forced
		// drop.
		if (source.Contains ("1")) {
			dropRoll = UnityEngine.Random.Range (0, 45);
		} else if (source.Contains ("2")) {
			dropRoll = UnityEngine.Random.Range (0, 40);
		} else if (source.Contains ("3")) {
			dropRoll = UnityEngine.Random.Range (0, 35);
		} else {
			dropRoll = UnityEngine.Random.Range (0, 30);
		}
		if (source.Contains ("Boss") || isHelpDrop) {
			dropRoll = 0;
		}
		if (dropRoll == 0) {
            
			foreach (Transform lootObject in ingameLootHolder.transform)
			{
				if (lootObject.gameObject.activeInHierarchy == false)
				{
					lootObject.GetComponent<LootObjectScript> ().ResetLoot (spawnLocation, source, false, false, true);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Same scheme as modifier drops with wider odds: one in 90, 85, 80 or 75 by tier. "Boss"
	/// sources and the one-time help drop guarded by "PHGear" always drop.
	/// </summary>
	public void SpawnGearForEnemy(Vector2 spawnLocation, string source)
	{
		int dropRoll = UnityEngine.Random.Range (0, 90);
		bool isHelpDrop = false;
		if (PlayerPrefs.GetInt (DataManager.totalKillsSave) == randomGearHelpAmount && !PlayerPrefs.HasKey ("PHGear")) {
			PlayerPrefs.SetInt ("PHGear", 1);
			dropRoll = 0;
			isHelpDrop = true;
		}
		if (source.Contains ("1")) {
			dropRoll = UnityEngine.Random.Range (0, 90);
		} else if (source.Contains ("2")) {
			dropRoll = UnityEngine.Random.Range (0, 85);
		} else if (source.Contains ("3")) {
			dropRoll = UnityEngine.Random.Range (0, 80);
		} else {
			dropRoll = UnityEngine.Random.Range (0, 75);
		}
		if (source.Contains ("Boss") || isHelpDrop)
		{
			dropRoll = 0;
		}
		if (dropRoll == 0) {


			foreach (Transform lootObject in ingameLootHolder.transform)
			{
				if (lootObject.gameObject.activeInHierarchy == false)
				{
					lootObject.GetComponent<LootObjectScript> ().ResetLoot (spawnLocation, source, true, false, false);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Activates up to amount free pooled objects at the same location: 1 to 4 normally, 10 to 24
	/// for "AirDrop", 8 for "Dummy" and 1 for "Pre". If fewer objects are free, the loop uses those
	/// and ends with the pool.
	/// </summary>
	public void SpawnLootForEnemy(Vector2 spawnLocation, string spawnType, string source, int tier)
	{
		int amount = UnityEngine.Random.Range (1, 5);
		if (spawnType == "AirDrop") {
			amount = UnityEngine.Random.Range (10, 25);
		}
		if (spawnType == "Pre")
		{
			amount = 1;
			// Counted per request, before any free object is found; SpawnPreLoot reads this count
			// for its cap.
			LootManager.preLootsActive++;
		}
		if (spawnType == "Dummy") {
			amount = 8;
		}
			
		int amountHandled = 0;
		foreach (Transform lootObject in ingameLootHolder.transform) 
		{
			if (lootObject.gameObject.activeInHierarchy == false) 
			{
				lootObject.GetComponent<LootObjectScript>().ResetLoot (spawnLocation, source,false,false, false);
				amountHandled++;
			}

			// Checked after each child, so the loop stops right after the last needed activation
			// instead of scanning the rest.
			if (amountHandled >= amount)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Static, so the count is shared by every instance and keeps its value across scene loads; in
	/// this class only SpawnLootForEnemy changes it.
	/// </summary>
	public static int preLootsActive = 0;

	/// <summary>
	/// Shows a collected amount in one of five pop-up slots. A pickup adds to the slot that already
	/// shows the same type, so repeated pickups sum up. Ammo, Special and XP variants are first
	/// folded into one type each, so any id containing "Ammo" shares the "Ammo" slot. The checks
	/// run in order, so the last matching name wins.
	/// </summary>
	public void HandleLootUiPopUps(string entryLootType, int entryLootAmount, Sprite entrySprite)
	{
			
		int currentValue = 0;
		bool slotAssigned = false;
		#region Handle Type Check
		if (entryLootType.Contains ("Ammo")) 
		{
			entryLootType = "Ammo";
		}
		if (entryLootType.Contains ("Special")) 
		{
			entryLootType = "Special";
		}
		if(entryLootType.Contains("XP"))
		{
			entryLootType = "XP";
		}

		#endregion
		#region Handle Slot Check Availabilities
		// A slot already showing this type takes it; an empty slot is claimed only when none does.
		bool typeShown = currentSlot1type == entryLootType || currentSlot2type == entryLootType || currentSlot3type == entryLootType
			|| currentSlot4type == entryLootType || currentSlot5type == entryLootType;
		// Slots are checked in order 1 to 5, and slotAssigned stops later slots once one is
		// claimed. A free slot is claimed only when the type is absent, so at most one slot holds
		// each type and at most one update block below runs. When all five slots show other types,
		// no slot is assigned and the pickup is not shown.
		if ((currentSlot1type == "Empty" && !typeShown) || currentSlot1type == entryLootType) 
		{
			slotAssigned = true;
			//do function for slot 1
			currentSlot1type = entryLootType;
		}
		if ((currentSlot2type == "Empty" && !typeShown) || currentSlot2type == entryLootType) 
		{
			if (slotAssigned == false) 
			{
				slotAssigned = true;
				//do function for slot 2
				currentSlot2type = entryLootType;
			}
		}
		if ((currentSlot3type == "Empty" && !typeShown) || currentSlot3type == entryLootType)
		{
			if (slotAssigned == false) 
			{
				slotAssigned = true;
				//do function for slot 3
				currentSlot3type = entryLootType;
			}
		}
		if ((currentSlot4type == "Empty" && !typeShown) || currentSlot4type == entryLootType)
		{
			if (slotAssigned == false) 
			{
				slotAssigned = true;
				//do function for slot 4
				currentSlot4type = entryLootType;
			}
		}
		if ((currentSlot5type == "Empty" && !typeShown) || currentSlot5type == entryLootType)
		{
			if (slotAssigned == false)
			{
				slotAssigned = true;
				//do function for slot 5
				currentSlot5type = entryLootType;
			}
		}
		#endregion

		// The running total lives in the slot text: it is parsed, increased and written back, and
		// DisableItem1 resets it to "0". For example, two Ammo pickups of 2 give 2 and then 4, and
		// the second shows multipleAmmo.
		if (currentSlot1type == entryLootType)
		{
			int.TryParse (lootPopUpItem1text.text, out currentValue);
			currentValue += entryLootAmount;
			lootPopUpItem1popAnim.Play();
			lootPopUpItem1text.text = currentValue.ToString ();
			if (entryLootType == "XP")
			{
				lootPopUpItem1text.text = currentValue.ToString();
				lootPopUpItem1text.fontSize = 25;
				lootPopUp1xpHolder.SetActive (true);
			} else {
				lootPopUp1xpHolder.SetActive (false);
				lootPopUpItem1text.fontSize = 35;
			}
			if (entryLootType == "Special")
			{
				entrySprite = specialSprite;
			}
			// State 1 on the holder animator shows the slot; the matching DisableItem coroutine
			// sets it back to 0.
			lootPopUpItem1holderAnimator.SetInteger ("State", 1);
			// Display time is 1 s for Ammo and Coin, 1.5 s for Diamond and 2 s for everything
			// else, counted from the latest pickup.
			if (entryLootType == "Ammo" || entryLootType == "Coin") 
			{
				slot1time = 1f;
			}
			else if (entryLootType == "Diamond")
			{
				slot1time = 1.5f;    
			}
			else
			{
				slot1time = 2f;
			}

			if (entryLootType == "Ammo") 
            {
                if (currentValue < 3)
                {
                    entrySprite = singleAmmo;
                }
                else if (currentValue < 5)
                {
                    entrySprite = multipleAmmo;
                }
                else
                {
                    entrySprite = lotAmmo;
                }
			}

			lootPopUpItem1lootImage.sprite = entrySprite;
			GameManager.instance.FixImageSize (lootPopUpItem1lootImage, 35, 35);

			// Restarting the coroutine by name makes each new pickup extend the display, so an
			// earlier timer cannot hide the slot.
			StopCoroutine ("DisableItem1");
			StartCoroutine ("DisableItem1");
		}
		// Slots 2 to 5 repeat the slot 1 steps with their own widgets, timers and coroutines.
		if (currentSlot2type == entryLootType)
		{
			int.TryParse (lootPopUpItem2text.text, out currentValue);
			currentValue += entryLootAmount;
			lootPopUpItem2popAnim.Play();
			lootPopUpItem2text.text = currentValue.ToString ();
			if (entryLootType == "XP")
			{
				lootPopUpItem2text.text = currentValue.ToString();
				lootPopUpItem2text.fontSize = 25;
				lootPopUp2xpHolder.SetActive (true);
			} else {
				lootPopUp2xpHolder.SetActive (false);
				lootPopUpItem2text.fontSize = 35;
			}
			if (entryLootType == "Special")
			{
				entrySprite = specialSprite;
			}
			lootPopUpItem2holderAnimator.SetInteger ("State", 1);
           
			if (entryLootType == "Ammo" || entryLootType == "Coin") 
			{
				slot2time = 1f;
			}
			else if (entryLootType == "Diamond")
			{
				slot2time = 1.5f;    
			}
			else
			{
				slot2time = 2f;
			}
			if (entryLootType == "Ammo") 
			{
                if (currentValue < 3)
                {
                    entrySprite = singleAmmo;
                }
                else if (currentValue < 5)
                {
                    entrySprite = multipleAmmo;
                }
                else
                {
                    entrySprite = lotAmmo;
                }
            }

			lootPopUpItem2lootImage.sprite = entrySprite;

			GameManager.instance.FixImageSize (lootPopUpItem2lootImage, 35, 35);

			StopCoroutine ("DisableItem2");
			StartCoroutine ("DisableItem2");
		}
		if (currentSlot3type == entryLootType)
		{
			int.TryParse (lootPopUpItem3text.text, out currentValue);
			currentValue += entryLootAmount;
			lootPopUpItem3popAnim.Play();
			lootPopUpItem3text.text = currentValue.ToString ();
			if (entryLootType == "XP")
			{
				lootPopUpItem3text.text = currentValue.ToString();
				lootPopUpItem3text.fontSize = 25;
				lootPopUp3xpHolder.SetActive (true);
			} else {
				lootPopUp3xpHolder.SetActive (false);
				lootPopUpItem3text.fontSize = 35;
			}
			if (entryLootType == "Special")
			{
				entrySprite = specialSprite;
			}
			lootPopUpItem3holderAnimator.SetInteger ("State", 1);
			if (entryLootType == "Ammo" || entryLootType == "Coin") 
			{
				slot3time = 1f;
			}
			else if (entryLootType == "Diamond")
			{
				slot3time = 1.5f;    
			}
			else
			{
				slot3time = 2f;
			}
			if (entryLootType == "Ammo") 
			{
                if (currentValue < 3)
                {
                    entrySprite = singleAmmo;
                }
                else if (currentValue < 5)
                {
                    entrySprite = multipleAmmo;
                }
                else
                {
                    entrySprite = lotAmmo;
                }
            }

			lootPopUpItem3lootImage.sprite = entrySprite;
			GameManager.instance.FixImageSize (lootPopUpItem3lootImage, 35, 35);

			StopCoroutine ("DisableItem3");
			StartCoroutine ("DisableItem3");
		}
		if (currentSlot4type == entryLootType)
		{
			int.TryParse (lootPopUpItem4text.text, out currentValue);
			currentValue += entryLootAmount;
			lootPopUpItem4popAnim.Play();
			lootPopUpItem4text.text = currentValue.ToString ();
			if (entryLootType == "XP")
			{
				lootPopUpItem4text.text = currentValue.ToString();
				lootPopUpItem4text.fontSize = 25;
				lootPopUp4xpHolder.SetActive (true);
			} else {
				lootPopUp4xpHolder.SetActive (false);
				lootPopUpItem4text.fontSize = 35;
			}
			if (entryLootType == "Special")
			{
				entrySprite = specialSprite;
			}
			lootPopUpItem4holderAnimator.SetInteger ("State", 1);
			if (entryLootType == "Ammo" || entryLootType == "Coin") 
			{
				slot4time = 1f;
			}
			else if (entryLootType == "Diamond")
			{
				slot4time = 1.5f;    
			}
			else
			{
				slot4time = 2f;
			}
			if (entryLootType == "Ammo") 
			{
                if (currentValue < 3)
                {
                    entrySprite = singleAmmo;
                }
                else if (currentValue < 5)
                {
                    entrySprite = multipleAmmo;
                }
                else
                {
                    entrySprite = lotAmmo;
                }
            }
			lootPopUpItem4lootImage.sprite = entrySprite;
			GameManager.instance.FixImageSize (lootPopUpItem4lootImage, 35, 35);

			StopCoroutine ("DisableItem4");
			StartCoroutine ("DisableItem4");
		}
		if (currentSlot5type == entryLootType)
		{
			int.TryParse (lootPopUpItem5text.text, out currentValue);
			currentValue += entryLootAmount;
			lootPopUpItem5popAnim.Play();
			lootPopUpItem5text.text = currentValue.ToString ();
			if (entryLootType == "XP")
			{
				lootPopUpItem5text.text = currentValue.ToString();
				lootPopUpItem5text.fontSize = 25;
				lootPopUp5xpHolder.SetActive (true);
			} else {
				lootPopUp5xpHolder.SetActive (false);
				lootPopUpItem5text.fontSize = 35;
			}
			if (entryLootType == "Special")
			{
				entrySprite = specialSprite;
			}
			lootPopUpItem5holderAnimator.SetInteger ("State", 1);
			if (entryLootType == "Ammo" || entryLootType == "Coin") 
			{
				slot5time = 1f;
			}
			else if (entryLootType == "Diamond")
			{
				slot5time = 1.5f;    
			}
			else
			{
				slot5time = 2f;
			}
			if (entryLootType == "Ammo") 
			{
                if (currentValue < 3)
                {
                    entrySprite = singleAmmo;
                }
                else if (currentValue < 5)
                {
                    entrySprite = multipleAmmo;
                }
                else
                {
                    entrySprite = lotAmmo;
                }
            }
			lootPopUpItem5lootImage.sprite = entrySprite;
			GameManager.instance.FixImageSize (lootPopUpItem5lootImage, 35, 35);

			StopCoroutine ("DisableItem5");
			StartCoroutine ("DisableItem5");
		}



	}
	/// <summary>
	/// After the display time the holder animator goes to state 0, but the slot stays claimed for
	/// another 0.25 s before it is freed and its total reset. A same-type pickup in that window
	/// still adds to the old total and shows the slot again.
	/// </summary>
	IEnumerator DisableItem1()
	{
		yield return new WaitForSeconds (slot1time);
		lootPopUpItem1holderAnimator.SetInteger ("State", 0);
		yield return new WaitForSeconds (0.25f);
		currentSlot1type = "Empty";
		lootPopUpItem1text.text = "0";
	}
	IEnumerator DisableItem2()
	{
		yield return new WaitForSeconds (slot2time);
		lootPopUpItem2holderAnimator.SetInteger ("State", 0);
		yield return new WaitForSeconds (0.25f);
		currentSlot2type = "Empty";
		lootPopUpItem2text.text = "0";
	}
	IEnumerator DisableItem3()
	{
		yield return new WaitForSeconds (slot3time);
		lootPopUpItem3holderAnimator.SetInteger ("State", 0);
		yield return new WaitForSeconds (0.25f);
		currentSlot3type = "Empty";
		lootPopUpItem3text.text = "0";
	}
	IEnumerator DisableItem4()
	{
		yield return new WaitForSeconds (slot4time);
		lootPopUpItem4holderAnimator.SetInteger ("State", 0);
		yield return new WaitForSeconds (0.25f);
		currentSlot4type = "Empty";
		lootPopUpItem4text.text = "0";
	}
	IEnumerator DisableItem5()
	{
		yield return new WaitForSeconds (slot5time);
		lootPopUpItem5holderAnimator.SetInteger ("State", 0);
		yield return new WaitForSeconds (0.25f);
		currentSlot5type = "Empty";
		lootPopUpItem5text.text = "0";
	}
     
	public Sprite specialSprite;
	public Sprite coinSprite;
	public Sprite diamondSprite;
	public Sprite nadeSprite;
	public Sprite mineSprite;
	public Sprite ammoSprite;
	public Sprite medkitSprite;

	/// <summary>
	/// Maps exact ids to world sprites; an id that matches none returns null, and "Key" gives the
	/// first key sprite.
	/// </summary>
	public Sprite GetSpriteWithLootId(string id)
	{
		Sprite result = null;
		if (id == "Coin") 
		{
			result = coinSprite;
		}
		if (id == "Diamond") 
		{
			result = diamondSprite;
		}
		if (id == "Grenade") 
		{
			result = nadeSprite;
		}
		if (id == "Mine") 
		{
			result = mineSprite;
		}
		if (id == "Medkit") 
		{
			result = medkitSprite;
		}
		if (id == "Key") 
		{
			result = keySpritesWorldDrops [0];
		}
		if (id.Contains ("Gear")) 
		{
			int itemId = 0;
			string itemNaming = string.Empty;
			if (itemNaming == "Head") 
			{
				result = headWorldDrops [itemId];
			}
			if (itemNaming == "Body") 
			{
				result = bodyWorldDrops [itemId];
			}
			if (itemNaming == "Leg") 
			{
				result = legWorldDrops [itemId];
			}
		}
		return result;
	}
    /// <summary>
    /// Each direct child marks one possible pre-loot position, and SpawnPreLoot picks among them at
    /// random.
    /// </summary>
    public GameObject selectedWorldPreLootPositionsHolder;
    /// <summary>
    /// The cap of 20 is checked once before the loop. A call with 18 active and amount 5 still
    /// spawns five, raising the count to 23. Positions are drawn with replacement, so two pieces
    /// can land on one spot.
    /// </summary>
    public void SpawnPreLoot(int amount)
	{
        if (preLootsActive < 20)
        {
            for (int i = 0; i < amount; i++)
            {

                int chosen = UnityEngine.Random.Range(0, selectedWorldPreLootPositionsHolder.transform.childCount);
                SpawnLootForEnemy(selectedWorldPreLootPositionsHolder.transform.GetChild(chosen).position, "Pre", "Pre", 0);
            }
        }
	}
}
