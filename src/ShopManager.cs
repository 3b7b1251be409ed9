using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public int grenadeDiamondPrice = 3;
    public int mineDiamondPrice = 5;
    public int medkitDiamondPrice = 2;           

    //Singleton access to the shop functionality for other managers.
    public static ShopManager instance;
    void Awake() { instance = this; }

    
    public GameObject shopContentHolder;
    public Color shopItemSlotBackgroundGreen;
    public Color shopItemSlotBackgroundBlue;
    public Color shopItemSlotBackgroundPurple;
    public Color shopItemSlotBackgroundGold;
    public Color shopItemSlotBackgroundGrey;

    public GameObject shopIapMasterHolder;
    public GameObject shopItemMasterHolder;
    public GameObject shopDiamondMasterHolder;


        //THIS REST IS FOR IAP SPECIFIC SHOP ARRANGEMENT

    //Prices of these items for IAP specific implementation
    public static float iapPriceWeapon2;
	public static float iapPriceWeapon3;
	public static float iapPriceWeapon4;
	public static float iapPriceItem2;
	public static float iapPriceItem3;
	public static float iapPriceItem4;
	public static float iapPriceDoubleCoins;
	public static float iapPriceDoubleXp;
	public static float iapPriceDiamondPack1;
	public static float iapPriceDiamondPack2;
	public static float iapPriceDiamondPack3;
	public static string currencyOfPlayer;
	public static string currentItemSelectedForIapPurchase;


    public GameObject purchasesHolder;
    public Image shopIapButtonImage;
    public Image shopDiamondButtonImage;
    public Image shopConsumableButtonImage;
    public Image shopChestButtonImage;

    //First entries of each shop section, used for scroll positioning
    public GameObject shopFirstDiamondItem;
    public GameObject shopFirstConsumableItem;
    public GameObject shopFirstKeyItem;
    public static int currentSelectedShopItem;

    //special shop item edit, calls for updating of those elements in listview for IAP
    public GameObject doubleCoinsPurchaseButton;
    public GameObject doubleCoinsPurchasedButton;
    public GameObject doubleCoinsElementHolder;
    public GameObject doubleXpPurchaseButton;
    public GameObject doubleXpPurchasedButton;
    public GameObject doubleXpElementHolder;
    public GameObject weaponSlotPurchaseButton;
    public GameObject weaponSlotPurchasedButton;
    public GameObject weaponSlotElementHolder;
    public GameObject itemSlotPurchaseButton;
    public GameObject itemSlotPurchasedButton;
    public GameObject itemSlotElementHolder;

    //IAP updates for each item
    public Text doubleCoinsPriceText;
	public Text doubleXpPriceText;
	public Text diamond50priceText;
	public Text diamond250priceText;
	public Text diamond1000priceText;
	public Text weaponSlotPriceText;
    public Text itemSlotPriceText;
    public Text weaponSlotTitleText;
	public Text weaponSlotDescText;
    public Text itemSlotTitleText;
    public Text itemSlotDescText;

    //Weapon and itemsLoot imgaes holders to update IAP for slot elements imagery wisely
    public GameObject weaponSlot2imagesHolder;
    public GameObject weaponSlot3imagesHolder;
    public GameObject weaponSlot4imagesHolder;
    public GameObject itemSlot2imagesHolder;
    public GameObject itemSlot3imagesHolder;
    public GameObject itemSlot4imagesHolder;

    //Special Item purchase conditions, low level player might not have currently level to purchase them
    public GameObject grenadeUnlockedHolder;
	public GameObject grenadeLockedHolder;
	public GameObject grenadePurchaseButton;
	public GameObject grenadePurchaseLockedButton;
	public GameObject mineUnlockedHolder;
	public GameObject mineLockedHolder;
	public GameObject minePurchaseButton;
	public GameObject minePurchaseLockedButton;
     
    //This holders gets active according to player level
    public GameObject diamondsStoreHolder1;
	public GameObject diamondsStoreHolder2;
	public GameObject diamondsStoreHolder3;

    //setting for bottom buttons to appear horizontal index
    public Animator shopBottomButtonAnimator1;
	public Animator shopBottomButtonAnimator2;
	public Animator shopBottomButtonAnimator3;
	public Animator shopBottomButtonAnimator4;

    //setting for bottom buttons to appear horizontal index, ScrollRect setting for smooooooth lashing
    public ScrollRect storeScrollRect;

    //Shop screen and end screen monetisation advertisement elements
    public GameObject shopScreen;
    public GameObject endScreenMonetisationAdHolder;
	public GameObject endScreenMonetisationDiamondHolder;
	public GameObject endScreenMonetisationIapHolder;
	public GameObject endScreenMonetisationAdTypeHolder;
	public GameObject endScreenMonetisationIapTypeHolder;
	public Image endScreenIapItemImage;
	public Image endScreenDiamondItemImage;
	public Text endScreenIapItemTitleText;
	public Text endScreenIapItemDescriptionText;
	public Text endScreenDiamondItemTitleText;
	public Text endScreenDiamondItemDescriptionText;
	public Sprite weaponSlot2sprite;
	public Sprite weaponSlot3sprite;
	public Sprite weaponSlot4sprite;
	public Sprite itemSlot2sprite;
	public Sprite itemSlot3sprite;
	public Sprite itemSlot4sprite;
	public Sprite doubleCoinsSprite;
	public Sprite doubleXpSprite;
	public Sprite diamonds10sprite;
	public Sprite chestSprite;
	public string currentItemSelectedToMonetisationAd;
	

    //Plays highlight animation on the currently selected shop element
    public void HighlightSelectedStoreElemtn()
	{
		
          // currentSelectedShopItem is a raw child index of shopContentHolder. It must stay below
          // the child count, and hidden children are counted here, unlike the scroll maths.
          shopContentHolder.transform.GetChild(currentSelectedShopItem).GetComponent<UiElementScript>().playAnim = true;
		
	}
  
    //Checks the scroll position against each shop section to set the bottom button animators accordingly.
    private void Update(){
		
		//Adjust shop color segments according to current horizontal index
       //-0.03f is buffer zone to make it smoooooooooooooth
		if(!GameManager.gameOn && shopScreen.activeInHierarchy){
			
			// Each section boundary is the first entry's position among active children divided by
			// the active child count. With 20 active entries and the diamond section starting at
			// active position 5, the boundary is 5/20 = 0.25. The 0.03 margin makes a tab switch
			// slightly before the section's first entry reaches the left edge. Hidden entries
			// before the anchor are subtracted so they do not shift the boundary.
			if(storeScrollRect.horizontalNormalizedPosition < (float)(shopFirstDiamondItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstDiamondItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder) - 0.03f){
				shopBottomButtonAnimator1.SetInteger("State" , 1);
				shopBottomButtonAnimator2.SetInteger("State" , 0);
				shopBottomButtonAnimator3.SetInteger("State" , 0);
				shopBottomButtonAnimator4.SetInteger("State" , 0);
			}else if(storeScrollRect.horizontalNormalizedPosition < (float)(shopFirstConsumableItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstConsumableItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder) - 0.03f){
				shopBottomButtonAnimator1.SetInteger("State" , 0);
				shopBottomButtonAnimator2.SetInteger("State" , 1);
				shopBottomButtonAnimator3.SetInteger("State" , 0);
				shopBottomButtonAnimator4.SetInteger("State" , 0);
			}else if(storeScrollRect.horizontalNormalizedPosition < (float)(shopFirstKeyItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstKeyItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder) - 0.03f){
				shopBottomButtonAnimator1.SetInteger("State" , 0);
				shopBottomButtonAnimator2.SetInteger("State" , 0);
				shopBottomButtonAnimator3.SetInteger("State" , 1);
				shopBottomButtonAnimator4.SetInteger("State" , 0);
			}else{
				shopBottomButtonAnimator1.SetInteger("State" , 0);
				shopBottomButtonAnimator2.SetInteger("State" , 0);
				shopBottomButtonAnimator3.SetInteger("State" , 0);
				shopBottomButtonAnimator4.SetInteger("State" , 1);
			}
		}
	}

    /// <summary>
    /// Jumps to shop element in frame with scroll and adjusts iap store according
    /// </summary>
    /// <param name="id"></param>
    public void IapStoreJumpTo(string id)
	{
		// The current position is saved before the target is set, so the scroll adjustment can
		// move from where the view is now.
		GameManager.currentIapScrollRectX = GameManager.instance.iapSelectionScrollRect.horizontalNormalizedPosition;

		// An unknown id changes only the saved current position and starts no scroll adjustment.
		if (id == "Iap")
		{
			GameManager.iapScrollRectAdjustInProgress = true;
			GameManager.wantedIapScrollRectX = 0;
		}
		if (id == "Diamonds")
		{
			GameManager.iapScrollRectAdjustInProgress = true;
			// This target uses the same active-position ratio as the tab boundaries in Update, but
			// without the 0.03 margin. As a result, the view lands just past the point where the
			// matching tab lights up.
			GameManager.wantedIapScrollRectX = (float)(shopFirstDiamondItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstDiamondItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder);
		}
		if (id == "Consumable")
		{
			GameManager.iapScrollRectAdjustInProgress = true;
			GameManager.wantedIapScrollRectX = (float)(shopFirstConsumableItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstConsumableItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder);
		}
		if (id == "Key")
		{
			GameManager.iapScrollRectAdjustInProgress = true;
			GameManager.wantedIapScrollRectX = (float)(shopFirstKeyItem.transform.GetSiblingIndex() - DeactivatedItemsBeforeEntry(shopContentHolder, shopFirstKeyItem)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder);
		}
	}

    

    /// <summary>
    /// Open the portion of shop store view
    /// </summary>
    public void OpenShopItemsView()
	{
        //Deactivate all views and show only needed ones.
        shopIapMasterHolder.SetActive(false);
        shopItemMasterHolder.SetActive(true);
        shopDiamondMasterHolder.SetActive(false);

        //Set all buttons to old, bring attention to the one that is active.
        //CHECK GAME MANAGER FOR UI COLORS REFERENTIAL THEMES - These game maanger variables 'notSelectedButtonColor' 'selectedButtonColor'
        //Made to make UI coherent throughout the game
        shopIapButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopDiamondButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopConsumableButtonImage.color = GameManager.instance.selectedButtonColor;
		shopChestButtonImage.color = GameManager.instance.notSelectedButtonColor;

        //Call method to check monetized items.
        UpdateShopSelection();
	}
	
    /// <summary>
    /// Open the portion of shop store view
    /// </summary>
	public void OpenShopIapBoostView()
	{
        //Deactivate all views and show only needed ones.
        shopIapMasterHolder.SetActive(true);
        shopItemMasterHolder.SetActive(false);
        shopDiamondMasterHolder.SetActive(false);

        //Set all buttons to old, bring attention to the one that is active.
        //CHECK GAME MANAGER FOR UI COLORS REFERENTIAL THEMES - These game maanger variables 'notSelectedButtonColor' 'selectedButtonColor'
        //Made to make UI coherent throughout the game
        shopIapButtonImage.color = GameManager.instance.selectedButtonColor;
		shopDiamondButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopConsumableButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopChestButtonImage.color = GameManager.instance.notSelectedButtonColor;

        //Call method to check monetized items.
        UpdateShopSelection();
	}
	
    /// <summary>
    /// Open the portion of shop store view
    /// </summary>
	public void OpenShopIapDiamondView()
	{
        //Deactivate all views and show only needed ones.
        shopIapMasterHolder.SetActive(false);
        shopItemMasterHolder.SetActive(false);
        shopDiamondMasterHolder.SetActive(true);

        //Set all buttons to old, bring attention to the one that is active.
        //CHECK GAME MANAGER FOR UI COLORS REFERENTIAL THEMES - These game maanger variables 'notSelectedButtonColor' 'selectedButtonColor'
        //Made to make UI coherent throughout the game
        shopIapButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopDiamondButtonImage.color = GameManager.instance.selectedButtonColor;
		shopConsumableButtonImage.color = GameManager.instance.notSelectedButtonColor;
		shopChestButtonImage.color = GameManager.instance.notSelectedButtonColor;

        //Call method to check monetized items.
        UpdateShopSelection();
	}

    /// <summary>
    /// Request price with item id - very important for iap and shop.
    /// </summary>
    public string RequestPriceWithItemId(string entryId)
	{
       //Item ID strings are somewhat important
       //each item ID maps to its stored IAP price
		
		float price = 0;
		
        if(entryId == "Weapon2"){price = iapPriceWeapon2;}
		if(entryId == "Weapon3"){price = iapPriceWeapon3;}
		if(entryId == "Weapon4"){price = iapPriceWeapon4;}
		if(entryId == "Item2"){price = iapPriceItem2;}
		if(entryId == "Item3"){price = iapPriceItem3;}
		if(entryId == "Item4"){price = iapPriceItem4;}
		if(entryId == "DoubleXp"){price = iapPriceDoubleXp;}
		if(entryId == "DoubleCoins"){price = iapPriceDoubleCoins;}
		if(entryId == "Diamonds50"){price = iapPriceDiamondPack1;}
		if(entryId == "Diamonds250"){price = iapPriceDiamondPack2;}
		if(entryId == "Diamonds1000"){price = iapPriceDiamondPack3;}
        
		string currencySymbol = string.Empty;

		// Only USD, EUR and GBP get a symbol. For any other currency code the bare number is shown
		// with no prefix.
		if(currencyOfPlayer == "USD"){currencySymbol = "$";}
		if(currencyOfPlayer == "EUR"){currencySymbol = "€";}
		if(currencyOfPlayer == "GBP"){currencySymbol = "£";}
		
		// The float is printed with the default ToString, so 0.99 shows as "0.99" but 1.5 shows as
		// "1.5", not "1.50".
		string priceLabel = currencySymbol+price.ToString();

        // The threshold also catches prices that were never set, since static floats start at 0.
        if (price <= 0.01f){ priceLabel = "N/A"; }  //Really small amount counts as unavailable.

        return priceLabel;

	}

    /// <summary>
    /// Purchase diamonds
    /// </summary>
    public void PurchaseDiamonds10()
	{
		GameManager.instance.ShowAdForDiamonds();
	}
	
    /// <summary>
    /// Purchase medkit method - Shop Button
    /// </summary>
	public void PurchaseMedkit()
	{
		// The check and the deduction both use medkitDiamondPrice. Because of that, a price change
		// in the Inspector cannot let the balance go negative through this path.
		if(GameManager.specialCurrencyAmount >= medkitDiamondPrice)
		{
			GameManager.instance.ModifySpecialCurrency(-medkitDiamondPrice);
			GameManager.instance.ConsumeItem("MedKit", 1);
			AudioManager.instance.PurchaseSound();
			GameManager.instance.UpdateConsumableItemAmountsToStoreArsenal();
			AudioManager.instance.MedKitPickSound();
		}
		else
		{
			AudioManager.instance.ErrorSound2();
			// When the balance is too low, the player is sent to the diamond offer instead of
			// being charged.
			GameManager.instance.OpenPurchaseScreen("Diamonds10");
		}
	}
	
    /// <summary>
    /// Purchase the grenade method - Shop Button
    /// </summary>
	public void PurchaseGrenade()
	{
		if(GameManager.specialCurrencyAmount >= grenadeDiamondPrice)
		{
			GameManager.instance.ModifySpecialCurrency(-grenadeDiamondPrice);
			GameManager.instance.ConsumeItem("Grenade", 1);
			AudioManager.instance.PurchaseSound();
			GameManager.instance.UpdateConsumableItemAmountsToStoreArsenal();
			AudioManager.instance.GrenadePickSound();
		}
		else
		{				
			AudioManager.instance.ErrorSound2();
			GameManager.instance.OpenPurchaseScreen("Diamonds10");
		}
	}
	
    /// <summary>
    /// Purchase the mine method - Shop Button
    /// </summary>
	public void PurchaseMine()
	{
		if(GameManager.specialCurrencyAmount >= mineDiamondPrice)
		{
			GameManager.instance.ModifySpecialCurrency(-mineDiamondPrice);
			GameManager.instance.ConsumeItem("Mine", 1);
			AudioManager.instance.PurchaseSound();
			GameManager.instance.UpdateConsumableItemAmountsToStoreArsenal();
			AudioManager.instance.MinePickSound();
		}
		else
		{
			AudioManager.instance.ErrorSound2();
			GameManager.instance.OpenPurchaseScreen("Diamonds10");
		}
	}

    /// <summary>
    /// Purchase the key method - Shop Button
    /// </summary>
	public void PurchaseKey(int keyTier)
	{
		// Stays 0 unless one of the four tiers succeeds.
		int purchasedKeyTier = 0;  //key tier whose menu amount gets updated
		bool failedToBuy = false;		//If player cannot purchase keys no menu update happens
		
		
        
        if(keyTier == 1)
		{
			// A tier-1 key costs a flat 10 diamonds. The higher tiers are not bought with
			// diamonds.
			if(GameManager.specialCurrencyAmount >= 10)
			{
				GameManager.instance.ModifySpecialCurrency(-10);
				MapManager.instance.ModifyKeyAmount(1,1);
				AudioManager.instance.KeyPickUpSound();	
				// Stop before Play restarts the add animation even if it is still running from a
				// previous purchase.
				MapManager.instance.menuUiKey1AddAnim.Stop();
				MapManager.instance.menuUiKey1AddAnim.Play();
				purchasedKeyTier = 1;
			}
			else
			{
				AudioManager.instance.ErrorSound2();
				GameManager.instance.OpenPurchaseScreen("Diamonds10");
				failedToBuy = true;
			}
		}
		
		if(keyTier == 2)
		{
			// Tiers 2 to 4 each trade 5 keys of the tier below for one key of this tier. Keys are
			// removed before the new one is added.
			if(MapManager.instance.RequestKeyAmount(1) >= 5)
			{
				MapManager.instance.ModifyKeyAmount(1,-5);
				MapManager.instance.ModifyKeyAmount(2,1);
				AudioManager.instance.KeyPickUpSound();	
				MapManager.instance.menuUiKey2AddAnim.Stop();
				MapManager.instance.menuUiKey2AddAnim.Play();
				purchasedKeyTier = 2;
			}
			else
			{
				AudioManager.instance.ErrorSound2();
				failedToBuy = true;
			}
		}	
		
		if(keyTier == 3)
		{
			if(MapManager.instance.RequestKeyAmount(2) >= 5)
			{
				MapManager.instance.ModifyKeyAmount(2,-5);
				MapManager.instance.ModifyKeyAmount(3,1);
				AudioManager.instance.KeyPickUpSound();	
				MapManager.instance.menuUiKey3AddAnim.Stop();
				MapManager.instance.menuUiKey3AddAnim.Play();
				purchasedKeyTier = 3;
			}
			else
			{
				AudioManager.instance.ErrorSound2();
				failedToBuy = true;
			}
		}
		
		if(keyTier == 4)
		{
			if(MapManager.instance.RequestKeyAmount(3) >= 5)
			{
				MapManager.instance.ModifyKeyAmount(3,-5);
				MapManager.instance.ModifyKeyAmount(4,1);
				AudioManager.instance.KeyPickUpSound();	
				MapManager.instance.menuUiKey4AddAnim.Stop();
				MapManager.instance.menuUiKey4AddAnim.Play();
				purchasedKeyTier = 4;
			}
			else
			{
				AudioManager.instance.ErrorSound2();
				failedToBuy = true;
			}
		}

        // The menu amounts are refreshed only after a successful trade. For a keyTier outside 1 to
        // 4 failedToBuy stays false, so the update runs with tier 0.
        if (!failedToBuy)
        {
            MapManager.instance.UpdateMenuKeyAmounts(purchasedKeyTier);
        }
	}

    /// <summary>
    /// Sets amount of special currency into players possession and updates And calls saving interface it's time to store it
    /// </summary>
    /// <param name="amountOfDiamonds"></param>
    public void HandleDiamondPurchase(int amountOfDiamonds)
	{
        //change amount of diamond according to given int amount
        GameManager.instance.ModifySpecialCurrency(amountOfDiamonds);
        //Call social manager to save diamonds
        SocialManager.instance.SaveDiamonds(amountOfDiamonds);
	}

    /// <summary>
    /// Updates shop items according to current player situation - what he/she has already bought handling double purchase 
    /// </summary>
    public void UpdateShopSelection()
	{
		//Close weapon and item hokders to updates their status acccoridng to market
		weaponSlot2imagesHolder.SetActive(false);
		weaponSlot3imagesHolder.SetActive(false);
		weaponSlot4imagesHolder.SetActive(false);
		itemSlot2imagesHolder.SetActive(false);
		itemSlot3imagesHolder.SetActive(false);
        itemSlot4imagesHolder.SetActive(false);

        //Monetized item doubleXp update handling IAP purchase flag check
        //If player has already purchased this, he deserves a break from monetization spam - we use PlayerPrefs to store purchase bollean flag
        if (PlayerPrefs.GetInt("HasPurchasedDoubleXp") == 1)
		{
			doubleXpPurchaseButton.SetActive(false);
			doubleXpPurchasedButton.SetActive(true);
			// The element holder is only ever hidden here. The else branch does not re-show it.
			doubleXpElementHolder.SetActive(false);
		}
		else
		{
			doubleXpPurchaseButton.SetActive(true);
			doubleXpPurchasedButton.SetActive(false);
		}

        //Monetized item doubleCoins update handling IAP purchase flag check
        //If player has already purchased this, he deserves a break from monetization spam - we use PlayerPrefs to store purchase bollean flag
        if (PlayerPrefs.GetInt("HasPurchasedDoubleCoins") == 1)
		{
			doubleCoinsPurchaseButton.SetActive(false);
			doubleCoinsPurchasedButton.SetActive(true);
			doubleCoinsElementHolder.SetActive(false);
		}
		else
		{
			doubleCoinsPurchaseButton.SetActive(true);
			doubleCoinsPurchasedButton.SetActive(false);
		}

        //Weapon monetized item weapon slot 4 update handling purchase check
        //If player has already purchased this, he deserves a break from monetization spam
        if (WeaponManager.instance.HasAccessToWeaponSlot(4))
		{
			weaponSlotPurchaseButton.SetActive(false);
			weaponSlotPurchasedButton.SetActive(true);
			weaponSlotElementHolder.SetActive(false);
		}
		else
		{
			weaponSlotPurchaseButton.SetActive(true);
			weaponSlotPurchasedButton.SetActive(false);
		}

        //Item monetized item slot 4 update handling purchase check
        //If player has already purchased this, he deserves a break from monetization spam
        if (ItemManager.instance.HasAccessToItemSlot(4))
		{
			itemSlotPurchaseButton.SetActive(false);
			itemSlotPurchasedButton.SetActive(true); 
			itemSlotElementHolder.SetActive(false);
		}
		else
		{
			itemSlotPurchaseButton.SetActive(true);
			itemSlotPurchasedButton.SetActive(false);
		}

        //Update IAP purchase prices
        doubleCoinsPriceText.text = 	RequestPriceWithItemId("DoubleCoins");
		doubleXpPriceText.text = 		RequestPriceWithItemId("DoubleXp");
		diamond50priceText.text = 		RequestPriceWithItemId("Diamonds50");
		diamond250priceText.text = 		RequestPriceWithItemId("Diamonds250");
		diamond1000priceText.text = 	RequestPriceWithItemId("Diamonds1000");
		
        //Switch case for Weapon slots in store
		if (WeaponManager.instance.HasAccessToWeaponSlot(2))
		{
			if (WeaponManager.instance.HasAccessToWeaponSlot(3))
			{
				if (WeaponManager.instance.HasAccessToWeaponSlot(4))
				{
					weaponSlot4imagesHolder.SetActive(true);
					weaponSlotTitleText.text = "4th weapon";
					weaponSlotDescText.text = "equip four weapons";
				}
				else
				{
                    //Update IAP Price for item
                    weaponSlotPriceText.text = RequestPriceWithItemId("Weapon4");							
					weaponSlot4imagesHolder.SetActive(true);
					weaponSlotTitleText.text = "4th weapon";
					weaponSlotDescText.text = "equip four weapons";
				}
			}
			else
			{
                //Update IAP Price for item
                weaponSlotPriceText.text = RequestPriceWithItemId("Weapon3");								
				weaponSlot3imagesHolder.SetActive(true);
				weaponSlotTitleText.text = "3rd weapon";
				weaponSlotDescText.text = "equip three weapons";
			}
		}
		else
		{
            //Update IAP Price for item
            weaponSlotPriceText.text = RequestPriceWithItemId("Weapon2");								
			weaponSlot2imagesHolder.SetActive(true);
			weaponSlotTitleText.text = "2nd weapon";
			weaponSlotDescText.text = "equip two weapons";
		}
		
        //switch case for item slots in store
		if (ItemManager.instance.HasAccessToItemSlot(2))
		{
			if (ItemManager.instance.HasAccessToItemSlot(3))
			{
				if (ItemManager.instance.HasAccessToItemSlot(4))
				{
					itemSlotTitleText.text = "4th item";
					itemSlotDescText.text = "equip four items";
					itemSlot4imagesHolder.SetActive(true);
				}
				else
				{
                    //Update IAP Price for item
                    itemSlotPriceText.text = RequestPriceWithItemId("Item4");											
					itemSlot4imagesHolder.SetActive(true);
					itemSlotTitleText.text = "4th item";
					itemSlotDescText.text = "equip four items";
				}
			}
			else
			{
                //Update IAP Price for item
                itemSlotPriceText.text = RequestPriceWithItemId("Item3");	
				itemSlot3imagesHolder.SetActive(true);
				itemSlotTitleText.text = "3rd item";
				itemSlotDescText.text = "equip three items";
			}
		}
		else
		{
            //Update IAP Price for item
            itemSlotPriceText.text = RequestPriceWithItemId("Item2");
			itemSlot2imagesHolder.SetActive(true);
			itemSlotTitleText.text = "2nd item";
			itemSlotDescText.text = "equip two items";
		}
		
		//Check for the lvl edge to show if items can be bought and are available at this point of player development
		if (GameManager.playerLevel + 1 >= GameManager.grenadeLevelRequirement)
		{
			//Update Grenade widgets to update popup window
            grenadeUnlockedHolder.SetActive(true);
			grenadeLockedHolder.SetActive(false);
			grenadePurchaseButton.SetActive(true);
			grenadePurchaseLockedButton.SetActive(false);
		}
		else
		{
			grenadeUnlockedHolder.SetActive(false);
			grenadeLockedHolder.SetActive(true);
			grenadePurchaseButton.SetActive(false);
			grenadePurchaseLockedButton.SetActive(true);
		}

        //Check for the lvl edge to show if items can be bought and are available at this point of player development
        if (GameManager.playerLevel + 1 >= GameManager.mineLevelRequirement)
		{
			//Update mine widgets to update popup window
            mineUnlockedHolder.SetActive(true);
			mineLockedHolder.SetActive(false);
			minePurchaseButton.SetActive(true);
			minePurchaseLockedButton.SetActive(false);
		}
		else
		{
			minePurchaseButton.SetActive(false);
			minePurchaseLockedButton.SetActive(true);
		}

        //to be aware which shop entry player is currently interested
        HighlightSelectedStoreElemtn();

		
	}
    
    /// <summary>
    /// Pressed shop element method, positions correctly item in shop.
    /// </summary>
    /// <param name="entryIndex"></param>
    public void PressedShopElement(int entryIndex)
	{
		//saves last entry we operated in shop, in case we open a bonus chest to return.
		GameManager.currentIapScrollRectX = GameManager.instance.iapSelectionScrollRect.horizontalNormalizedPosition;
		GameManager.iapScrollRectAdjustInProgress = true;
		// entryIndex is a raw sibling index, hidden children included. It is turned into an
		// active-only position before dividing. For example, index 8 with 2 hidden entries before
		// it among 16 active entries gives 6/16 = 0.375.
		GameManager.wantedIapScrollRectX = (float)(entryIndex - DeactivatedItemsBeforeEntry(shopContentHolder, shopContentHolder.transform.GetChild(entryIndex).gameObject)) / (float)WeaponManager.instance.ActiveObjectsInList(shopContentHolder);

	}

    /// <summary>
    /// Calculates how many deactivated entries are before given entry
    /// </summary>
    public int DeactivatedItemsBeforeEntry(GameObject entryContentHolder, GameObject entryElement)
	{
		// Only children before the entry and inactive themselves (activeSelf) are counted. The
		// entry itself never counts, even when it is hidden.
		int deactivatedItems = 0;
		foreach (Transform child in entryContentHolder.transform)
		{
			if (child.GetSiblingIndex() < entryElement.transform.GetSiblingIndex() && !child.gameObject.activeSelf)
			{
				deactivatedItems++;
				Debug.Log("Hmm");
			}
		}
		return deactivatedItems;
	}

    /// <summary>
    /// All monetization settings are here
    /// </summary>
    public void SetRandomEndScreenMonetisationAd()
	{

        //Create list for all available monetization items
		List<string> itemList = new List<string>();

        //General conditions, not all item slots and weapon slots are shown to every player, no slot monetization after
        //player has all available item and weapon slots.

        //Item slots check from IAP purchase and add to items to monetise - if item is available
        if (ItemManager.instance.HasAccessToItemSlot(2))
		{
			if (ItemManager.instance.HasAccessToItemSlot(3))
			{
				if (!ItemManager.instance.HasAccessToItemSlot(4))
				{
					itemList.Add("ItemSlot4");
				}
			}
			else
			{
				itemList.Add("ItemSlot3");
			}
		}
		else
		{
			itemList.Add("ItemSlot2");
		}
		
        //Weapon slots check from IAP purchase and add to items to monetise - if weapon slot is available
		if (WeaponManager.instance.HasAccessToWeaponSlot(2))
		{
			if (WeaponManager.instance.HasAccessToWeaponSlot(3))
			{
				if (!WeaponManager.instance.HasAccessToWeaponSlot(4))
				{
					itemList.Add("WeaponSlot4");
				}
			}
			else
			{
				itemList.Add("WeaponSlot3");
			}
		}
		else
		{
			itemList.Add("WeaponSlot2");
		}

		// These checks test for 0, while the shop checks for 1. Any other stored value leaves a
		// boost both marked as not bought in the shop and excluded from this offer list.
		if (PlayerPrefs.GetInt("HasPurchasedDoubleCoins") == 0)
		{
			itemList.Add("DoubleCoins");
		}
		
		if (PlayerPrefs.GetInt("HasPurchasedDoubleXp") == 0)
		{
			itemList.Add("DoubleXp");
		}
		
		// DoubleXp can be added twice, which gives it a double share in the random pick below.
		if (PlayerPrefs.GetInt("HasPurchasedDoubleXp") == 0)
		{
			itemList.Add("DoubleXp");
		}
		
		// Ad-based offers enter only when an ad is available, and the chest is offered only while
		// chestIsReady is false.
		if(GameManager.instance.RequestAdAvailability())
		{
			itemList.Add("Diamonds10");
			if (GameManager.instance.chestIsReady == false)
			{
				itemList.Add("Chest");
			}
		}

        //If we are wanting to replace the item last monetisaion item, check for it's string data to ensure plarer don't see same monetisation screen twice in a row.
        if (itemList.Contains(currentItemSelectedToMonetisationAd))
		{
			itemList.RemoveAll(item => item == currentItemSelectedToMonetisationAd);
		}

        //Check if items to monetize are available and then parse the widgets and links to each one of them to corrent displayed one.
		if (itemList.Count > 0)
		{
			// Range(0, 101) returns 0 to 100 inclusive, so values 0 to 32 show an offer. That is
			// 33 out of 101 outcomes, about 32.7%.
			int randomValue = UnityEngine.Random.Range(0, 101);
			
			//Change percentages to see advertisement vs monetisation more/less accurate

			if(randomValue < 33)
			{
				endScreenMonetisationAdHolder.SetActive(true);
				// The chosen id is stored so the next call can skip it, and so
				// ClickEndScreenMonetisationAd can open the matching screen.
				currentItemSelectedToMonetisationAd = itemList[UnityEngine.Random.Range(0,itemList.Count)];
				// All four sub-holders are cleared first. Each branch below then switches on one
				// content holder and one type holder.
				endScreenMonetisationDiamondHolder.SetActive(false);
				endScreenMonetisationIapHolder.SetActive(false);
				endScreenMonetisationAdTypeHolder.SetActive(false);
				endScreenMonetisationIapTypeHolder.SetActive(false);
				
				if(currentItemSelectedToMonetisationAd == "ItemSlot4")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = itemSlot4sprite;
					endScreenIapItemTitleText.text = "4th item slot";
					endScreenIapItemDescriptionText.text = "equip four items";
				}
				
				if(currentItemSelectedToMonetisationAd == "ItemSlot3")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = itemSlot3sprite;
					endScreenIapItemTitleText.text = "3rd item slot";
					endScreenIapItemDescriptionText.text = "equip three items";
				}
				
				if(currentItemSelectedToMonetisationAd == "ItemSlot2")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = itemSlot2sprite;
					endScreenIapItemTitleText.text = "2nd item slot";
					endScreenIapItemDescriptionText.text = "equip two items";
				}
				
				//WEAPONS						
				if(currentItemSelectedToMonetisationAd == "WeaponSlot4")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = weaponSlot4sprite;
					endScreenIapItemTitleText.text = "4th weapon slot";
					endScreenIapItemDescriptionText.text = "equip four weapons";
				}
				
				if(currentItemSelectedToMonetisationAd == "WeaponSlot3")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = weaponSlot3sprite;
					endScreenIapItemTitleText.text = "3rd weapon slot";
					endScreenIapItemDescriptionText.text = "equip three weapons";
				}
				
				if(currentItemSelectedToMonetisationAd == "WeaponSlot2")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = weaponSlot2sprite;
					endScreenIapItemTitleText.text = "2nd weapon slot";
					endScreenIapItemDescriptionText.text = "equip two weapons";
				}
				
				//HERE WE ADD THE OTHERS
				if(currentItemSelectedToMonetisationAd == "DoubleCoins")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = doubleCoinsSprite;
					endScreenIapItemTitleText.text = "Double Coins";
					endScreenIapItemDescriptionText.text = "earn double coins!";
				}
				
				if(currentItemSelectedToMonetisationAd == "DoubleXp")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationIapTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = doubleXpSprite;
					endScreenIapItemTitleText.text = "Double XP";
					endScreenIapItemDescriptionText.text = "earn double XP!";
				}
				
				if(currentItemSelectedToMonetisationAd == "Diamonds10")
				{
					endScreenMonetisationDiamondHolder.SetActive(true);
					endScreenMonetisationAdTypeHolder.SetActive(true);
					endScreenDiamondItemImage.sprite = diamonds10sprite;
					endScreenDiamondItemTitleText.text = "diamonds";
					endScreenDiamondItemDescriptionText.text = "10";
				}

				// The chest uses the IAP content holder with the ad type holder, because it is
				// offered with the ad offers.
				if(currentItemSelectedToMonetisationAd == "Chest")
				{
					endScreenMonetisationIapHolder.SetActive(true);
					endScreenMonetisationAdTypeHolder.SetActive(true);
					endScreenIapItemImage.sprite = chestSprite;
					endScreenIapItemTitleText.text = "Open crate";
					endScreenIapItemDescriptionText.text = "open crate for rewards!";
				}

				// Both images are resized whichever holder is visible.
				GameManager.instance.FixImageSize(endScreenDiamondItemImage,200,65);
				GameManager.instance.FixImageSize(endScreenIapItemImage,200,65);
			}
			else
			{
				// When no offer is shown, currentItemSelectedToMonetisationAd keeps its previous
				// value. The next draw and the click handler still see that value.
				endScreenMonetisationAdHolder.SetActive(false);
			}
		}
		else
		{
			endScreenMonetisationAdHolder.SetActive(false);
		}
	}
	
    /// <summary>
    /// Opens the matching purchase or chest screen for the end screen monetisation element.
    /// </summary>
	public void ClickEndScreenMonetisationAd()
	{

		
		// Every slot tier opens the same generic slot screen. The tier only changes the end-screen
		// artwork and text.
		if(currentItemSelectedToMonetisationAd == "ItemSlot4")
		{
			GameManager.instance.OpenPurchaseScreen("ItemSlot");
		}
		
		if(currentItemSelectedToMonetisationAd == "ItemSlot3")
		{
			GameManager.instance.OpenPurchaseScreen("ItemSlot");
		}
		
		if(currentItemSelectedToMonetisationAd == "ItemSlot2")
		{
			GameManager.instance.OpenPurchaseScreen("ItemSlot");
		}
		
		if(currentItemSelectedToMonetisationAd == "WeaponSlot4")
		{
			GameManager.instance.OpenPurchaseScreen("WeaponSlot");
		}
		
		if(currentItemSelectedToMonetisationAd == "WeaponSlot3")
		{
			GameManager.instance.OpenPurchaseScreen("WeaponSlot");
		}
		
		if(currentItemSelectedToMonetisationAd == "WeaponSlot2")
		{
			GameManager.instance.OpenPurchaseScreen("WeaponSlot");
		}
		
		//HERE WE ADD THE OTHERS
		if(currentItemSelectedToMonetisationAd == "DoubleCoins")
		{
			GameManager.instance.OpenPurchaseScreen("DoubleCoins");
		}
		
		if(currentItemSelectedToMonetisationAd == "DoubleXp")
		{
			GameManager.instance.OpenPurchaseScreen("DoubleXp");
		}
		
		if(currentItemSelectedToMonetisationAd == "Diamonds10")
		{
			GameManager.instance.OpenPurchaseScreen("Diamonds10");
		}
		
		if(currentItemSelectedToMonetisationAd == "Chest")
		{
			GameManager.instance.OpenChestScreen();
		}
	}
}
