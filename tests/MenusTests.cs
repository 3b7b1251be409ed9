// Launch and saved progress, currencies and the shop, end of a game, purchase screen, ads and chest.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test launches on a fresh PlayerPrefs file seeded with the given values and drives the game
/// through TestScene.Run. It reads results from the "screen" printout, whose first line lists the
/// open screens and whose other lines read "name: value". Every test ends by requiring that the
/// engine logged no exceptions.
/// </summary>
public class MenusTests
{
    // What `screen` shows for that name ("" when it is not shown).
    static string Shown(string screen, string name)
    {
        // The first line starting with "name: " wins, and a trailing '\r' is cut first so a value
        // never ends in it. For example, "currencyText: 120\r" with the name "currencyText" gives
        // "120", because Substring skips the name plus the two characters ": ".
        string line = screen.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "));
        // A missing name gives "" rather than null, so an assertion on it fails showing an empty
        // value.
        return line == null ? "" : line.Substring(name.Length + 2);
    }

    static string OpenScreens()
    {
        // Only the first printed line is kept, the "screens: ..." list, so checks on it cannot
        // match names in the value lines below it.
        return TestScene.Run("screen").Split('\n')[0];
    }

    // A paid purchase, delivered by the test itself (the billing stand-in only ever answers unpaid).
    static void DeliverPaid(string productId)
    {
        // First throws if no object carries a Purchases component; the product is looked up by its
        // ID on the purchasing controller.
        var purchases = Engine.Objects.SelectMany(o => o.GetComponents<CompleteProject.Purchases>()).First();
        purchases.ProcessPurchase(new PurchaseEventArgs(UnityPurchasing.controller.products.WithID(productId)));
    }

