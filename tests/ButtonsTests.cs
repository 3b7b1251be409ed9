// The example reaches the game as a player would: presses only of the scene's buttons on open screens, and drags.
using UnityEngine;
using Xunit;

public class ButtonsTests
{
    [Fact]
    public void OnlyTheScenesButtonsOnOpenScreensCanBePressed()
    {
        TestScene.Launch(("TutorialCompleted", 1));
        string[] notButtons = { "press ShopManager.HandleDiamondPurchase 1000", "press GameManager.ModifySpecialCurrency 50",
            "press GameManager.ConsumeItem Grenade 7", "press MapManager.ModifyKeyAmount 1 1" };
        TestScene.Run("wait 1");
        foreach (string press in notButtons)
        {
            Assert.StartsWith("no button calls", TestScene.Run(press));
        }
        // A closed screen's button, then one the shop hides below the grenade's level.
        Assert.EndsWith("is not on screen", TestScene.Run("press ShopManager.PurchaseMedkit"));
        // Run is given two commands here but returns a single string. The assertion is made on the
        // end of that string, which is the answer to the grenade press after the shop opens.
        Assert.EndsWith("is not on screen", TestScene.Run("press shopScreen.SetActive true", "press ShopManager.PurchaseGrenade"));

        // The shop is closed before StartGame, and half a second passes, so the second round of
        // presses reaches the running game.
        TestScene.Run("press shopScreen.SetActive false", "press GameManager.StartGame", "wait 0.5");
        foreach (string press in notButtons)
        {
            Assert.StartsWith("no button calls", TestScene.Run(press));
        }
        Assert.Equal(0, GameManager.specialCurrencyAmount);
        Assert.Equal(0, GameManager.grenadeAmount);
        Assert.Equal(0, MapManager.instance.RequestKeyAmount(1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADraggedGearListSnapsToThePieceItStopsOnAndEquipsIt()
    {
        TestScene.Launch(("TutorialCompleted", 1));
        PlayerPrefs.SetString("HeadOwnage", "bbaaaa");
        TestScene.Restart();
        TestScene.Run("wait 1", "press characterSelectionMenu.SetActive true", "wait 0.5", "drag headScrollRect -250", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedHead"));
        Assert.Empty(Engine.Exceptions);
    }
}
