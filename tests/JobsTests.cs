// Items, gear and marks, and mines: each job from the example's commands to what the player sees or what is saved.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobsTests
{
    /// <summary>
    /// This adds TutorialCompleted = 1 to whatever the caller saves, then lets half a second of
    /// game time pass. As a result, every test here starts past the tutorial.
    /// </summary>
    static void Launch(params (string key, int value)[] saved)
    {
        TestScene.Launch(saved.Append(("TutorialCompleted", 1)).ToArray());
        TestScene.Run("wait 0.5");
    }

    /// <summary>
    /// This reads the "screen" dump, trims each line, and takes the first line that starts with the
    /// name and ": ". It returns the rest of that line, or null when no line matches. For example,
    /// "playerHealthText: 5" gives "5".
    /// </summary>
    static string Shown(string name)
    {
        string line = TestScene.Run("screen").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ": "));
        return line == null ? null : line.Substring(name.Length + 2);
    }

    /// <summary>
    /// This goes over Engine.Objects and keeps only the objects active in the hierarchy. It returns
    /// the first T component of each one, so an object with two T components adds only one.
    /// </summary>
    static T[] Active<T>() where T : Component
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    [Fact]
    public void AnItemUnlockedByTheBestRoundIsEquippedFromItsListAndItsMedkitBoostHealsMore()
    {
        // Item 2, "Field Kit" (Medkit +1), unlocks at round 4 and sits at list entry 1.
        Launch((DataManager.hiscoreSaveString, 4), ("MedKitAmount", 1));
        TestScene.Run("press itemSelectionMenu.SetActive true", "wait 0.5", "press ItemEntry1.ClickListElement", "wait 1",
            "press ItemEntry1.ClickListElement");
        Assert.Equal(2, PlayerPrefs.GetInt("SelIt1"));

        TestScene.Run("press itemSelectionMenu.SetActive false", "press GameManager.StartGame", "wait 0.5");
        // Health is set 3 below the maximum, and the swipe must raise it to 1 below. That is a
        // gain of 2: with a maximum of 10, health goes from 7 to 9. The one saved medkit must then
        // be used up.
        GameManager.currentPlayerHealth = GameManager.maxPlayerHealth - 3;
        TestScene.Run("swipe 100 0", "wait 0.1");
        Assert.Equal(GameManager.maxPlayerHealth - 1 + "", Shown("playerHealthText"));
        Assert.Equal(0, PlayerPrefs.GetInt("MedKitAmount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnItemUnlockedByFindingASiloMarkIsEquippedAfterTheGameWhereTheMarkWasFound()
    {
        // Item 6, "Mine Kit", unlocks after finding one silo mark and sits at list entry 5.
        Launch();
        TestScene.Run("press GameManager.StartGame", "wait 0.5");
        // This puts the player on the position of the second child of map0siloMarksHolder, so the
        // next frame finds that mark.
        GameManager.instance.playerHolder.transform.position = MapManager.instance.map0siloMarksHolder.transform.GetChild(1).position;
        Assert.Contains("midGameAlertText: 1/3 SILO MARKS", TestScene.Run("wait 0.1", "screen"));
        TestScene.Die();
        // The item is checked only after this game ends and the end screen is closed, since the
        // mark found during the game is what unlocks it.
        TestScene.Run("wait 1", "press GameManager.CloseEndScreen", "press itemSelectionMenu.SetActive true", "wait 0.5",
            "press ItemEntry5.ClickListElement", "wait 1", "press ItemEntry5.ClickListElement");
        Assert.Equal("Mine Kit", Shown("ItemEntry5.0.1"));
        Assert.Equal(6, PlayerPrefs.GetInt("SelIt1"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnOwnedHeadPieceWithTheHealthMarkRaisesMaxHealthAndStaysOnAfterARestart()
    {
        // Head piece 1 (armour 2 instead of 1) and mark 1, "Health" +1.
        Launch();
        PlayerPrefs.SetString("HeadOwnage", "bbaaaa");
        PlayerPrefs.SetString("MarkOwnage", "baaaa");
        TestScene.Run("press characterSelectionMenu.SetActive true", "wait 0.5", "press HeadEntry1.ClickListElement", "wait 1",
            "press HeadEntry1.ClickListElement", "press MarkEntry0.ClickListElement");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedHead"));
        Assert.Equal('b', PlayerPrefs.GetString("HeadModifiers")[1]);

        TestScene.Restart();
        TestScene.Run("wait 0.5", "press GameManager.StartGame");
        // The expected maximum of 6 is a sum of four terms. Among them are the head's armour of 2
        // and the Health mark's +1. The health text must show the same 6 at the start of the game.
        Assert.Equal(2 + 2 + 1 + 1, GameManager.maxPlayerHealth);
        Assert.Equal("6", Shown("playerHealthText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASwipeTowardTheMineSlotDropsASavedMineThatHurtsTheEnemyWalkingOverIt()
    {
        // Two mines are saved. After three seconds of play, a swipe of -100 in x must drop one of
        // them where the player stands. That leaves 1, both in PlayerPrefs and in
        // quickMenuItem4Amount.
        Launch(("MineAmount", 2), (DataManager.playerLevelSaveString, GameManager.mineLevelRequirement - 1));
        TestScene.Run("press GameManager.StartGame", "wait 3");
        TestScene.Run("swipe -100 0");
        // Single also checks that exactly one active MineScript exists.
        MineScript mine = Active<MineScript>().Single();
        Assert.Equal(GameManager.instance.playerHolder.transform.position, mine.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("MineAmount"));
        Assert.Equal("1", Shown("quickMenuItem4Amount"));

        EnemyScript enemy = Active<EnemyScript>().First();
        // The enemy is placed 2.5 units to the right of the mine. After two seconds, the InRange
        // check demands that its health is at least 0 and at least 1 below its starting health.
        enemy.transform.position = mine.transform.position + new Vector3(2.5f, 0, 0);
        TestScene.Run("wait 2");
        Assert.InRange(enemy.currentHealth, 0, enemy.startingHealth - 1);
        Assert.Empty(Engine.Exceptions);
    }
}
