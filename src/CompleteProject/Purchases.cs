/*
 * Connects the game's shop to Unity IAP: it registers eleven store products, starts the purchasing
 * system, reads localized prices and the currency code into ShopManager, starts purchases, and
 * applies delivered purchases to PlayerPrefs and the open menus. Control starts in Start, which
 * calls InitializePurchasing; the store then answers through OnInitialized, which stores the
 * controller and extension provider in static fields and calls GetPrices. Button handlers turn a
 * short name such as "Weapon3" into a store product id through PurchaseGlobal and BuyProductID.
 * The store then reports the outcome through ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
namespace CompleteProject
{
    /// <summary>
    /// Implements IStoreListener, so Unity IAP calls OnInitialized, OnInitializeFailed,
    /// ProcessPurchase and OnPurchaseFailed on this component after UnityPurchasing.Initialize
    /// receives it.
    /// </summary>
    public class Purchases : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so every Purchases instance shares it. It stays null until OnInitialized runs,
        /// so any new instance's Start skips initialization once one instance has succeeded.
        /// </summary>
        static IStoreController m_StoreController;    
        /// <summary>
        /// Set together with the controller in OnInitialized. RestorePurchases uses it only to get
        /// the Apple extension.
        /// </summary>
        static IExtensionProvider m_StoreExtensionProvider; 
        /// <summary>
        /// Reads each product's localizedPrice from the store into ShopManager's static price
        /// fields. It dereferences m_StoreController directly, so it must run only after
        /// OnInitialized has set it, which is where it is called.
        /// </summary>
        public void GetPrices()
        {
            // A price below 0.1 counts as not yet loaded, so only zero or unset prices are filled
            // in. A price already above 0.1 is left alone on later calls. The store returns
            // localizedPrice as a decimal, and it is cast to float here.
            if (ShopManager.iapPriceWeapon2 < .1f)
            {
                ShopManager.iapPriceWeapon2 = (float)m_StoreController.products.WithID(weaponSlot2purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceWeapon3 < .1f)
            {
                ShopManager.iapPriceWeapon3 = (float)m_StoreController.products.WithID(weaponSlot3purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceWeapon4 < .1f)
            {
                ShopManager.iapPriceWeapon4 = (float)m_StoreController.products.WithID(weaponSlot4purchaseString).metadata.localizedPrice;
            }

            if (ShopManager.iapPriceItem2 < .1f)
            {
                ShopManager.iapPriceItem2 = (float)m_StoreController.products.WithID(itemSlot2purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceItem3 < .1f)
            {
                ShopManager.iapPriceItem3 = (float)m_StoreController.products.WithID(itemSlot3purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceItem4 < .1f)
            {
                ShopManager.iapPriceItem4 = (float)m_StoreController.products.WithID(itemSlot4purchaseString).metadata.localizedPrice;
            }

            if (ShopManager.iapPriceDoubleXp < .1f)
            {
                ShopManager.iapPriceDoubleXp = (float)m_StoreController.products.WithID(doubleXpPurchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceDoubleCoins < .1f)
            {
                ShopManager.iapPriceDoubleCoins = (float)m_StoreController.products.WithID(doubleCoinsPurchaseString).metadata.localizedPrice;
            }

            if (ShopManager.iapPriceDiamondPack1 < .1f)
            {
                ShopManager.iapPriceDiamondPack1 = (float)m_StoreController.products.WithID(diamondPack1purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceDiamondPack2 < .1f)
            {
                ShopManager.iapPriceDiamondPack2 = (float)m_StoreController.products.WithID(diamondPack2purchaseString).metadata.localizedPrice;
            }
            if (ShopManager.iapPriceDiamondPack3 < .1f)
            {
                ShopManager.iapPriceDiamondPack3 = (float)m_StoreController.products.WithID(diamondPack3purchaseString).metadata.localizedPrice;
            }

            // The currency code comes from the largest diamond pack only and is written on every
            // call. All products are taken to share the player's store currency.
            ShopManager.currencyOfPlayer = m_StoreController.products.WithID(diamondPack3purchaseString).metadata.isoCurrencyCode;
        }
        /// <summary>
        /// Starts store setup only if no instance has done it yet, since the controller is static
        /// and survives across instances.
        /// </summary>
        void Start()
        {
            if (m_StoreController == null)
            {

                InitializePurchasing();
            }
        }
        /// <summary>
        /// The buttons pass a short name to PurchaseGlobal rather than a store id. That keeps the
        /// mapping from button to product id in one switch.
        /// </summary>
        public void Purchase50diamonds()
        {
            PurchaseGlobal("Diamonds50");
        }
        public void Purchase250diamonds()
        {
            PurchaseGlobal("Diamonds250");
        }
        public void Purchase1000diamonds()
        {
            PurchaseGlobal("Diamonds1000");
        }

        /// <summary>
        /// Buys the lowest weapon slot the player cannot use yet. For example, with slot 2 owned
        /// and slot 3 not, only slot 3 is bought. With slots 2 to 4 all accessible, nothing
        /// happens.
        /// </summary>
        public void PurchaseWeaponSlot()
        {
            if (!WeaponManager.instance.HasAccessToWeaponSlot(2))
            {
                PurchaseWeaponSlot2();
            }
            else if (!WeaponManager.instance.HasAccessToWeaponSlot(3))
            {
                PurchaseWeaponSlot3();
            }
            else if (!WeaponManager.instance.HasAccessToWeaponSlot(4))
            {
                PurchaseWeaponSlot4();
            }
        }

        /// <summary>
        /// PurchaseWeaponSlot uses these per-slot wrappers, and other UI can call them to buy a
        /// specific slot.
        /// </summary>
        public void PurchaseWeaponSlot2()
        {
            PurchaseGlobal("Weapon2");
        }
        public void PurchaseWeaponSlot3()
        {
            PurchaseGlobal("Weapon3");
        }
        public void PurchaseWeaponSlot4()
        {
            PurchaseGlobal("Weapon4");
        }

        /// <summary>
        /// Same lowest-first rule as PurchaseWeaponSlot, but it checks ItemManager's item slots 2
        /// to 4.
        /// </summary>
        public void PurchaseItemSlot()
        {
            if (!ItemManager.instance.HasAccessToItemSlot(2))
            {
                PurchaseItemSlot2();
            }
            else if (!ItemManager.instance.HasAccessToItemSlot(3))
            {
                PurchaseItemSlot3();
            }
            else if (!ItemManager.instance.HasAccessToItemSlot(4))
            {
                PurchaseItemSlot4();
            }
        }
        public void PurchaseItemSlot2()
        {

            PurchaseGlobal("Item2");
        }
        public void PurchaseItemSlot3()
        {

            PurchaseGlobal("Item3");
        }
        public void PurchaseItemSlot4()
        {

            PurchaseGlobal("Item4");
        }
        public void PurchaseDoubleCoins()
        {
            PurchaseGlobal("DoubleCoins");
        }
        public void PurchaseDoubleXp()
        {
            PurchaseGlobal("DoubleXp");
        }

        /// <summary>
        /// Translates a short shop name into the matching product id field and starts the purchase.
        /// A name not listed, such as "Diamonds10" or a key name, matches no case and does nothing,
        /// with no log.
        /// </summary>
        public void PurchaseGlobal(string id)
        {
            switch (id)
            {
                case "Weapon2":
                    BuyProductID(weaponSlot2purchaseString);
                    break;
                case "Weapon3":
                    BuyProductID(weaponSlot3purchaseString);
                    break;
                case "Weapon4":
                    BuyProductID(weaponSlot4purchaseString);
                    break;

                case "Item2":
                    BuyProductID(itemSlot2purchaseString);
                    break;
                case "Item3":
                    BuyProductID(itemSlot3purchaseString);
                    break;
                case "Item4":
                    BuyProductID(itemSlot4purchaseString);
                    break;

                case "DoubleXp":
                    BuyProductID(doubleXpPurchaseString);
                    break;
                case "DoubleCoins":
                    BuyProductID(doubleCoinsPurchaseString);
                    break;

                case "Diamonds50":
                    BuyProductID(diamondPack1purchaseString);
                    break;
                case "Diamonds250":
                    BuyProductID(diamondPack2purchaseString);
                    break;
                case "Diamonds1000":
                    BuyProductID(diamondPack3purchaseString);
                    break;
            }
        }

        /// <summary>
        /// Acts on the name GameManager stored for the purchase screen. There are three outcomes:
        /// real-money products go through PurchaseGlobal, the "Diamonds10" entry shows an ad, and
        /// key entries either show an ad or buy through ShopManager.
        /// </summary>
        public void PurchaseFromPurchaseScreen()
        {
            Debug.Log(GameManager.currentItemSelectedForPurchaseScreen);
            // This first branch must exclude both "Diamonds10" and key names. Neither has a case
            // in PurchaseGlobal, so sending them there would silently do nothing.
            if (GameManager.currentItemSelectedForPurchaseScreen != "Diamonds10" && !GameManager.currentItemSelectedForPurchaseScreen.Contains("Key"))
            {
                PurchaseGlobal(GameManager.currentItemSelectedForPurchaseScreen);
            }
            else if (GameManager.currentItemSelectedForPurchaseScreen == "Diamonds10")
            {
                GameManager.instance.ShowAdForDiamonds();
            }
            else if (GameManager.currentItemSelectedForPurchaseScreen.Contains("Key"))
            {
                int realKeyType = 0;
                // The key type is read from the fourth character, index 3. For a selection like
                // "Key2", the character is '2', so realKeyType becomes 2. If that character is not
                // a digit, TryParse fails and realKeyType stays 0, which goes to PurchaseKey(0).
                int.TryParse(GameManager.currentItemSelectedForPurchaseScreen[3].ToString(), out realKeyType);
                // Key type 1 is earned by watching an ad. Any other type is bought through
                // ShopManager instead of the app store.
                if (realKeyType == 1)
                {
                    GameManager.instance.ShowAdForKey();
                }
                else
                {
                    ShopManager.instance.PurchaseKey(realKeyType);
                }
            }
        }

        /// <summary>
        /// Store product ids. They are registered in InitializePurchasing, looked up in GetPrices
        /// and BuyProductID, and matched in ProcessPurchase, so each must equal the id configured
        /// in the app store. They are public static and writable, so a change before
        /// InitializePurchasing changes what gets registered.
        /// </summary>
        public static string weaponSlot2purchaseString = "siloweapontwo";
        public static string weaponSlot3purchaseString = "siloweaponthree";
        public static string weaponSlot4purchaseString = "siloweaponfour";

        public static string itemSlot2purchaseString = "siloitemtwo";
        public static string itemSlot3purchaseString = "siloitemthree";
        public static string itemSlot4purchaseString = "siloitemfour";

        public static string diamondPack1purchaseString = "silodiamondone";
        public static string diamondPack2purchaseString = "silodiamondtwo";
        public static string diamondPack3purchaseString = "silodiamondthree";

        public static string doubleXpPurchaseString = "silodoublexp";
        public static string doubleCoinsPurchaseString = "silodoublecoins";
        /// <summary>
        /// Builds the product catalog and hands it to Unity IAP. Calling it again after success
        /// returns early, so it is safe to call from Start on every instance.
        /// </summary>
        public void InitializePurchasing()
        {

            // The check uses the static controller and provider, so it only passes after
            // OnInitialized has run at least once.
            if (IsInitialized())
            {

                return;
            }
            // StandardPurchasingModule selects the store for the current build platform. The
            // builder collects the product ids and types passed to Initialize.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());



            // Slots and boosts are NonConsumable, so the store remembers ownership. A restore or
            // reinstall can deliver them again through ProcessPurchase.
            builder.AddProduct(weaponSlot2purchaseString, ProductType.NonConsumable);
            builder.AddProduct(weaponSlot3purchaseString, ProductType.NonConsumable);
            builder.AddProduct(weaponSlot4purchaseString, ProductType.NonConsumable);

            builder.AddProduct(itemSlot2purchaseString, ProductType.NonConsumable);
            builder.AddProduct(itemSlot3purchaseString, ProductType.NonConsumable);
            builder.AddProduct(itemSlot4purchaseString, ProductType.NonConsumable);

            builder.AddProduct(doubleCoinsPurchaseString, ProductType.NonConsumable);
            builder.AddProduct(doubleXpPurchaseString, ProductType.NonConsumable);

            // Diamond packs are Consumable, so each one can be bought repeatedly, and each
            // delivery grants diamonds again.
            builder.AddProduct(diamondPack1purchaseString, ProductType.Consumable);
            builder.AddProduct(diamondPack2purchaseString, ProductType.Consumable);
            builder.AddProduct(diamondPack3purchaseString, ProductType.Consumable);

            // Initialization is asynchronous. The result arrives later through OnInitialized or
            // OnInitializeFailed, and until then IsInitialized returns false and purchases only
            // log a failure.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Both references are assigned together in OnInitialized, so either being null means setup
        /// has not finished or has failed.
        /// </summary>
        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        /// <summary>
        /// Starts a store purchase for a product id. It returns before the outcome is known, and
        /// the result arrives through ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // WithID can return null for an id missing from the catalog. availableToPurchase
                // is false for products the store did not confirm during initialization.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Opens the store's payment flow. Nothing is granted here, since granting
                    // happens only in ProcessPurchase.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        /// <summary>
        /// Asks the store to resend past non-consumable purchases. Each restored product arrives
        /// through ProcessPurchase like a new purchase.
        /// </summary>
        public void RestorePurchases()
        {

            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            // Only iPhone and macOS players use the Apple extension here. Other platforms log that
            // restoring is not supported.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback reports only whether the restore request finished. The products
                // themselves come through ProcessPurchase, so a true result with no further calls
                // means nothing was restored.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        public void ClickRestoreFromSettings()
        {
           
        }

        /// <summary>
        /// Unity IAP calls this once initialization succeeds. From then on IsInitialized is true,
        /// and buying and restoring work.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
            // GetPrices needs m_StoreController, so it is called only after both fields are set.
            GetPrices();
        }


        /// <summary>
        /// The static fields stay null after a failure. Purchases and restores then only log that
        /// they are not initialized, and a later Start on a new instance will try to initialize
        /// again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Grants whatever the store delivered, matched by product id. Every branch, including an
        /// unknown id, returns Complete, so the store treats each delivery as finished and does not
        /// send it again.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Ordinal comparison makes the match exact and case-sensitive against the registered
            // id.
            if (String.Equals(args.purchasedProduct.definition.id, weaponSlot2purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // Any product, including diamond packs, sets this flag.
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                // Shop updates, turning ads off and sounds happen only the first time the slot is
                // granted. A restore or repeat delivery for a slot already recorded only sets the
                // flag again.
                if (!PlayerPrefs.HasKey("HasPurchasedWeaponSlot2"))
                {
                    PlayerPrefs.SetInt("HasPurchasedWeaponSlot2", 1);
                    // Setting AdsOn to 0 on the first grant of any product turns ads off.
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    // When the purchase screen started the buy, it is closed. The weapon list is
                    // refreshed first, but only if the weapon selection menu is also open.
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.weaponSelectionMenu.activeInHierarchy)
                        {
                            WeaponManager.instance.UpdateWeaponSelection();
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                // Setting the flag again outside the first-grant block makes sure it is stored
                // even when the key already existed.
                PlayerPrefs.SetInt("HasPurchasedWeaponSlot2", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, weaponSlot3purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedWeaponSlot3"))
                {
                    PlayerPrefs.SetInt("HasPurchasedWeaponSlot3", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.weaponSelectionMenu.activeInHierarchy)
                        {
                            WeaponManager.instance.UpdateWeaponSelection();
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedWeaponSlot3", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, weaponSlot4purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedWeaponSlot4"))
                {
                    PlayerPrefs.SetInt("HasPurchasedWeaponSlot4", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.weaponSelectionMenu.activeInHierarchy)
                        {
                            WeaponManager.instance.UpdateWeaponSelection();
                            
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedWeaponSlot4", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, itemSlot2purchaseString, StringComparison.Ordinal))
            {
                // The item slot branches follow the weapon slot pattern, but they refresh
                // ItemManager's list when the item selection menu is open.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedItemSlot2"))
                {
                    PlayerPrefs.SetInt("HasPurchasedItemSlot2", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.itemSelectionMenu.activeInHierarchy)
                        {
                            ItemManager.instance.UpdateItemSelection();
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedItemSlot2", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, itemSlot3purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedItemSlot3"))
                {
                    PlayerPrefs.SetInt("HasPurchasedItemSlot3", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.itemSelectionMenu.activeInHierarchy)
                        {
                            ItemManager.instance.UpdateItemSelection();
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedItemSlot3", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, itemSlot4purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedItemSlot4"))
                {
                    PlayerPrefs.SetInt("HasPurchasedItemSlot4", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        if (GameManager.instance.itemSelectionMenu.activeInHierarchy)
                        {
                            ItemManager.instance.UpdateItemSelection();
                        }
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedItemSlot4", 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, doubleXpPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedDoubleXp"))
                {
                    PlayerPrefs.SetInt("HasPurchasedDoubleXp", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedDoubleXp", 1);
                // Called on every delivery, not just the first, so the boost icons match the
                // stored flag after a restore.
                GameManager.instance.HandleIapBoostIcons();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, doubleCoinsPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("HasPurchasedDoubleCoins"))
                {
                    PlayerPrefs.SetInt("HasPurchasedDoubleCoins", 1);
                    PlayerPrefs.SetInt("AdsOn", 0);
                    if (GameManager.instance.iapSelectionMenu.activeInHierarchy)
                    {
                        ShopManager.instance.UpdateShopSelection();
                        AudioManager.instance.IapPurchaseSound();
                    }
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        GameManager.instance.purchaseScreen.SetActive(false);
                        AudioManager.instance.IapPurchaseSound();
                    }
                }
                PlayerPrefs.SetInt("HasPurchasedDoubleCoins", 1);
                GameManager.instance.HandleIapBoostIcons();
            }

            else if (String.Equals(args.purchasedProduct.definition.id, diamondPack1purchaseString, StringComparison.Ordinal))
            {
                // Diamond packs have no HasKey check. Each delivery adds the pack's amount through
                // ShopManager, here 50, and 250 and 1000 for the larger packs.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                PlayerPrefs.SetInt("AdsOn", 0);
                AudioManager.instance.IapPurchaseSound();
                ShopManager.instance.HandleDiamondPurchase(50);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, diamondPack2purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                PlayerPrefs.SetInt("AdsOn", 0);
                AudioManager.instance.IapPurchaseSound();
                ShopManager.instance.HandleDiamondPurchase(250);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, diamondPack3purchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                PlayerPrefs.SetInt("AdsOn", 0);
                AudioManager.instance.IapPurchaseSound();
                ShopManager.instance.HandleDiamondPurchase(1000);
            }

            else
            {
                // An unknown id only logs and still falls through to return Complete.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }


            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific id and the reason. Nothing is granted, and no game state
            // changes.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

    }
}
