// WeaponManager: the weapons menu, the weapon in hand, ammo, slots, grenade mode and the special weapon.
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The tests read WeaponManager's static state and the ammo text directly. Each launches at a
/// chosen level so the weapon or slot under test is open.
/// </summary>
public class WeaponTests
{
    static readonly string Level = DataManager.playerLevelSaveString;

    // A launch past the tutorial with the given zero-based level, the menu settled.
    static void LaunchAtLevel(int level, params (string key, int value)[] more)
    {
        // The level is given zero-based as saved; the menu shows it plus one.
        TestScene.Launch(more.Append((Level, level)).Append(("TutorialCompleted", 1)).ToArray());
        TestScene.Run("wait 0.5");
    }

    // The weapons menu: a first press scrolls to the entry, a second press on it equips.
    static string EquipFromMenu(int weapon)
    {
        // The printout is taken while the menu is open, and the menu is then closed, so a game can
        // be started straight after.
        return TestScene.Run("press weaponSelectionMenu.SetActive true", "wait 0.5",
            "press WeaponEntry" + weapon + ".ClickListElement", "wait 1",
            "press WeaponEntry" + weapon + ".ClickListElement", "screen", "press weaponSelectionMenu.SetActive false");
    }

    // One semi-automatic shot from the aiming stick.
    static void Shoot()
    {
        TestScene.Run("aim 1 0", "wait 0.1", "release aim", "wait 0.1");
    }

    static GameObject[] Active(GameObject pool)
    {
        // Only direct children of the pool are looked at, each by its own activeSelf.
        return pool.transform.Cast<Transform>().Select(t => t.gameObject).Where(o => o.activeSelf).ToArray();
    }

    static GameObject[] FlyingAmmo()
    {
        return Active(Scene.AmmoPool);
    }

    // The zero-based level whose reward is that weapon, read from the scene's data.
    static int RewardLevel(string weapon)
    {
        // This launches a game of its own, which the caller's next launch replaces; IndexOf gives
        // -1 for a weapon that no level rewards.
        LaunchAtLevel(0);
        return ProgressManager.instance.levelRewardIdentifiers.IndexOf(weapon);
    }

    // A pickup of that type dropped on the player, collected through its trigger.
    static void PickUp(string lootType)
    {
        // First throws if every pooled loot object is active.
        var loot = Scene.LootPool.transform.Cast<Transform>().First(t => !t.gameObject.activeSelf).GetComponent<LootObjectScript>();
        loot.ResetLoot(Scene.Player.transform.position, "Test", false, false, false);
        // The type is set after the reset, before the 0.07 s wait in which the trigger under the
        // player collects the pickup.
        loot.lootType = lootType;
        TestScene.Run("wait 0.07");
    }

    static string AmmoText()
    {
        return WeaponManager.instance.ingameAmmoText.text;
    }