    [Fact]
    public void LaunchLoadsTheSavedValuesAndPadsTheSaveStringsKeepingTheirLetters()
    {
        TestScene.Launch(("TutorialCompleted", 1), (DataManager.moneySaveString, 120), (DataManager.diamondSaveString, 7),
            (DataManager.experienceSaveString, 50), (DataManager.playerLevelSaveString, 2), ("MedKitAmount", 4),
            ("GrenadeAmount", 3), ("MineAmount", 2));
        // Strings saved by an older, shorter version of the lists.
        PlayerPrefs.SetString("Map0doors", "ab");
        PlayerPrefs.SetString("HeadOwnage", "ab");
        PlayerPrefs.SetString("BodyModifiers", "c");
        // Restart reloads from the same PlayerPrefs file, so the short strings set after Launch
        // are what the game reads at start.
        TestScene.Restart();

        // The shop screen is opened before the printout, and the store amount texts are read from
        // it.
        string screen = TestScene.Run("wait 1", "press shopScreen.SetActive true", "screen");
        Assert.StartsWith("screens: menuHolder, levelHolder, currencyHolder", screen);
        Assert.Equal("120", Shown(screen, "currencyText"));
        Assert.Equal("7", Shown(screen, "specialCurrencyText"));
        // Saved level 2 shows "3" with an experience target of 300; in the game-over test, saved
        // level 1 shows "2" with a target of 200.
        Assert.Equal("3", Shown(screen, "levelText"));
        Assert.Equal("50/300", Shown(screen, "experienceText"));
        Assert.Equal("4", Shown(screen, "storeMedkitAmountText"));
        Assert.Equal("3", Shown(screen, "storeGrenadeAmountText"));
        Assert.Equal("2", Shown(screen, "storeMineAmountText"));

        // The head list's child count is the length every ownage and modifier string is checked
        // against.
        int pieces = GameManager.instance.headPiecesListContentHolder.transform.childCount;
        // Padding appends 'a' up to the list's length and keeps the saved letters in front: "ab"
        // becomes "ab" plus 11 'a's, 13 letters in all for the map's doors.
        Assert.Equal("ab" + new string('a', 11), PlayerPrefs.GetString("Map0doors"));
        Assert.Equal(MapManager.instance.map0siloMarksHolder.transform.childCount, PlayerPrefs.GetString("Map0silos").Length);
        // Ownage strings also have their first letter set to 'b', both the saved "ab" and the
        // unsaved LegOwnage, while the modifier strings keep "c" or are all 'a'.
        Assert.Equal("bb" + new string('a', pieces - 2), PlayerPrefs.GetString("HeadOwnage"));
        Assert.Equal("b" + new string('a', pieces - 1), PlayerPrefs.GetString("LegOwnage"));
        Assert.Equal("c" + new string('a', pieces - 1), PlayerPrefs.GetString("BodyModifiers"));
        Assert.Equal(new string('a', pieces), PlayerPrefs.GetString("HeadModifiers"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiamondPurchasesSpendThePriceOrOpenThePurchaseScreenAndSurviveARestart()
    {
        TestScene.Launch(("TutorialCompleted", 1), (DataManager.diamondSaveString, 13), ("MedKitAmount", 1));
        TestScene.Run("wait 1", "press shopScreen.SetActive true");

        TestScene.Run("press ShopManager.PurchaseKey 1");
        string screen = TestScene.Run("press ShopManager.PurchaseMedkit", "screen");
        Assert.Equal("1", Shown(screen, "menuKey1Amount"));
        // 13 diamonds less the key and the medkit leave 1, so the two together cost 12.
        Assert.Equal("1", Shown(screen, "specialCurrencyText"));
        Assert.Equal("2", Shown(screen, "storeMedkitAmountText"));
        Assert.DoesNotContain("purchaseScreen", screen.Split('\n')[0]);

        // Too few diamonds: nothing is spent and the diamond offer opens.
        screen = TestScene.Run("press ShopManager.PurchaseMedkit", "press ShopManager.PurchaseKey 1", "screen");
        Assert.Contains("purchaseScreen", screen.Split('\n')[0]);
        // The offer selected when diamonds run short is this id, the one the purchase screen's buy
        // button then acts on.
        Assert.Equal("Diamonds10", GameManager.currentItemSelectedForPurchaseScreen);
        Assert.Equal("1", Shown(screen, "specialCurrencyText"));
        Assert.Equal("2", Shown(screen, "storeMedkitAmountText"));
        Assert.Equal("1", Shown(screen, "menuKey1Amount"));

        // The spent diamonds and the bought key and medkit read back unchanged after a restart, so
        // each purchase is saved as it happens.
        TestScene.Restart();
        screen = TestScene.Run("wait 1", "press shopScreen.SetActive true", "screen");
        Assert.Equal("1", Shown(screen, "specialCurrencyText"));
        Assert.Equal("2", Shown(screen, "storeMedkitAmountText"));
        Assert.Equal("1", Shown(screen, "menuKey1Amount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GameOverBanksAndSavesTheFiguresOnceThenTheUnlocksLeadBackToTheMenu()
    {
        TestScene.Launch(("TutorialCompleted", 1), (DataManager.moneySaveString, 100), (DataManager.diamondSaveString, 5),
            (DataManager.hiscoreSaveString, 1), (DataManager.KillsSFS, 4));
        TestScene.Run("wait 1");
        // Both boosts are delivered before the game starts; the end figures below show coins and
        // experience doubled while diamonds are not.
        DeliverPaid(CompleteProject.Purchases.doubleCoinsPurchaseString);
        DeliverPaid(CompleteProject.Purchases.doubleXpPurchaseString);

        TestScene.Run("press GameManager.StartGame", "wait 0.5");
        // Round 3 reached, with what the loot and kills of the game would have added.
        GameManager.instance.NewRound();
        GameManager.instance.NewRound();
        // 7 coins doubled to 14 bank as 100 + 14 = 114, and 2 diamonds bank as 5 + 2 = 7.
        GameManager.instance.ModifyCurrencyThisGame(7, "Coin");
        GameManager.instance.ModifySpecialCurrencyThisGame(2, "Diamond");
        // 60 experience doubled is 120. From level 0, whose target is 100, that leaves 20 toward
        // the next target of 200, so the saved level becomes 1 and the saved experience 20.
        GameManager.instance.ModifyExperienceThisGame(60, "Kill");
        GameManager.killsThisGame = 6;

        // The killing hit, and the hits that keep coming after it.
        GameManager.currentPlayerHealth = 1;
        GameManager.invincibilityDuration = 0;
        for (int i = 0; i < 3; i++)
        {
            PlayerScript.instance.DamagePlayer(1, Scene.EnemyPool);
        }
        // The extra hits and this extra call must not bank the figures again: money, diamonds and
        // kills (4 + 6 = 10) each rise only once.
        GameManager.instance.EndGameForNow();
        string screen = TestScene.Run("wait 1", "screen");

        Assert.StartsWith("screens: endScreen, unlockPathScreen", screen);
        Assert.Equal("3", Shown(screen, "endScreenRoundText"));
        Assert.Equal("6", Shown(screen, "endScreenKillsText"));
        Assert.Equal("14", Shown(screen, "endScreenCurrencyText"));
        Assert.Equal("120", Shown(screen, "endScreenExperienceText"));
        Assert.Equal(114, PlayerPrefs.GetInt(DataManager.moneySaveString));
        Assert.Equal(7, PlayerPrefs.GetInt(DataManager.diamondSaveString));
        Assert.Equal(20, PlayerPrefs.GetInt(DataManager.experienceSaveString));
        Assert.Equal(1, PlayerPrefs.GetInt(DataManager.playerLevelSaveString));
        // Reaching round 3 saves a hiscore of 2, one under the round shown and up from the saved
        // 1.
        Assert.Equal(2, PlayerPrefs.GetInt(DataManager.hiscoreSaveString));
        Assert.Equal(10, PlayerPrefs.GetInt(DataManager.KillsSFS));

        // Level 2 (a weapon) was shown with the path; round 2 (an item) is next, then the menu.
        Assert.Equal(new[] { "Round2" }, ProgressManager.instance.waitingUnlockStrings);
        Assert.StartsWith("screens: endScreen, unlockPathScreen", TestScene.Run("press ProgressManager.ClaimNextReward", "screen"));
        screen = TestScene.Run("press ProgressManager.ClaimNextReward", "screen");
        Assert.StartsWith("screens: menuHolder, levelHolder, currencyHolder", screen);
        Assert.Equal("114", Shown(screen, "currencyText"));
        Assert.Equal("7", Shown(screen, "specialCurrencyText"));
        Assert.Equal("2", Shown(screen, "levelText"));
        Assert.Equal("20/200", Shown(screen, "experienceText"));
        // Back in the menu, no enemy or ammo object is left active.
        Assert.All(Engine.Objects.Where(o => o.name == "Enemy" || o.name == "Ammo"), o => Assert.False(o.activeInHierarchy));

        // A shorter game later keeps the best round.
        TestScene.Restart();
        TestScene.Run("wait 1", "press GameManager.StartGame");
        TestScene.Die();
        // Dying in round 1 of a new game leaves the saved hiscore at 2 and the money at 114.
        Assert.Equal(2, PlayerPrefs.GetInt(DataManager.hiscoreSaveString));
        Assert.Equal(114, PlayerPrefs.GetInt(DataManager.moneySaveString));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARoundRowShowsTheRewardItsClaimPaysAndIsGreyUntilReached()
    {
        TestScene.Launch(("TutorialCompleted", 1), (DataManager.playerLevelSaveString, 4), (DataManager.hiscoreSaveString, 4));
        string screen = TestScene.Run("wait 1", "press progressSelectionMenu.SetActive true", "screen");
        // Dotted numbers in a name give a child path under the row. Row index 4 is round 5, shown
        // as "05", and its reward reads 50.
        Assert.Equal("05", Shown(screen, "ProgressRow4.0.1.5.1"));
        Assert.Equal("50", Shown(screen, "ProgressRow4.0.1.5.4.1"));
        // Round 4's row is reached, round 5's is not.
        Transform rows = ProgressManager.instance.progressPathContentHolder.transform;
        // The same child's Image in rows 3 and 4 has different colours; that difference is what
        // tells a reached row from an unreached one here.
        Assert.NotEqual(rows.GetChild(3).GetChild(0).GetChild(1).GetChild(3).GetComponent<Image>().color,
            rows.GetChild(4).GetChild(0).GetChild(1).GetChild(3).GetComponent<Image>().color);

        // A game that survives round 5: the end screen's path shows round 5's reward, paid by the time the menu is back.
        TestScene.Run("press progressSelectionMenu.SetActive false", "press GameManager.StartGame", "wait 0.5");
        // Five NewRound calls take the game from round 1 to round 6, so round 5 is survived.
        for (int round = 2; round <= 6; round++)
        {
            GameManager.instance.NewRound();
        }
        // Coins are read before the death; after the claim, the menu's currency shows them plus
        // round 5's reward of 50.
        int coins = GameManager.currencyThisGame;
        TestScene.Die();
        Assert.Equal("50", Shown(TestScene.Run("wait 1", "screen"), "UnlockEntry0.0.0.5.5.1"));
        screen = TestScene.Run("press ProgressManager.ClaimNextReward", "screen");
        Assert.StartsWith("screens: menuHolder", screen);
        Assert.Equal(coins + 50 + "", Shown(screen, "currencyText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PurchaseScreenReasonsBecomeTheIdTheBuyButtonHandles()
    {
        // Level 30 opens the second slots, so a closed slot offers the third, the next one not yet open.
        TestScene.Launch(("TutorialCompleted", 1), (DataManager.playerLevelSaveString, 29));
        // The selected id is what the purchase screen's buy button acts on, and the title names
        // the same slot.
        string screen = TestScene.Run("wait 1", "press weaponSelectionMenu.SetActive true", "wait 0.5",
            "press WeaponManager.PressedWeaponSlot 4", "screen");
        Assert.Contains("purchaseScreen", screen.Split('\n')[0]);
        Assert.Equal("Weapon3", GameManager.currentItemSelectedForPurchaseScreen);
        Assert.Equal("weapon slot 3", Shown(screen, "purchaseScreenTitleText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AFinishedAdPaysTenDiamondsOrATierOneKeyAndClosesThePurchaseScreen()
    {
        TestScene.Launch(("TutorialCompleted", 1));
        // With no diamonds saved, the medkit purchase opens the purchase screen; pressing its buy
        // button pays 10 diamonds and closes it.
        TestScene.Run("wait 1", "press shopScreen.SetActive true", "press ShopManager.PurchaseMedkit");
        Assert.Contains("purchaseScreen", OpenScreens());
        string screen = TestScene.Run("press Purchases.PurchaseFromPurchaseScreen", "wait 0.1", "screen");
        Assert.DoesNotContain("purchaseScreen", screen.Split('\n')[0]);
        Assert.Equal("10", Shown(screen, "specialCurrencyText"));

        // Door 0, of tier 1, reached without a key in the game.
        screen = TestScene.Run("press GameManager.StartGame", "move -0.894 0.447", "wait 16.2", "release move",
            "press MapManager.UnlockArea", "screen");
        // The move (-0.894, 0.447) is close to the unit vector of (-2, 1), held for 16.2 s to
        // reach the door. Pressing the door without a key opens the purchase screen for a tier 1
        // key.
        Assert.Contains("purchaseScreen", screen.Split('\n')[0]);
        Assert.Equal("tier 1 key", Shown(screen, "purchaseScreenTitleText"));
        Assert.Equal("watch ad", Shown(screen, "purchaseScreenPriceText"));
        screen = TestScene.Run("press Purchases.PurchaseFromPurchaseScreen", "wait 0.1", "screen");
        Assert.DoesNotContain("purchaseScreen", screen.Split('\n')[0]);
        Assert.Equal("1", Shown(screen, "ingameKey1Amount"));
        // The map's key count agrees with the in-game key text.
        Assert.Equal(1, MapManager.instance.RequestKeyAmount(1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheChestTimerCarriesAcrossARestartAndAReadyChestOpensOnce()
    {
        TestScene.Launch(("TutorialCompleted", 1));
        // 61 seconds of waiting runs the timer down past a full minute before the restart.
        TestScene.Run("wait 61", "press characterSelectionMenu.SetActive true", "press HeadEntry0.ClickListElement");
        TestScene.Restart();
        // Saved in whole seconds: a minute less than a fresh 30:00.
        Assert.StartsWith("28:5", Shown(TestScene.Run("wait 0.5", "screen"), "chestTimerText"));

        // Almost run out when the game was left: ready after the restart, and still ready after another.
        TestScene.Launch(("TutorialCompleted", 1), ("ChestTimer", 2));
        // A saved ChestTimer of 2 runs out within the 3 seconds after launch.
        Assert.Equal("READY", Shown(TestScene.Run("wait 3", "screen"), "chestTimerText"));
        TestScene.Restart();
        TestScene.Run("wait 0.5");
        Assert.True(GameManager.instance.chestIsReady);

        string screen = TestScene.Run("press GameManager.OpenChestScreen", "screen");
        Assert.Contains("chestScreen", screen.Split('\n')[0]);
        // From a launch with no saved currency, the chest pays 50 coins and 5 diamonds.
        Assert.Equal("50", Shown(screen, "currencyText"));
        Assert.Equal("5", Shown(screen, "specialCurrencyText"));
        TestScene.Restart();
        // Opening the chest restarts the timer: half a second into a fresh 30:00 shows 29:59, and
        // the chest is no longer ready.
        Assert.Equal("29:59", Shown(TestScene.Run("wait 0.5", "screen"), "chestTimerText"));
        Assert.False(GameManager.instance.chestIsReady);
        Assert.Empty(Engine.Exceptions);
    }
}
