// Playing a round: moving and shooting from the typed commands, kills, new rounds and their airdrops, enemy ammo and
// invincibility. Ammo flies through the engine's triggers in every test.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a live round through TestScene.Run. It reads GameManager's static figures and
/// the screen printout, and requires that the engine logged no exceptions.
/// </summary>
public class RoundTests
{
    // A game from the example with the tutorial done (and the given saved values).
    static void StartRound(params (string key, int value)[] saved)
    {
        // TutorialCompleted is appended so the launch skips the tutorial; after the 3 s wait, the
        // round test finds three enemies alive.
        TestScene.Launch(saved.Append(("TutorialCompleted", 1)).ToArray());
        TestScene.Run("wait 0.5", "press GameManager.StartGame", "wait 3");
    }

    // A semi-automatic shot (or a grenade throw) toward (x, y) with the aiming stick.
    static void Shoot(float x, float y)
    {
        // InvariantCulture keeps '.' as the decimal point in the typed numbers on any machine
        // culture. The 0.5 s wait after the release gives the shot time to fly.
        TestScene.Run(string.Format(CultureInfo.InvariantCulture, "aim {0} {1}", x, y), "wait 0.1", "release aim", "wait 0.5");
    }

    static string Shown(string name)
    {
        // Lines are trimmed at both ends, and a missing name gives null, unlike the menu tests'
        // "".
        string line = TestScene.Run("screen").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ": "));
        return line == null ? null : line.Substring(name.Length + 2);
    }

    [Fact]
    public void FromTheExampleThePlayerMovesShootsAndTheEnemiesComeAndHitIt()
    {
        TestScene.Launch(("TutorialCompleted", 1));
        TestScene.Run("press GameManager.StartGame", "move 1 0", "wait 1", "release move");
        string[] where = TestScene.Run("where Player").Split(' ');
        // One second of moving right carries the player past x = 2.
        Assert.True(float.Parse(where[1], CultureInfo.InvariantCulture) > 2);

        TestScene.Run("aim 0 1", "release aim", "wait 0.1");
        Assert.StartsWith("Ammo: ", TestScene.Run("where Ammo"));
        // One pistol shot takes the count from 999 to 998.
        Assert.Equal("PISTOL 998/999", Shown("ingameAmmoText"));

        // Nobody shoots back: the enemies walk up and fire.
        for (int second = 0; second < 30 && GameManager.currentPlayerHealth == GameManager.maxPlayerHealth; second++)
        {
            TestScene.Run("wait 1");
        }
        Assert.InRange(GameManager.currentPlayerHealth, 1, GameManager.maxPlayerHealth - 1);
        Assert.Equal(GameManager.currentPlayerHealth + "", Shown("playerHealthText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheRoundsLastKillStartsTheNextRoundWithNewEnemiesAndAnAirdropThatOpensUnderThePlayer()
    {
        StartRound();
        EnemyScript[] first = TestScene.AliveEnemies();
        Assert.Equal(3, first.Length);
        // Each enemy is parked 4 units from the player in its own direction. Dividing by 4 gives
        // the unit aims (0, 1), (1, 0) and (-1, 0), and health 1 makes a single hit kill.
        Vector2[] spots = { new Vector2(0, 4), new Vector2(4, 0), new Vector2(-4, 0) };
        for (int i = 0; i < 3; i++)
        {
            TestScene.Park(first[i], spots[i].x, spots[i].y).currentHealth = 1;
            Shoot(spots[i].x / 4, spots[i].y / 4);
            Assert.False(first[i].thisEnemyIsAlive);
        }

        // The third kill starts round 2. After 3 s, its 4 enemies are alive, and none of them are
        // the first round's objects.
        Assert.Equal(2, GameManager.currentRound);
        TestScene.Run("wait 3");
        EnemyScript[] second = TestScene.AliveEnemies();
        Assert.Equal(4, second.Length);
        Assert.Empty(second.Intersect(first));
        Assert.StartsWith("AirDropCrate: ", TestScene.Run("where AirDropCrate"));

        // 10 to 25 coins or diamonds come out where it stood, and the player's reach collects them.
        int collected = GameManager.currencyThisGame + GameManager.specialCurrencyThisGame;
        // The player is moved onto the first airdrop child; a second later the crate is gone and
        // its coins or diamonds are counted.
        GameManager.instance.playerHolder.transform.position = Scene.AirDrops.transform.GetChild(0).position;
        TestScene.Run("wait 1");
        Assert.Equal("no active object named AirDropCrate", TestScene.Run("where AirDropCrate"));
        Assert.InRange(GameManager.currencyThisGame + GameManager.specialCurrencyThisGame - collected, 10, 25);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayerAmmoKillsAnEnemyWhoseLootIsPickedUpByWalkingOverIt()
    {
        StartRound();
        EnemyScript enemy = TestScene.Park(TestScene.AliveEnemies()[0], 0, 5);
        Shoot(0, 1);
        // One hit lowers health by at least the weapon's damage without killing; up to four more
        // shots finish the enemy.
        Assert.InRange(enemy.currentHealth, 1, enemy.startingHealth - WeaponManager.currentWeaponDamage);
        for (int shot = 0; shot < 4 && enemy.thisEnemyIsAlive; shot++)
        {
            Shoot(0, 1);
        }
        Assert.False(enemy.thisEnemyIsAlive);
        Assert.Equal("1", Shown("killCounterText"));

        // Silo marks are loot objects too, so they are left out of the pickups counted here.
        var loot = Engine.Objects.Select(o => o.GetComponent<LootObjectScript>())
            .Where(l => l != null && l.gameObject.activeInHierarchy && !l.siloMark).ToList();
        Assert.NotEmpty(loot);
        // Walking north for 1.6 s goes toward where the enemy fell at (0, 5), so each piece is
        // collected on the way.
        TestScene.Run("move 0 1", "wait 1.6", "release move", "wait 1");
        Assert.All(loot, l => Assert.False(l.gameObject.activeSelf));
        Assert.True(GameManager.currencyThisGame + GameManager.specialCurrencyThisGame > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnEnemyThatWalksUpToThePlayerStopsAtItsBodyAndDiesToPistolShots()
    {
        StartRound();
        EnemyScript enemy = TestScene.AliveEnemies()[0];
        Vector2 way = (enemy.transform.position - Scene.Player.transform.position).normalized;
        // Walking toward the enemy for 5 s, then standing 3 s, ends with the two about 1 unit
        // apart.
        TestScene.Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", way.x, way.y), "wait 5", "release move", "wait 3");
        Assert.InRange(Vector2.Distance(enemy.transform.position, Scene.Player.transform.position), 0.99f, 1.01f);
        Vector2 at = enemy.transform.position - Scene.Player.transform.position;

        for (int shot = 0; shot < 5 && enemy.thisEnemyIsAlive; shot++)
        {
            Shoot(at.x, at.y);
        }
        Assert.False(enemy.thisEnemyIsAlive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EnemyAmmoLowersThePlayersHealthAndInvincibilityBlocksTheNextHit()
    {
        StartRound();
        int health = GameManager.currentPlayerHealth;
        // A shooter 3 units north of the player, facing it, its barrel 0.5 ahead as on an enemy.
        var shooter = new GameObject("Shooter");
        shooter.transform.position = new Vector2(0, 3);
        // Rotating 180° about z turns the shooter's local up toward -y, so the barrel at local (0,
        // 0.5) sits at (0, 2.5) and faces down.
        shooter.transform.rotation = Quaternion.Euler(0, 0, 180);
        var barrel = new GameObject("Barrel");
        barrel.transform.SetParent(shooter.transform);
        barrel.transform.localPosition = new Vector2(0, 0.5f);

        GameManager.instance.EnemyFire(barrel, shooter, false, true, 5, 10, 1, 1, 0, false);
        Assert.Contains(Engine.Objects, o => o.activeInHierarchy && o.tag == "EnemyAmmo");
        TestScene.Run("wait 0.1");
        // Two shots fired 0.1 s apart cost only one health point.
        GameManager.instance.EnemyFire(barrel, shooter, false, true, 5, 10, 1, 1, 0, false);
        TestScene.Run("wait 0.4");
        Assert.Equal(health - 1, GameManager.currentPlayerHealth);
        Assert.Equal((health - 1) + "", Shown("playerHealthText"));

        TestScene.Run("wait 0.3");
        // A third shot, fired after a further 0.3 s, costs another point.
        GameManager.instance.EnemyFire(barrel, shooter, false, true, 5, 10, 1, 1, 0, false);
        TestScene.Run("wait 0.4");
        Assert.Equal(health - 2, GameManager.currentPlayerHealth);
        Assert.Empty(Engine.Exceptions);
    }
}