    [Fact]
    public void EquippingWeapon1FromTheMenuMakesTheGamesShotsUseItsDataAndIsSaved()
    {
        LaunchAtLevel(5);
        string firstPress = TestScene.Run("press weaponSelectionMenu.SetActive true", "wait 0.5",
            "press WeaponEntry1.ClickListElement", "wait 1", "screen");
        // The first press only selects the entry; it does not equip it.
        Assert.Contains("WeaponEntry1.1: press to equip", firstPress);

        string screen = TestScene.Run("press WeaponEntry1.ClickListElement", "screen");
        Assert.Contains("WeaponEntry1.1: slot 1", screen);
        // Equipping weapon 1 into slot 1 frees weapon 0 from that slot.
        Assert.Contains("WeaponEntry0.1: press to equip", screen);

        TestScene.Run("press weaponSelectionMenu.SetActive false", "press GameManager.StartGame", "wait 0.5",
            "aim 1 0", "wait 0.3");
        AmmoScript shot = FlyingAmmo().First().GetComponent<AmmoScript>();
        // The flying shot carries weapon 1's index and the damage listed for it in weaponDamages.
        Assert.Equal(1, shot.sourceWeaponIndex);
        Assert.Equal(WeaponManager.instance.weaponDamages[1], shot.damage);

        TestScene.Restart();
        // After a restart, weapon 1 is still in hand, so the choice was saved.
        Assert.Equal(1, WeaponManager.currentWeaponInHand);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWeaponUnlocksAtTheLevelWhoseRewardItIsAndALockedOneIsRefused()
    {
        // The reward index is the zero-based level, so one level below it the weapon is locked,
        // and the menu names level + 1.
        int level = RewardLevel("WEAPON4");

        LaunchAtLevel(level - 1);
        string screen = EquipFromMenu(4);
        Assert.Contains("WeaponEntry4.0: LOCKED", screen);
        Assert.Contains("WeaponEntry4.1: unlocked at level " + (level + 1), screen);
        // The refused equip leaves the pistol in slot 1.
        Assert.Contains("menuWeaponSlot1: > PISTOL", screen);

        LaunchAtLevel(level);
        Assert.Contains("WeaponEntry4.1: slot 1", EquipFromMenu(4));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AClosedSlotOpensThePurchaseScreenAndAPaidPurchaseOpensItForTheMenuTheShopAndTheGame()
    {
        LaunchAtLevel(5);
        // The billing stand-in answers unpaid: a closed item slot and a closed weapon slot stay closed.
        TestScene.Run("press itemSelectionMenu.SetActive true", "press ItemManager.SetItem2");
        Assert.True(Scene.PurchaseScreen.activeSelf);
        Assert.Equal("Item2", GameManager.currentItemSelectedForPurchaseScreen);
        TestScene.Run("press Purchases.PurchaseFromPurchaseScreen", "wait 0.5", "press itemSelectionMenu.SetActive false");
        // The purchase screen is still open after the press, and item slot 2 stays closed.
        Assert.True(Scene.PurchaseScreen.activeSelf);
        Assert.False(ItemManager.instance.HasAccessToItemSlot(2));

        TestScene.Run("press weaponSelectionMenu.SetActive true", "wait 0.5", "press WeaponManager.PressedWeaponSlot 2");
        Assert.Equal("Weapon2", GameManager.currentItemSelectedForPurchaseScreen);
        TestScene.Run("press Purchases.PurchaseFromPurchaseScreen", "wait 0.5");
        Assert.False(WeaponManager.instance.HasAccessToWeaponSlot(2));

        var purchases = Engine.Objects.Select(o => o.GetComponent<Purchases>()).First(p => p != null);
        // A paid weapon slot 2 purchase closes the purchase screen and leaves the slot open and
        // empty.
        purchases.ProcessPurchase(new PurchaseEventArgs(UnityPurchasing.controller.products.WithID(Purchases.weaponSlot2purchaseString)));
        Assert.False(Scene.PurchaseScreen.activeSelf);
        Assert.Contains("menuWeaponSlot2: EMPTY", TestScene.Run("screen"));

        // The shop now offers the next slot.
        string shop = TestScene.Run("press weaponSelectionMenu.SetActive false", "press shopScreen.SetActive true",
            "press ShopManager.OpenShopIapBoostView", "screen", "press shopScreen.SetActive false");
        Assert.Contains("weaponSlotTitleText: 3rd weapon", shop);

        // The opened slot takes a weapon in the menu and in a game.
        TestScene.Run("press weaponSelectionMenu.SetActive true", "wait 0.5", "press WeaponManager.PressedWeaponSlot 2");
        // The slot press first selects slot 2, so the menu equip puts weapon 1, the SMG, there.
        Assert.Contains("menuWeaponSlot2: > SMG", EquipFromMenu(1));
        TestScene.Run("press GameManager.StartGame", "wait 0.5");
        Assert.StartsWith("PISTOL", AmmoText());
        TestScene.Run("press WeaponManager.ChooseWeapon2");
        Assert.StartsWith("SMG", AmmoText());
        // A closed slot keeps the weapon in hand.
        TestScene.Run("press WeaponManager.ChooseWeapon3");
        // Index 1 is the SMG chosen from slot 2.
        Assert.Equal(1, WeaponManager.currentWeaponInHand);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShotsSpendTheWeaponsAmmoUntilEmptyAndPickupsRefillItUpToItsMaximum()
    {
        LaunchAtLevel(RewardLevel("WEAPON5"));
        EquipFromMenu(5);
        TestScene.Run("press GameManager.StartGame", "wait 0.5");
        Assert.Equal("SNIPER 15/15", AmmoText());

        Shoot();
        Assert.Equal("SNIPER 14/15", AmmoText());
        PickUp("AmmoCommon");
        // A common pickup from 14 fills to 15, and a legendary one at full stays at 15, so refills
        // stop at the maximum.
        Assert.Equal("SNIPER 15/15", AmmoText());
        PickUp("AmmoLegendary");
        Assert.Equal("SNIPER 15/15", AmmoText());

        for (int i = 0; i < 15; i++)
        {
            Shoot();
        }
        Assert.Equal("SNIPER 0/15", AmmoText());
        // The 2 s wait lets the earlier shots finish, so a shot from an empty weapon shows up as
        // no flying ammo at all.
        TestScene.Run("wait 2");
        Shoot();
        Assert.Empty(FlyingAmmo());

        PickUp("AmmoRare");
        // A rare pickup from empty gives 3, enough for the next shot to fly.
        Assert.Equal("SNIPER 3/15", AmmoText());
        Shoot();
        Assert.Single(FlyingAmmo());

        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AFullCrystalMeterRunsTheSpecialWeaponForAWhileThenTheHandWeaponReturns()
    {
        LaunchAtLevel(5);
        var weapons = WeaponManager.instance;
        TestScene.Run("press GameManager.StartGame", "wait 0.5");

        PickUp("SpecialLegendary");
        Assert.False(WeaponManager.specialWeaponInUse);
        // The second legendary pickup is the one that fills the meter.
        PickUp("SpecialLegendary");
        Assert.True(WeaponManager.specialWeaponInUse);
        Assert.Equal(weapons.specialWeaponRange, WeaponManager.currentWeaponRange);
        Assert.Equal(WeaponManager.WeaponFireRate.Automatic, WeaponManager.currentWeaponFireRateType);

        // It fires while the stick is held and spends none of the hand weapon's ammo.
        TestScene.Run("aim 1 0", "wait 0.5");
        // Holding the stick fires repeatedly at the automatic rate.
        Assert.True(FlyingAmmo().Length > 1);
        TestScene.Run("release aim");
        Assert.Equal("SPECIAL", AmmoText());

        TestScene.Run("wait " + weapons.specialWeaponDuration);
        Assert.False(WeaponManager.specialWeaponInUse);
        Assert.Equal(weapons.weaponRanges[0], WeaponManager.currentWeaponRange);
        Assert.Equal(WeaponManager.WeaponFireRate.SemiAutomatic, WeaponManager.currentWeaponFireRateType);
        // The pistol's count is still 999, so none of its ammo went to the special shots.
        Assert.Equal("PISTOL 999/999", AmmoText());

        // The meter starts again from empty.
        PickUp("SpecialLegendary");
        Assert.False(WeaponManager.specialWeaponInUse);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGrenadeFromTheQuickMenuIsThrownOnReleaseItsFragmentsDamageTheEnemyThenTheWeaponInHandReturns()
    {
        // Saved 29 is level 30, which opens weapon slot 2 for the SMG; 2 grenades are saved.
        LaunchAtLevel(29, ("GrenadeAmount", 2));
        TestScene.Run("press weaponSelectionMenu.SetActive true", "wait 0.5", "press WeaponManager.PressedWeaponSlot 2");
        EquipFromMenu(1);
        // With slot 2 in hand, a swipe up switches to grenade mode, marked by the hand index -10.
        TestScene.Run("press GameManager.StartGame", "wait 3", "press WeaponManager.ChooseWeapon2", "swipe 0 100");
        Assert.Equal(-10, WeaponManager.currentWeaponInHand);
        Assert.Equal("GRENADE 2", AmmoText());
        EnemyScript enemy = TestScene.Park(TestScene.AliveEnemies()[0], 4, 0);
        // Health 100 keeps the enemy alive through the fragments, so the damage can be measured.
        enemy.startingHealth = enemy.currentHealth = 100;

        Shoot();
        // The throw spends one grenade and saves the new count at once.
        Assert.Equal(1, GameManager.grenadeAmount);
        Assert.Equal(1, PlayerPrefs.GetInt("GrenadeAmount"));
        Assert.Single(Active(Scene.GrenadePool));
        Assert.Empty(FlyingAmmo());
        // After the throw, the SMG is back in hand with its automatic rate.
        Assert.Equal("SMG 120/120", AmmoText());
        Assert.Equal(WeaponManager.WeaponFireRate.Automatic, WeaponManager.currentWeaponFireRateType);
        // More than one fragment of 5 hits it.
        TestScene.Run("wait 1");
        Assert.True(enemy.currentHealth <= 90, "health " + enemy.currentHealth);
        Assert.Empty(Engine.Exceptions);
    }
}
