// Shared by the tests: the example's scene, each test with its own PlayerPrefs file, driven by the example's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

// The engine's state is static: one scene at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene
{
    // The game's static fields as a new process starts them; each launch here begins from these, as a real one would.
    static readonly (FieldInfo field, object value)[] startingStatics = typeof(GameManager).Assembly.GetTypes()
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(field => !field.IsLiteral && !field.IsInitOnly && !field.DeclaringType.ContainsGenericParameters)
        .Select(field => (field, field.GetValue(null)))
        .ToArray();

    // A first launch on a fresh PlayerPrefs file holding only the given saved values.
    public static void Launch(params (string key, int value)[] saved)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Engine.Reset();
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        LocalAccount.Reset();
        Restart();
    }

    // Quits and launches again on the same PlayerPrefs file.
    public static void Restart()
    {
        foreach (var (field, value) in startingStatics)
        {
            field.SetValue(null, value);
        }
        // The same rolls every run.
        UnityEngine.Random.InitState(1);
        Scene.Build(PlayerPrefs.FilePath);
    }

    // The killing hit: an enemy's damage on the player's last health, with no invincibility to stop it.
    public static void Die()
    {
        GameManager.currentPlayerHealth = 1;
        GameManager.invincibilityDuration = 0;
        PlayerScript.instance.DamagePlayer(1, Scene.EnemyPool);
    }

    public static EnemyScript[] AliveEnemies()
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<EnemyScript>())
            .Where(e => e != null && e.thisEnemyIsAlive).ToArray();
    }

    // Holds the enemy still at (x, y).
    public static EnemyScript Park(EnemyScript enemy, float x, float y)
    {
        enemy.transform.position = new Vector2(x, y);
        enemy.aipath.maxSpeed = 0;
        return enemy;
    }

    // Typed commands, as the example reads them; returns what they print.
    public static string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Program.Execute).Where(output => output.Length > 0));
    }
}
