// The first-run tutorial, walked with the example's typed commands.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial is walked in one run through its messages; each step is checked by the text shown
/// after the commands that finish the step before it.
/// </summary>
public class TutorialTests
{
    // Aims at a dummy and releases, once per hit; each dummy falls on its fourth hit.
    static string Shoot(string aim, int times)
    {
        // Each pass holds aim for 0.2 s, releases and waits 1 s, so the hit lands before the next
        // pass.
        for (int i = 0; i < times; i++)
        {
            TestScene.Run("aim " + aim, "wait 0.2", "release aim", "wait 1");
        }
        return TestScene.Run("screen");
    }

    [Fact]
    public void TheTutorialWalkedThroughEndsInTheFirstRealRound()
    {
        TestScene.Launch();
        TestScene.Run("press SettingsTranslator.SetEnglish true", "press TutorialManager.PressPlayOnWelcomeScreen", "wait 2");
        string start = TestScene.Run("screen", "where Player", "where Enemy");
        Assert.Contains("tutorialMessageText: Use the left stick to move!", start);
        Assert.Contains("Player: 0 -40", start);
        Assert.Contains("playerHealthText: 3", start);
        Assert.Contains("no active object named Enemy", start);

        Assert.Contains("Move to the first target!", TestScene.Run("move 0 1", "screen"));

        // A double tap before the Dash step does not dash: 0.2 s of walking covers 0.6, a dash 2.4 more.
        string where = TestScene.Run("release move", "move 0 1", "wait 0.2", "where Player");
        // From y = -40, the walk ends near -39.4, inside the range, while a dash would carry the
        // player well past -39.
        Assert.InRange(float.Parse(where.Split(' ').Last(), CultureInfo.InvariantCulture), -39.9f, -39f);
        Assert.Contains("Move to the second target!", TestScene.Run("wait 1.5", "release move", "screen"));
        Assert.Contains("Aim with the right stick!", TestScene.Run("move 1 0", "wait 1.7", "release move", "screen"));
        Assert.Contains("Release to shoot!", TestScene.Run("aim 0 1", "wait 0.2", "screen"));
        Assert.Contains("Shoot the dummy!", TestScene.Run("release aim", "wait 1", "screen"));
        // The first dummy already took the shot from the "Shoot the dummy!" step, so 3 more give
        // it four hits; the next two dummies take 4 each.
        Assert.Contains("Another one!", Shoot("0 1", 3));
        Assert.Contains("One more!", Shoot("1 1", 4));
        Assert.Contains("Grab the loot!", Shoot("-1 1", 4));
        Assert.Contains("Swipe right to use the medkit!", TestScene.Run("move -1 1", "wait 1", "release move", "wait 2", "screen"));
        // Swiping right uses the medkit, raising health from 3 to 4.
        string healed = TestScene.Run("swipe 100 0", "screen");
        Assert.Contains("Double tap to dash into the action!", healed);
        Assert.Contains("playerHealthText: 4", healed);
        // Two quick move taps make the double tap that the dash step asks for.
        Assert.Contains("Good luck!", TestScene.Run("move 1 0", "release move", "move 1 0", "release move", "screen"));

        string round = TestScene.Run("wait 2", "screen", "where TargetDummy3", "where MoveTarget2", "wait 5", "where Enemy");
        // TutorialCompleted is saved as 1, and the tutorial's holder, dummies and targets are gone
        // while the pistol and enemies are in play.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        Assert.DoesNotContain("tutorialMasterHolder", round);
        Assert.Contains("no active object named TargetDummy3", round);
        Assert.Contains("no active object named MoveTarget2", round);
        Assert.Contains("ingameAmmoText: PISTOL", round);
        Assert.Contains("Enemy: ", round);
        Assert.Empty(Engine.Exceptions);

        // Not offered again.
        TestScene.Restart();
        Assert.DoesNotContain("welcomeScreen", TestScene.Run("wait 1", "screen"));
        Assert.Empty(Engine.Exceptions);
    }
}
