// Doors and keys, the end screen's leaderboard, and the sticks between games.
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Appends TutorialCompleted set to 1 to whatever saved values the caller passes (possibly
    /// none), launches with them, waits a second, presses start and waits half a second more.
    /// </summary>
    static void StartGame(params (string key, int value)[] saved)
    {
        TestScene.Launch(saved.Append(("TutorialCompleted", 1)).ToArray());
        TestScene.Run("wait 1", "press GameManager.StartGame", "wait 0.5");
    }

    [Fact]
    public void ADoorOpensWithAKeyOfItsTierOnlyAtTheDoorAndStaysOpenAfterARestart()
    {
        // The key count's save name is the shared prefix followed by the tier number, so this is
        // the prefix plus "3"; the game starts holding two such keys.
        string tier3keys = DataManager.keySaveStringStart + 3;
        StartGame((tier3keys, 2));
        GameObject gate = MapManager.instance.map0gateWayHolders[2];
        // Confirms that gateway holder 2 is a tier 3 door, since the tier 3 keys saved above only
        // count if it is.
        Assert.Equal(3, gate.GetComponent<MapDoorScript>().doorTier);
        string refused = "the button for MapManager.UnlockArea is not on screen";

        // The prompt shows only while the player stands at the door.
        GameManager.instance.playerHolder.transform.position = gate.transform.position;
        // Standing at the door for a moment, then stepping back to the origin, must leave no
        // unlock button to press.
        TestScene.Run("wait 0.1");
        GameManager.instance.playerHolder.transform.position = Vector3.zero;
        Assert.Equal(refused, TestScene.Run("wait 0.1", "press MapManager.UnlockArea"));

        // An enemy crossing the door's trigger while the player stands there leaves the prompt up.
        GameManager.instance.playerHolder.transform.position = gate.transform.position;
        TestScene.Run("wait 2.5");
        // Parks a live enemy two units right of the door and then far below at (0, -20), so it
        // enters and leaves the door's trigger while the player stays put.
        EnemyScript enemy = TestScene.Park(TestScene.AliveEnemies()[0], gate.transform.position.x + 2, gate.transform.position.y);
        TestScene.Run("wait 0.1");
        TestScene.Park(enemy, 0, -20);
        string screen = TestScene.Run("wait 0.1", "press MapManager.UnlockArea", "screen");
        Assert.Contains("NEW AREA UNLOCKED", screen);
        // The door's character at index 2 becomes 'b', a second press is refused, and the key
        // count drops from 2 to 1, so exactly one key is spent.
        Assert.Equal('b', PlayerPrefs.GetString("Map0doors")[2]);
        Assert.Equal(refused, TestScene.Run("wait 0.1", "press MapManager.UnlockArea"));
        Assert.Equal(1, PlayerPrefs.GetInt(tier3keys));

        // Its block and gateway are gone in the next launch's game: no second key is asked for.
        TestScene.Restart();
        // Starts without the helper, so no saved values are passed again and only what the
        // previous run stored carries over.
        TestScene.Run("wait 1", "press GameManager.StartGame");
        Assert.Equal("no active object named Gate2", TestScene.Run("where Gate2"));
        Assert.Equal("no active object named Block2", TestScene.Run("where Block2"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADoorWithoutItsKeyStopsTheGameWhileThePurchaseScreenIsOpen()
    {
        StartGame();
        // Door 2 (tier 3) is north of the spawn.
        string screen = TestScene.Run("move 0 1", "wait 6.6", "release move", "press MapManager.UnlockArea", "screen");
        Assert.Contains("purchaseScreenTitleText: tier 3 key", screen);
        // Enemy positions and player health are recorded, then compared after three seconds to
        // show nothing moved or took damage.
        string enemies = TestScene.Run("where Enemy");
        int health = GameManager.currentPlayerHealth;

        TestScene.Run("wait 3");
        Assert.Equal(enemies, TestScene.Run("where Enemy"));
        Assert.Equal(health, GameManager.currentPlayerHealth);

        // Once the purchase screen is hidden, enemy positions must change within a second.
        TestScene.Run("press purchaseScreen.SetActive false", "wait 1");
        Assert.NotEqual(enemies, TestScene.Run("where Enemy"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheEndScreenShowsTheSignedInPlayersBestRoundOnTheLeaderboard()
    {
        // A saved high score of 3 must appear both in the first leaderboard row and as the
        // player's own score.
        StartGame((DataManager.hiscoreSaveString, 3));
        TestScene.Die();
        string screen = TestScene.Run("wait 1", "screen");
        Assert.Contains("endScreenLeaderboardScoreText1: 3", screen);
        Assert.Contains("endScreenLeaderboardMyScoreText: 3", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AStickHeldWhenAGameEndsDoesNotMoveThePlayerInTheNext()
    {
        StartGame();
        // The move and aim sticks are still held when the player dies.
        TestScene.Run("move 1 0", "aim 0 1", "wait 0.5");
        TestScene.Die();
        TestScene.Run("press GameManager.CloseEndScreen", "press GameManager.StartGame", "wait 1");
        // After closing the end screen and starting again, the player is still at the origin and
        // not aiming.
        Assert.Equal("Player: 0 0", TestScene.Run("where Player"));
        Assert.False(GameManager.aiming);
        Assert.Empty(Engine.Exceptions);
    }
}
