// The scene in code: builds the objects the Unity scene would hold (managers, player, map 0, pools, UI lists and
// inspector data), wires them, wakes them and runs its first frames. Map positions are in world units; UI in screen pixels.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;
using CompleteProject;

/// <summary>
/// Builds, in code, the object tree and component wiring that a Unity scene would otherwise load,
/// and keeps the pieces other code needs in public static fields. Build drives everything: it
/// resets the engine, creates the manager objects, then calls the builders in an order where each
/// one reads only objects made before it, and finally adds GameManager, calls Engine.Begin and runs
/// two frames. Builders set their hand-chosen fields first and then call Fill, which gives every
/// public field that is still null a named object, component, sprite, clip or empty list. At grows
/// numbered children so that index-based lookups find something, and Button only records clickable
/// objects in Buttons for Program's press command. Build has to run before any static field here is
/// read.
/// </summary>
public static class Scene
{
    // Lengths of the lists the scene builds.
    public const int Weapons = 6, Items = 6, Gear = 6, Marks = 5, Rows = 20, Unlocks = 20;

    /// <summary>
    /// These are parentless roots: Ui holds the Canvas, and its direct children are the screens
    /// that Program's screen command lists; World holds the map, player, pools and tutorial;
    /// Managers holds every manager object, with GameManager last.
    /// </summary>
    public static GameObject Ui, World, Managers;
    public static Canvas Canvas;
    /// <summary>
    /// BuildPlayer sets these. Other builders look up PlayerGraphics' children by name through Find
    /// and PlayerPart, so renaming a part there breaks those lookups.
    /// </summary>
    public static GameObject Player, PlayerGraphics, PlayerReach, PlayerBarrel;
    /// <summary>
    /// Program's move, aim and release commands send pointer events straight to these two
    /// components.
    /// </summary>
    public static VirtualJoystick MoveStick, AimStick;
    /// <summary>
    /// Each pool's entries are created inactive, and each holder is also handed to the manager or
    /// to GameManager that draws from it.
    /// </summary>
    public static GameObject AmmoPool, EnemyPool, LootPool, MinePool, GrenadePool, DamageTextPool, AirDrops;
    /// <summary>
    /// The enemies take ExitsHolder's children 0 to 3, by index, as their four exit points.
    /// </summary>
    public static GameObject ExitsHolder, TreesHolder, Map0;

    // Screens: the children of the UI canvas.
    public static GameObject MenuHolder, LevelHolder, CurrencyHolder, IngameHolder, WelcomeScreen, TutorialHolder,
        EndScreen, PurchaseScreen, ShopScreen, WeaponMenu, ItemMenu, CharacterMenu, ProgressMenu, UnlockScreen,
        ChestScreen;

    /// <summary>
    /// Program's drag command finds these by object name. It works out a list's length as its child
    /// count times the first child's width, which Entry sets to 300 pixels.
    /// </summary>
    public static ScrollRect ItemScrollRect, ProgressScrollRect, StoreScrollRect, WeaponScrollRect;

    // The scene's buttons: the object each sits on, the component or object its click calls, the method and the
    // inspector's fixed argument (null for none). A button reacts only while its object is active in the hierarchy.
    public static List<(GameObject button, object target, string method, string argument)> Buttons;

    /// <summary>
    /// A second call builds a whole new scene and reassigns every static field above, Buttons
    /// included.
    /// </summary>
    public static void Build(string prefsFile = null)
    {
        if (prefsFile != null)
        {
            // This is set before Engine.Reset and before any object exists; with null, FilePath
            // keeps its previous value.
            PlayerPrefs.FilePath = prefsFile;
        }
        // This comes before the first Obj call, so every object this build creates is made after
        // the reset.
        Engine.Reset();
        // Each build gets a new list, so Program's press command only sees the buttons this build
        // registers.
        Buttons = new List<(GameObject, object, string, string)>();

        // The managers' objects come first so that their Awakes (instance = this) run before the others';
        // GameManager's object comes last, since its Start launches the game.
        Managers = Obj("Managers", null);
        // The manager objects become children of Managers in this order. Their components are kept
        // in locals only so they can be passed to the builders below.
        var audio = Add<AudioManager>(Obj("AudioManager", Managers.transform));
        // DataManager is added but not kept, because no builder sets its fields.
        Add<DataManager>(Obj("DataManager", Managers.transform));
        var weapons = Add<WeaponManager>(Obj("WeaponManager", Managers.transform));
        var tutorial = Add<TutorialManager>(Obj("TutorialManager", Managers.transform));
        var maps = Add<MapManager>(Obj("MapManager", Managers.transform));
        var items = Add<ItemManager>(Obj("ItemManager", Managers.transform));
        var characters = Add<CharacterManager>(Obj("CharacterManager", Managers.transform));
        var loot = Add<LootManager>(Obj("LootManager", Managers.transform));
        var progress = Add<ProgressManager>(Obj("ProgressManager", Managers.transform));
        var shop = Add<ShopManager>(Obj("ShopManager", Managers.transform));
        var social = Add<SocialManager>(Obj("SocialManager", Managers.transform));
        var roundProgress = Add<RoundProgressManager>(Obj("RoundProgressManager", Managers.transform));
        var settings = Add<SettingsTranslator>(Obj("SettingsTranslator", Managers.transform));
        var damageTexts = Add<DamageTexts>(Obj("DamageTexts", Managers.transform));
        var mines = Add<MineManager>(Obj("MineManager", Managers.transform));
        var grenades = Add<GrenadeManager>(Obj("GrenadeManager", Managers.transform));
        var purchases = Add<Purchases>(Obj("Purchases", Managers.transform));

        // BuildScreens must come first: later builders parent objects to its screens, and
        // BuildTutorial reads the sticks' parents. World is made before the player and the map,
        // which hang under it.
        BuildScreens();
        World = Obj("World", null);
        // The player comes before the map and pools because loot objects and enemies store Player,
        // and grenades store PlayerGraphics. The map comes before the pools because enemies read
        // ExitsHolder's children.
        BuildPlayer();
        BuildMap(maps);
        BuildPools(loot, mines, grenades, damageTexts);
        // BuildTutorial creates ingameCanvasWeapons and roundProgressHolder under IngameHolder.
        // BuildWeapons finds the first by name and the round texts below go under the second, so
        // it must come before both.
        BuildTutorial(tutorial, settings);

        // These builders fill in the managers' inspector data and UI; BuildCharacters and
        // BuildWeapons also read player parts that BuildPlayer made.
        BuildAudio(audio);
        BuildWeapons(weapons);
        BuildItems(items);
        BuildCharacters(characters);
        BuildLoot(loot);
        BuildProgress(progress);
        BuildShop(shop, purchases);
        BuildQuickMenu();
        BuildMapUi(maps);

        // Three round digits sit on the round-progress holder, 100 pixels apart and centred on x
        // 960.
        roundProgress.number1text = Add<Text>(Obj("RoundNumber1", tutorial.roundProgressHolder.transform, 860, 1020));
        roundProgress.number2text = Add<Text>(Obj("RoundNumber2", tutorial.roundProgressHolder.transform, 960, 1020));
        roundProgress.number3text = Add<Text>(Obj("RoundNumber3", tutorial.roundProgressHolder.transform, 1060, 1020));
        // Fill sends social's fields whose names start with "restore" to MenuHolder and all others
        // to EndScreen. The Button calls below read fields that Fill has just created, so Fill
        // must come first.
        Fill(social, EndScreen, ("restore", MenuHolder));
        // Fields starting with "tutorial" go to WelcomeScreen and the rest to MenuHolder. The two
        // welcome ball animators and offColor were already set in BuildTutorial, so Fill skips
        // them.
        Fill(settings, MenuHolder, ("tutorial", WelcomeScreen));
        Button(social.restorePurchasesButton, purchases, "RestorePurchases");
        Button(social.endScreenLeaderboardLogIn, social, "Init");
        Button(social.endScreenLeaderboardLoggedIn, social, "ToLeaderboard");
        Button(Obj("leaderboardButton", MenuHolder.transform), social, "ToLeaderboard");
        Button(Obj("achievementsButton", MenuHolder.transform), social, "ToAchievement");
        // The audio and music symbols are components that Fill created on their own objects, so
        // each button is the symbol's object. The menu symbol and the welcome-screen symbol call
        // the same method.
        Button(settings.settingsAudioSymbol.gameObject, settings, "AudioOnOff");
        Button(settings.tutorialAudioSymbol.gameObject, settings, "AudioOnOff");
        Button(settings.settingsMusicSymbol.gameObject, settings, "MusicOnOff");
        Button(settings.tutorialMusicSymbol.gameObject, settings, "MusicOnOff");
        // The menu's language buttons pass "false", while the welcome-screen ones pass "true".
        // Press matches the typed argument as text, so "press SettingsTranslator.SetEnglish false"
        // picks this button, and Convert.ChangeType turns "false" into the method's parameter type
        // before the call.
        Button(Obj("settingsEnglish", MenuHolder.transform), settings, "SetEnglish", "false");
        Button(Obj("settingsFinnish", MenuHolder.transform), settings, "SetFinnish", "false");

        // Besides GameManager, this also runs Fill on WeaponManager, so weapon fields that
        // BuildWeapons did not set get their objects only here.
        BuildGameManager(characters, weapons);

        // This is called only after every object, field and button above is in place.
        Engine.Begin();
        // The first frames pass before the player can touch anything: the services answer in them.
        Engine.Frame();
        Engine.Frame();
    }

    // ---------------------------------------------------------------- UI screens

    static void BuildScreens()
    {
        // Ui has no parent; the Canvas on it is the one that QuickMenuScript is given.
        Ui = Obj("UI", null);
        Canvas = Add<Canvas>(Ui);
        // Only the menu, level and currency holders start active; every other screen starts
        // inactive.
        MenuHolder = Page("menuHolder", true);
        LevelHolder = Page("levelHolder", true);
        CurrencyHolder = Page("currencyHolder", true);
        IngameHolder = Page("ingameHolder", false);
        WelcomeScreen = Page("welcomeScreen", false);
        TutorialHolder = Page("tutorialMasterHolder", false);
        EndScreen = Page("endScreen", false);
        PurchaseScreen = Page("purchaseScreen", false);
        ShopScreen = Page("shopScreen", false);
        WeaponMenu = Page("weaponSelectionMenu", false);
        ItemMenu = Page("itemSelectionMenu", false);
        CharacterMenu = Page("characterSelectionMenu", false);
        ProgressMenu = Page("progressSelectionMenu", false);
        UnlockScreen = Page("unlockPathScreen", false);
        ChestScreen = Page("chestScreen", false);
        // Each of these screens gets an open button on MenuHolder and a close button on itself,
        // and both call GameObject.SetActive. For example, "press weaponSelectionMenu.SetActive
        // true" matches both buttons by the screen's name; the argument "true" leaves only the
        // open button, which is active because MenuHolder starts active.
        foreach (var screen in new[] { WeaponMenu, ItemMenu, CharacterMenu, ProgressMenu, ShopScreen })
        {
            ScreenButtons(screen);
        }
        // The purchase screen gets only its close button here; its buy button is added in
        // BuildShop.
        Button(Obj("purchaseScreenCloseButton", PurchaseScreen.transform), PurchaseScreen, "SetActive", "false");

        // The sticks: lower left (movement) and lower right (aiming).
        MoveStick = Stick("MoveStick", Obj("ingameCanvasMoveStick", IngameHolder.transform), 250);
        // The sticks sit at x 250 and 1670, the same x values as the tutorial's stick flashes.
        MoveStick.movementStick = true;
        AimStick = Stick("AimStick", Obj("ingameCanvasAimStick", IngameHolder.transform), 1670);
        AimStick.shootingStick = true;
    }

    /// <summary>
    /// Screens are direct children of Ui, which is what Program's screen command reads; open sets
    /// activeSelf.
    /// </summary>
    static GameObject Page(string name, bool open)
    {
        var go = Obj(name, Ui.transform);
        go.SetActive(open);
        return go;
    }

    /// <summary>
    /// The VirtualJoystick and its 300 by 300 background Image share one object at (x, 250) under
    /// the holder, with the knob as a child. Program's move command offsets from the background's
    /// position by X and Y times half that size. With all parents at the origin, "move 1 0" touches
    /// (250 + 150, 250) = (400, 250).
    /// </summary>
    static VirtualJoystick Stick(string name, GameObject holder, float x)
    {
        var background = Obj(name, holder.transform, x, 250);
        var stick = Add<VirtualJoystick>(background);
        stick.backgroundImage = Add<Image>(background);
        stick.backgroundImage.rectTransform.sizeDelta = new Vector2(300, 300);
        stick.joystickImage = Add<Image>(Obj(name + "Knob", background.transform));
        return stick;
    }

    // ---------------------------------------------------------------- player

    static void BuildPlayer()
    {
        // Player has a body collider of radius 0.5 and the "Player" tag; enemies use the same 0.5
        // radius.
        Player = Obj("Player", World.transform);
        Player.tag = "Player";
        Add<CircleCollider2D>(Player).radius = 0.5f;
        var player = Add<PlayerScript>(Player);

        // The reach collider homes loot in; it is its own object so enemy ammo only hits the player collider.
        PlayerReach = Obj("PlayerReach", Player.transform);
        PlayerReach.tag = "PlayerReach";
        // The reach radius of 3 is six times the body's radius.
        Add<CircleCollider2D>(PlayerReach).radius = 3;

        PlayerGraphics = Obj("PlayerGraphics", Player.transform);
        // The barrel sits 0.8 above the graphics' origin, the same offset as an enemy's barrel.
        PlayerBarrel = Obj("PlayerBarrel", PlayerGraphics.transform, 0, 0.8f);
        // The renderers are listed in this fixed order; CharacterManager later gets some of these
        // same renderers through PlayerPart.
        player.playerSrs = new List<SpriteRenderer>();
        foreach (string part in new[] { "PlayerBody", "PlayerHead", "PlayerPistolRightHand", "PlayerPistolLeftHand",
            "PlayerSmgRightHand", "PlayerSmgLeftHand", "PlayerLeg1", "PlayerLeg2" })
        {
            player.playerSrs.Add(Add<SpriteRenderer>(Obj(part, PlayerGraphics.transform)));
        }
        // Find, which searches only direct children, looks these names up later:
        // PlayerGrenadeHands and PlayerRun under PlayerGraphics, and PlayerFeet and
        // PlayerRangeCircle under Player itself.
        Add<Animator>(Obj("PlayerGrenadeHands", PlayerGraphics.transform));
        Add<Animator>(Obj("PlayerRun", PlayerGraphics.transform));
        Add<Animator>(Obj("PlayerFeet", Player.transform));
        Add<SpriteRenderer>(Obj("PlayerRangeCircle", Player.transform));
    }

    /// <summary>
    /// Returns the SpriteRenderer of a direct child of PlayerGraphics. A name that BuildPlayer did
    /// not make gives null from Find, and calling GetComponent on that null throws.
    /// </summary>
    static SpriteRenderer PlayerPart(string name)
    {
        return Find(PlayerGraphics.transform, name).GetComponent<SpriteRenderer>();
    }

    // ---------------------------------------------------------------- map 0 and the world

    static void BuildMap(MapManager maps)
    {
        // Map0 is both the map's own object and, further down, map0masterHolder.
        Map0 = Obj("Map0", World.transform);
        var map = Add<MapScript>(Map0);
        // The player spawn point is the map's origin.
        map.playerSpawnPointHolder = Obj("PlayerSpawnPoint", Map0.transform, 0, 0);
        map.enemySpawnPointsHolder = Obj("EnemySpawnPoints", Map0.transform);
        // Eight enemy spawn points lie on a circle of radius 30, 45 degrees apart. For example, i
        // = 2 gives an angle of pi/2 and so (0, 30), up to float rounding.
        for (int i = 0; i < 8; i++)
        {
            float a = i * Mathf.PI / 4;
            Obj("EnemySpawnPoint" + i, map.enemySpawnPointsHolder.transform, 30 * Mathf.Cos(a), 30 * Mathf.Sin(a));
        }
        ExitsHolder = map.exitPointsHolder = Obj("Exits", Map0.transform);
        // The four exits are the map's corners. Enemies take them by child index, so Exit0 is
        // (-55, -55) and Exit3 is (55, 85).
        float[,] exits = { { -55, -55 }, { 55, -55 }, { -55, 85 }, { 55, 85 } };
        for (int i = 0; i < 4; i++)
        {
            var exit = Obj("Exit" + i, ExitsHolder.transform, exits[i, 0], exits[i, 1]);
            exit.tag = "Exit";
            Add<BoxCollider2D>(exit).size = new Vector2(4, 4);
        }
        map.crateSpawnPositionsHolder = Obj("CrateSpawnPositions", Map0.transform);
        // Three crate spawn positions sit 15 units east, west and north of the origin.
        Obj("CrateSpawnPosition0", map.crateSpawnPositionsHolder.transform, 15, 0);
        Obj("CrateSpawnPosition1", map.crateSpawnPositionsHolder.transform, -15, 0);
        Obj("CrateSpawnPosition2", map.crateSpawnPositionsHolder.transform, 0, 15);

        // 13 blocks (door numbers 0..12) north of the spawn, each holding its gateway 8 units south of it, so an
        // opened block hidden at launch takes its gateway with it.
        maps.map0blocksHolder = Obj("Map0Blocks", Map0.transform);
        maps.map0gateWayHolders = new List<GameObject>();
        for (int d = 0; d < 13; d++)
        {
            // Blocks come five to a row, 22 apart, with rows 20 apart. For example, d = 7 gives x
            // = -44 + 22 * 2 = 0 and y = 30 + 20 * 1 = 50, so door 7's gate is at (0, 42). Door
            // tiers repeat 1 to 5 along each row.
            float x = -44 + 22 * (d % 5), y = 30 + 20 * (d / 5);
            var block = Obj("Block" + d, maps.map0blocksHolder.transform, x, y);
            Add<Animation>(block);
            var wall = Obj("Block" + d + "Wall", block.transform);
            Add<BoxCollider2D>(wall).size = new Vector2(10, 2);
            // Each block's wall is a 10 by 2 box with a 2 by 10 box as its child, so hiding the
            // wall hides both.
            Add<BoxCollider2D>(Obj("Block" + d + "SubWall", wall.transform)).size = new Vector2(2, 10);

            var gate = Obj("Gate" + d, block.transform, 0, -8);
            // The gate's "HasKey" child is made before the gate's MapDoorScript is added.
            Obj("Gate" + d + "HasKey", gate.transform);
            var door = Add<MapDoorScript>(gate);
            door.doorNumber = d;
            door.doorTier = 1 + d % 5;
            Add<CircleCollider2D>(gate).radius = 2;
            // Gates are added in door order, so map0gateWayHolders[d] is door d's gate.
            maps.map0gateWayHolders.Add(gate);
        }

        // Three silo marks stand in a row at y -15 and x -30, 0 and 30. Each is a loot object
        // flagged as a silo mark, with loot type "Diamond".
        maps.map0siloMarksHolder = Obj("Map0SiloMarks", Map0.transform);
        for (int i = 0; i < 3; i++)
        {
            var mark = LootObject("SiloMark" + i, maps.map0siloMarksHolder.transform, -30 + 30 * i, -15);
            mark.siloMark = true;
            mark.lootType = "Diamond";
        }

        maps.map0masterHolder = Map0;
        // Map 1's master, blocks and silo-mark holders exist but stay empty.
        maps.map1masterHolder = Obj("Map1", World.transform);
        maps.map1blocksHolder = Obj("Map1Blocks", maps.map1masterHolder.transform);
        maps.map1siloMarksHolder = Obj("Map1SiloMarks", maps.map1masterHolder.transform);
        // The AstarPath component sits on its own object under World.
        maps.path = Add<AstarPath>(Obj("AstarPath", World.transform));
        // The "current" holders point at map 0's exits and crate positions.
        maps.currentAllExitsHolder = ExitsHolder;
        maps.currentCrateSpawnPositionsHolder = map.crateSpawnPositionsHolder;

        // Trees (the last in area 0, which door 0 or 2 opens), a bird on the first, a bush, a car and two buildings.
        TreesHolder = maps.currentAllTreesHolder = Obj("Trees", Map0.transform);
        // Tree4, at (0, 36), is area 0's tree; the other trees get area -1.
        float[,] trees = { { 10, 10 }, { 14, 12 }, { -12, 8 }, { -16, 10 }, { 0, 36 } };
        for (int i = 0; i < 5; i++)
        {
            var go = Obj("Tree" + i, TreesHolder.transform, trees[i, 0], trees[i, 1]);
            Add<Animation>(go);
            var tree = Add<TreeScript>(go);
            tree.treeTop = Obj("Tree" + i + "Top", go.transform);
            tree.treeAreaNumber = i == 4 ? 0 : -1;
        }
        var birds = Obj("Birds", Map0.transform);
        Add<BirdsScript>(birds);
        // The bird starts at (10, 10), which is Tree0's position, and its current tree and tree
        // top are Tree0's.
        var birdGo = Obj("Bird", birds.transform, 10, 10);
        birdGo.tag = "Bird";
        var bird = Add<BirdScript>(birdGo);
        bird.birdCol = Add<CircleCollider2D>(birdGo);
        bird.birdAnimator = Add<Animator>(birdGo);
        bird.currentTree = TreesHolder.transform.GetChild(0).gameObject;
        bird.currentTreeTop = bird.currentTree.GetComponent<TreeScript>().treeTop;

        var bush = Obj("Bush", Map0.transform, 8, -8);
        bush.tag = "Bush";
        Add<Animator>(bush);
        Add<CircleCollider2D>(bush).radius = 1.5f;
        Add<BushScript>(bush);

        var car = Obj("Car", Map0.transform, -10, -10);
        // The car is tagged "EnviTire", and its alarm Animation sits on a child object.
        car.tag = "EnviTire";
        Add<BoxCollider2D>(car).size = new Vector2(2, 4);
        Add<CarScript>(car).alarm = Add<Animation>(Obj("CarAlarm", car.transform));

        // The two buildings sit 25 units east or west and 15 units north or south of the origin.
        Building("Castle", 25, -15);
        Building("House", -25, 15);
    }

    // A doorway on the south and north sides, each with its entry point inside and its exit point outside, so
    // leaving either way crosses an exit last.
    static void Building(string name, float x, float y)
    {
        // For Castle at (25, -15), the entries are at y -18 and -12 and the exits at y -20 and
        // -10. Each name is used twice, so Program's where command prints two lines for "where
        // CastleEntry".
        var go = Obj(name, Map0.transform, x, y);
        var building = Add<BuildingScript>(go);
        building.buildingIdentifier = name;
        building.roofAnimator = Add<Animator>(Obj(name + "Roof", go.transform));
        foreach (float side in new[] { -1f, 1f })
        {
            BuildingPoint(name + "Entry", "BuildingEntry", go, 3 * side);
            BuildingPoint(name + "Exit", "BuildingExit", go, 5 * side);
        }
    }

    /// <summary>
    /// Each point is a 2 by 1 box with the given tag, and its BuildingEntryPoint stores the
    /// building object it belongs to.
    /// </summary>
    static void BuildingPoint(string name, string tag, GameObject building, float dy)
    {
        var go = Obj(name, building.transform, 0, dy);
        go.tag = tag;
        Add<BoxCollider2D>(go).size = new Vector2(2, 1);
        Add<BuildingEntryPoint>(go).buildingOfThisPoint = building;
    }

    /// <summary>
    /// The silo marks and the loot pool both use this. It reads Player, so it must run after
    /// BuildPlayer. Fill runs after the colours are set and puts the remaining fields' objects
    /// under the loot object itself.
    /// </summary>
    static LootObjectScript LootObject(string name, Transform parent, float x, float y)
    {
        var go = Obj(name, parent, x, y);
        var lootObject = Add<LootObjectScript>(go);
        Add<CircleCollider2D>(go).radius = 0.5f;
        lootObject.playerHolder = Player;
        lootObject.commonColor = Color.white;
        lootObject.rareColor = Color.blue;
        lootObject.epicColor = Color.magenta;
        lootObject.legendaryColor = Color.yellow;
        Fill(lootObject, go);
        return lootObject;
    }

    // ---------------------------------------------------------------- pools

    static void BuildPools(LootManager loot, MineManager mines, GrenadeManager grenades, DamageTexts damageTexts)
    {
        // As much ammo as can fly at once (a shot lasts its flight and 0.7 s): the fastest weapon's stream (about 25),
        // three shots from each of the 20 pooled enemies (60), a burst of 10 from each of the 10 mines the quick menu
        // allows (100) and a grenade's (10).
        AmmoPool = Obj("AmmoPool", World.transform);
        // The shot counts in the comment above add up to 25 + 60 + 100 + 10 = 195, which fits
        // within the 200 made here.
        for (int i = 0; i < 200; i++)
        {
            var go = Obj("Ammo", AmmoPool.transform);
            var ammo = Add<AmmoScript>(go);
            ammo.circleCol = Add<CircleCollider2D>(go);
            ammo.circleCol.radius = 0.2f;
            ammo.ammoGraphics = Obj("AmmoGraphics", go.transform);
            ammo.ammoSr = Add<SpriteRenderer>(ammo.ammoGraphics);
            ammo.playerAmmoColor = Color.yellow;
            ammo.enemyAmmoColor = Color.red;
            // Fill runs before deactivation, so the objects it creates are children of the ammo
            // and hide with it.
            Fill(ammo, go);
            go.SetActive(false);
        }

        // Each enemy sits in its own entry, next to its health bar holder. The entry is what gets
        // deactivated, so both start hidden.
        EnemyPool = Obj("EnemyPool", World.transform);
        for (int i = 0; i < 20; i++)
        {
            var entry = Obj("EnemyEntry" + i, EnemyPool.transform);
            var go = Obj("Enemy", entry.transform);
            go.tag = "Enemy";
            Add<CircleCollider2D>(go).radius = 0.5f;
            // An enemy that reaches the player stops where their bodies (0.5 each) meet.
            Add<AIPath>(go).endReachedDistance = 1;
            var enemy = Add<EnemyScript>(go);
            enemy.playerHolder = Player;
            enemy.pathfinderHolder = go;
            // The exit points follow child order: exitPoint is Exit0 at (-55, -55), and exitPoint4
            // is Exit3 at (55, 85).
            enemy.exitPoint = ExitsHolder.transform.GetChild(0).gameObject;
            enemy.exitPoint2 = ExitsHolder.transform.GetChild(1).gameObject;
            enemy.exitPoint3 = ExitsHolder.transform.GetChild(2).gameObject;
            enemy.exitPoint4 = ExitsHolder.transform.GetChild(3).gameObject;
            // The point in front is 1 unit ahead along the enemy's local y, and the barrel is 0.8
            // ahead, as on the player.
            enemy.inFrontOfEnemy = Obj("InFrontOfEnemy", go.transform, 0, 1);
            enemy.enemyBarrel = Obj("EnemyBarrel", go.transform, 0, 0.8f);
            // The shooter and pathfinder holders are the enemy object itself, which also carries
            // the AIPath.
            enemy.enemyShooter = go;
            enemy.enemyGraphics = Obj("EnemyGraphics", go.transform);
            enemy.enemySr = Add<SpriteRenderer>(enemy.enemyGraphics);
            enemy.enemyRunAnimator = Add<Animator>(enemy.enemyGraphics);
            var hand = Obj("EnemyHand", enemy.enemyGraphics.transform);
            enemy.enemyHandSr = Add<SpriteRenderer>(hand);
            enemy.enemyHandAnimator = Add<Animator>(hand);
            enemy.healthBarHolder = Obj("EnemyHealthBarHolder", entry.transform);
            enemy.healthBar = Obj("EnemyHealthBar", enemy.healthBarHolder.transform);
            enemy.healthBarSr = Add<SpriteRenderer>(enemy.healthBar);
            enemy.healthGreen = Color.green;
            enemy.healthYellow = Color.yellow;
            enemy.healthOrange = new Color(1, 0.5f, 0);
            enemy.healthRed = Color.red;
            Fill(enemy, go);
            entry.SetActive(false);
        }

        // Fifty loot objects, all at the pool's origin and inactive; the pool is also the
        // LootManager's in-game loot holder.
        LootPool = loot.ingameLootHolder = Obj("LootPool", World.transform);
        for (int i = 0; i < 50; i++)
        {
            LootObject("Loot", LootPool.transform, 0, 0).gameObject.SetActive(false);
        }

        // There is a single air drop: a crate, then the drop with its range child and a collider
        // of radius 1. The crate starts hidden.
        AirDrops = loot.airDropsHolder = Obj("AirDrops", World.transform);
        var crate = Obj("AirDropCrate", AirDrops.transform);
        var drop = Obj("AirDrop", crate.transform);
        Add<AirDropScript>(drop).range = Obj("AirDropRange", drop.transform);
        Add<CircleCollider2D>(drop).radius = 1;
        crate.SetActive(false);

        MinePool = mines.mineHolder = Obj("MinePool", World.transform);
        // Twelve mines, each with a collider of radius 1, are filled and then hidden.
        for (int i = 0; i < 12; i++)
        {
            var go = Obj("Mine", MinePool.transform);
            Add<CircleCollider2D>(go).radius = 1;
            Fill(Add<MineScript>(go), go);
            go.SetActive(false);
        }

        GrenadePool = grenades.grenadeHolder = Obj("GrenadePool", World.transform);
        // Five grenades; each one stores PlayerGraphics.
        for (int i = 0; i < 5; i++)
        {
            var go = Obj("Grenade", GrenadePool.transform);
            Add<CircleCollider2D>(go).radius = 0.3f;
            var grenade = Add<GrenadeScript>(go);
            grenade.playerGraphicsHolder = PlayerGraphics;
            Fill(grenade, go);
            go.SetActive(false);
        }

        DamageTextPool = damageTexts.textHolder = Obj("DamageTextPool", World.transform);
        // There is one damage text, hidden. Its child carries a TextMesh and a Renderer, as Fill
        // also gives every TextMesh it creates.
        var text = Obj("DamageText", DamageTextPool.transform);
        var mesh = Obj("DamageTextMesh", text.transform);
        Add<TextMesh>(mesh);
        Add<Renderer>(mesh);
        text.SetActive(false);
        // These are the four damage-text colours: normal, critical, self damage and self heal.
        damageTexts.normalHitColor = Color.white;
        damageTexts.criticalHitColor = Color.yellow;
        damageTexts.selfDamageColor = Color.red;
        damageTexts.selfHealColor = Color.green;
    }

    // ---------------------------------------------------------------- tutorial

    static void BuildTutorial(TutorialManager tutorial, SettingsTranslator settings)
    {
        // Fifteen phase names, in order from "Start" to "Finish".
        tutorial.tutorialPhaseStrings = new List<string> { "Start", "Language", "Play", "Movement", "Target1",
            "Target2", "Aim", "Shoot", "Dummy1", "Dummy2", "Dummy3", "Loot", "Heal", "Dash", "Finish" };

        tutorial.welcomeScreen = WelcomeScreen;
        // The play object starts inactive inside the inactive welcome screen. Until both are
        // shown, "press TutorialManager.PressPlayOnWelcomeScreen" answers that the button is not
        // on screen.
        tutorial.welcomeScreenPlayObject = Obj("welcomeScreenPlayObject", WelcomeScreen.transform, 960, 300);
        tutorial.welcomeScreenPlayObject.SetActive(false);
        // The language balls sit 200 pixels left and right of x 960, each with its caption 80
        // pixels below.
        settings.welcomeEnglishBallAnimator = Add<Animator>(Obj("welcomeEnglishBall", WelcomeScreen.transform, 760, 540));
        settings.welcomeFinnishBallAnimator = Add<Animator>(Obj("welcomeFinnishBall", WelcomeScreen.transform, 1160, 540));
        settings.offColor = Grey;
        // Captions give Program's screen command text to read, such as "welcomeTitle: WELCOME!".
        Caption("welcomeTitle", WelcomeScreen, 960, 800, "WELCOME!");
        Caption("welcomeEnglish", settings.welcomeEnglishBallAnimator.gameObject, 0, -80, "English");
        Caption("welcomeFinnish", settings.welcomeFinnishBallAnimator.gameObject, 0, -80, "Suomi");
        Caption("welcomePlay", tutorial.welcomeScreenPlayObject, 0, 0, "PLAY");
        Button(tutorial.welcomeScreenPlayObject, tutorial, "PressPlayOnWelcomeScreen");
        // The welcome-screen language buttons pass "true" and the menu's pass "false"; Press tells
        // them apart by that argument.
        Button(settings.welcomeEnglishBallAnimator.gameObject, settings, "SetEnglish", "true");
        Button(settings.welcomeFinnishBallAnimator.gameObject, settings, "SetFinnish", "true");

        tutorial.tutorialMasterHolder = TutorialHolder;
        // The tutorial message Text carries its own Animation.
        tutorial.tutorialMessageText = Add<Text>(Obj("tutorialMessageText", TutorialHolder.transform, 960, 900));
        tutorial.tutorialMessageAnim = Add<Animation>(tutorial.tutorialMessageText.gameObject);
        tutorial.tutorialShadowAnimator = Add<Animator>(Obj("tutorialShadow", TutorialHolder.transform));
        tutorial.swipeAlphaAnimator = Add<Animator>(Obj("swipeGuide", TutorialHolder.transform));
        tutorial.doubleTapAlphaAnimator = Add<Animator>(Obj("doubleTapGuide", TutorialHolder.transform));
        // The stick flashes start hidden, at the same positions as the sticks.
        tutorial.movementStickFlash = Obj("movementStickFlash", TutorialHolder.transform, 250, 250);
        tutorial.shootingStickFlash = Obj("shootingStickFlash", TutorialHolder.transform, 1670, 250);
        tutorial.movementStickFlash.SetActive(false);
        tutorial.shootingStickFlash.SetActive(false);

        // These are the stick holders, not the stick objects, so hiding one hides both the
        // background and the knob.
        tutorial.ingameCanvasMoveStick = MoveStick.transform.parent.gameObject;
        tutorial.ingameCanvasAimStick = AimStick.transform.parent.gameObject;
        // BuildWeapons finds this object by its name under IngameHolder.
        tutorial.ingameCanvasWeapons = Obj("ingameCanvasWeapons", IngameHolder.transform);
        tutorial.ingameCanvasPlayerInfo = Obj("ingameCanvasPlayerInfo", IngameHolder.transform);
        tutorial.roundProgressHolder = Obj("roundProgressHolder", IngameHolder.transform);

        // The tutorial's world, south of the map's spawn: the targets lie on the way, the dummies within a pistol
        // shot of the second target.
        var stuff = tutorial.tutorialWorldStuffHolder = Obj("TutorialWorld", World.transform);
        // The spawn is at (0, -40), and the targets are at (0, -35), (5, -35) and (0, -45). The
        // dummies are 4 to about 4.24 units from target 2: for example, dummy 2 at (8, -32) is
        // sqrt(3² + 3²) away, inside the pistol's range of 6.
        tutorial.spawnPointHolder = Obj("TutorialSpawnPoint", stuff.transform, 0, -40);
        tutorial.tutorialCar = Obj("TutorialCar", stuff.transform, 8, -44);
        tutorial.moveTarget1holder = MoveTarget(1, stuff, 0, -35, out tutorial.moveTarget1animator);
        tutorial.moveTarget2holder = MoveTarget(2, stuff, 5, -35, out tutorial.moveTarget2animator);
        tutorial.moveTarget3holder = MoveTarget(3, stuff, 0, -45, out tutorial.moveTarget3animator);
        tutorial.targetDummy1holder = Dummy(1, stuff, 5, -31, out tutorial.targetDummy1animator,
            out tutorial.targetDummy1spinAnim, out tutorial.targetDummy1healthBar, out tutorial.targetDummy1healthBarSr);
        tutorial.targetDummy2holder = Dummy(2, stuff, 8, -32, out tutorial.targetDummy2animator,
            out tutorial.targetDummy2spinAnim, out tutorial.targetDummy2healthBar, out tutorial.targetDummy2healthBarSr);
        tutorial.targetDummy3holder = Dummy(3, stuff, 2, -32, out tutorial.targetDummy3animator,
            out tutorial.targetDummy3spinAnim, out tutorial.targetDummy3healthBar, out tutorial.targetDummy3healthBarSr);
        // The whole tutorial world starts hidden, and so does each target and dummy holder in it.
        stuff.SetActive(false);
        // Fill runs after every hand-set field, so only the remaining fields get objects, under
        // TutorialHolder.
        Fill(tutorial, TutorialHolder);
    }

    /// <summary>
    /// The holder is placed and then hidden. The target child carries the script, a collider of
    /// radius 1.5 and the animator handed back through animator.
    /// </summary>
    static GameObject MoveTarget(int number, GameObject parent, float x, float y, out Animator animator)
    {
        var holder = Obj("MoveTarget" + number + "Holder", parent.transform, x, y);
        var target = Obj("MoveTarget" + number, holder.transform);
        Add<MoveTargetScript>(target).moveTargetNumber = number;
        Add<CircleCollider2D>(target).radius = 1.5f;
        animator = Add<Animator>(target);
        holder.SetActive(false);
        return holder;
    }

    /// <summary>
    /// The dummy and its health bar are siblings under the holder, with the bar 1.2 above. The
    /// dummy is tagged "EnviDummy", and the holder starts hidden.
    /// </summary>
    static GameObject Dummy(int number, GameObject parent, float x, float y, out Animator animator, out Animation spin,
        out GameObject healthBar, out SpriteRenderer healthBarSr)
    {
        var holder = Obj("TargetDummy" + number + "Holder", parent.transform, x, y);
        var dummy = Obj("TargetDummy" + number, holder.transform);
        dummy.tag = "EnviDummy";
        Add<DummyScript>(dummy).targetDummyNumber = number;
        Add<CircleCollider2D>(dummy).radius = 0.7f;
        animator = Add<Animator>(dummy);
        spin = Add<Animation>(dummy);
        healthBar = Obj("TargetDummy" + number + "HealthBar", holder.transform, 0, 1.2f);
        healthBarSr = Add<SpriteRenderer>(healthBar);
        holder.SetActive(false);
        return holder;
    }

    // ---------------------------------------------------------------- managers

    static void BuildAudio(AudioManager audio)
    {
        // Weapons + 1 gives seven weapon sounds, weaponSound0 to weaponSound6; the other lists get
        // fixed counts.
        audio.weaponSounds = Clips("weaponSound", Weapons + 1);
        audio.enemyWeaponSounds = Clips("enemyWeaponSound", 5);
        audio.bossWeaponSounds = Clips("bossWeaponSound", 5);
        audio.dashSwooshes = Clips("dashSwoosh", 2);
        audio.parachuteSounds = Clips("parachuteSound", 2);
        audio.ambientSounds = Clips("ambientSound", 2);
        audio.bushEnters = Clips("bushEnter", 2);
        audio.uniqueDropHuhs = Clips("uniqueDropHuh", 2);
        // Fill runs last, so the clips set above are kept.
        Fill(audio, audio.gameObject);
    }

    static void BuildWeapons(WeaponManager weapons)
    {
        // Each weapon entry gets Texts at children 0 and 1 and an Image at child 2; Badge then
        // adds the "new" badge as child 3.
        WeaponScrollRect = weapons.weaponSelectionScrollRect = Add<ScrollRect>(Obj("WeaponScrollRect", WeaponMenu.transform, 0, 540));
        weapons.weaponListContentHolder = Content(WeaponScrollRect, "WeaponList");
        for (int i = 0; i < Weapons; i++)
        {
            var entry = Entry("WeaponEntry" + i, weapons.weaponListContentHolder);
            entry.thisElementHasWeapon = true;
            Add<Text>(At(entry.transform, 0));
            Add<Text>(At(entry.transform, 1));
            Add<Image>(At(entry.transform, 2));
            Badge(entry);
        }
        // Four menu slot buttons sit at x 840, 1080, 1320 and 1560, and each passes its slot
        // number as text, e.g. "press WeaponManager.PressedWeaponSlot 2". Button returns the
        // object, so the slot's Text goes on that same object.
        for (int i = 1; i <= 4; i++)
        {
            weapons.menuWeaponSlotTexts.Add(Add<Text>(Button(Obj("menuWeaponSlot" + i, WeaponMenu.transform, 600 + 240 * i, 150),
                weapons, "PressedWeaponSlot", i.ToString())));
        }
        // Six UI sprites, one per weapon.
        weapons.weaponUiSprites = Sprites("weaponUiSprite", Weapons);
        // This is found by name among PlayerGraphics' direct children.
        weapons.grenadeHands = Find(PlayerGraphics.transform, "PlayerGrenadeHands").gameObject;

        // Inspector data, one entry per weapon list entry; weapon 0 (the pistol) fires on release.
        weapons.weaponNames.AddRange(new[] { "PISTOL", "SMG", "SHOTGUN", "RIFLE", "MINIGUN", "SNIPER" });
        // These lists run in parallel by weapon index. For example, index 1, the SMG, does 1
        // damage at range 5, with 0.1 s between shots and automatic fire.
        weapons.weaponDamages.AddRange(new[] { 2, 1, 3, 3, 1, 6 });
        weapons.weaponRanges.AddRange(new[] { 6f, 5f, 3.5f, 8f, 5f, 12f });
        weapons.weaponBulletSpeeds.AddRange(new[] { 12f, 14f, 10f, 16f, 14f, 20f });
        weapons.weaponTimesBetweenShots.AddRange(new[] { 0.3f, 0.1f, 0.7f, 0.4f, 0.05f, 1f });
        weapons.weaponFireRateTypes.AddRange(new[] { WeaponManager.WeaponFireRate.SemiAutomatic,
            WeaponManager.WeaponFireRate.Automatic, WeaponManager.WeaponFireRate.SemiAutomatic,
            WeaponManager.WeaponFireRate.SemiAutomatic, WeaponManager.WeaponFireRate.Automatic,
            WeaponManager.WeaponFireRate.SemiAutomatic });
        weapons.weaponCriticals.AddRange(new[] { 5f, 5f, 10f, 10f, 2f, 25f });
        weapons.weaponMaxAmmo.AddRange(new[] { 999, 120, 24, 60, 300, 15 });
        // The special weapon's stats are single values, not lists.
        weapons.specialWeaponDamage = 2;
        weapons.specialWeaponRange = 7;
        weapons.specialWeaponBulletSpeed = 16;
        weapons.specialWeaponTimeBetweenShots = 0.05f;
        weapons.specialWeaponCritical = 5;

        // Four in-game slot buttons are stacked at x 1400, from y 450 to 750 in steps of 100, each
        // carrying the Animator that WeaponManager keeps.
        var slots = Find(IngameHolder.transform, "ingameCanvasWeapons");
        weapons.ingameWeaponSlot1animator = Add<Animator>(Button(Obj("ingameWeaponSlot1", slots, 1400, 450), weapons, "ChooseWeapon1"));
        weapons.ingameWeaponSlot2animator = Add<Animator>(Button(Obj("ingameWeaponSlot2", slots, 1400, 550), weapons, "ChooseWeapon2"));
        weapons.ingameWeaponSlot3animator = Add<Animator>(Button(Obj("ingameWeaponSlot3", slots, 1400, 650), weapons, "ChooseWeapon3"));
        weapons.ingameWeaponSlot4animator = Add<Animator>(Button(Obj("ingameWeaponSlot4", slots, 1400, 750), weapons, "ChooseWeapon4"));
        weapons.ingameAmmoText = Add<Text>(Obj("ingameAmmoText", slots, 1670, 450));
    }

    static void BuildItems(ItemManager items)
    {
        // Each entry has one child 0 that holds the parts. At makes any missing children on the
        // way, so the Text at 0/3/1 also creates an empty 0/3/0.
        ItemScrollRect = Add<ScrollRect>(Obj("ItemScrollRect", ItemMenu.transform, 0, 540));
        items.itemListContentHolder = Content(ItemScrollRect, "ItemList");
        for (int s = 0; s < Items; s++)
        {
            var entry = Entry("ItemEntry" + s, items.itemListContentHolder);
            entry.thisElementHasItem = true;
            var t = entry.transform;
            Add<Image>(At(t, 0, 0));
            Add<Text>(At(t, 0, 1));
            Add<Image>(At(t, 0, 2));
            Add<Text>(At(t, 0, 3, 1));
            Add<Text>(At(t, 0, 3, 2));
            Add<Text>(At(t, 0, 3, 3));
            Add<Text>(At(t, 0, 4, 1));
            Add<Text>(At(t, 0, 4, 2));
            Add<Image>(At(t, 0, 4, 3));
            Badge(entry);
        }

        // The 4 arsenal layouts on the menu: layout k shows k slots; slot j's Image of every layout is in the
        // itemSlot<j>itemImages list.
        var slotLists = new[] { items.itemSlot1itemImages, items.itemSlot2itemImages, items.itemSlot3itemImages,
            items.itemSlot4itemImages };
        // Layout k has k slots, 115 pixels apart, and every layout sits at (1500, 700). Slot j is
        // added to list j in every layout that has it, so itemSlot1itemImages ends up with four
        // Images and itemSlot4itemImages with one.
        var layouts = new GameObject[4];
        for (int k = 1; k <= 4; k++)
        {
            layouts[k - 1] = Obj("menuItemArsenal" + k + "slots", MenuHolder.transform, 1500, 700);
            for (int j = 1; j <= k; j++)
            {
                var slot = Obj("menuItemArsenal" + k + "Slot" + j, layouts[k - 1].transform, 115 * (j - 1), 0);
                Add<Animation>(slot);
                slotLists[j - 1].Add(Add<Image>(slot));
            }
        }
        items.menuItemArsenal1slots = layouts[0];
        items.menuItemArsenal2slots = layouts[1];
        items.menuItemArsenal3slots = layouts[2];
        items.menuItemArsenal4slots = layouts[3];

        items.itemOwnedColor = Color.white;
        items.itemLockedColor = Grey;
        items.activeColor = Color.green;
        items.notActiveColor = Color.white;
        items.itemSelectionColor1 = Color.white;
        items.itemSelectionColor2 = Grey;
        // The menu's four slot buttons put the list's item in that slot; the slot chooser that a list entry opens
        // has its own four, shown by the slots owned, and a close button.
        for (int j = 1; j <= 4; j++)
        {
            // The menu slot buttons call SetItem1 to SetItem4 and sit at x 840 to 1560.
            Button(Obj("menuItemSlot" + j, ItemMenu.transform, 600 + 240 * j, 150), items, "SetItem" + j);
        }
        items.itemSelectorScreen = Obj("itemSelectorScreen", ItemMenu.transform);
        Add<Animator>(items.itemSelectorScreen);
        // Fill creates the selector's slot objects under itemSelectorScreen. The Button calls
        // below read those fields, so they follow Fill, and the screen is hidden only after
        // everything is in place.
        Fill(items, items.itemSelectorScreen);
        Button(items.itemSelectorItemSlot1, items, "ClickSlot1onItemSelector");
        Button(items.itemSelectorItemSlot2, items, "ClickSlot2onItemSelector");
        Button(items.itemSelectorItemSlot3, items, "ClickSlot3onItemSelector");
        Button(items.itemSelectorItemSlot4, items, "ClickSlot4onItemSelector");
        Button(Obj("itemSelectorCloseButton", items.itemSelectorScreen.transform), items, "CloseItemSelectorScreen");
        items.itemSelectorScreen.SetActive(false);

        // Inspector data: index 0 is "no item"; item n sits at list child n-1 and unlocks at round 2n, the last
        // instead after finding one silo mark.
        // Boost types are the ones the scripts ask for.
        items.itemNames.AddRange(new[] { "None", "Frost Charm", "Field Kit", "Shadow Cloak", "Sticky Pin", "Shock Pin", "Mine Kit" });
        // Each list has Items + 1 = 7 entries. For example, Shock Pin, at index 5, needs round 10
        // and sits at list child 4.
        items.itemDescriptions.AddRange(new[] { "", "Enemies move slower", "Medkits heal more", "Enemies notice you later",
            "Grenades slow enemies", "Grenades stun enemies", "Stronger mines" });
        items.itemBoostTypes.AddRange(new[] { "None", "EnemySlow", "Medkit", "Sneaky", "GrenadeSlow", "GrenadeStun", "MineBuff" });
        items.itemBoostAmounts.AddRange(new[] { 0f, 0.1f, 1f, 0.2f, 1f, 1f, 1f });
        // Seven sprites, itemSprite0 to itemSprite6, so index 0 gets one too.
        items.itemSprites.AddRange(Sprites("itemSprite", Items + 1));
        items.itemRoundRequirements.AddRange(new[] { 0, 2, 4, 6, 8, 10, 1 });
        items.itemRequirementTypes.AddRange(new[] { "Round", "Round", "Round", "Round", "Round", "Round", "Silo" });
    }

    static void BuildCharacters(CharacterManager characters)
    {
        // Three gear lists, head, body and leg, each handing back its content holder.
        characters.headScrollRect = GearList("Head", out characters.headGearListContentHolder);
        characters.bodyScrollRect = GearList("Body", out characters.bodyGearListContentHolder);
        characters.legScrollRect = GearList("Leg", out characters.legGearListContentHolder);

        characters.modifierListHolder = Obj("modifierListHolder", CharacterMenu.transform);
        // Each mark entry gets an Animator on child 1/0 and an Image on 1/0/1, then its badge.
        characters.modifierListContentHolder = Obj("MarkList", characters.modifierListHolder.transform, 0, 300);
        for (int i = 0; i < Marks; i++)
        {
            var entry = Entry("MarkEntry" + i, characters.modifierListContentHolder);
            entry.thisElementHasModifierMark = true;
            Add<Image>(At(AnimatorAt(entry.transform, 1, 0), 1));
            Badge(entry);
        }
        characters.modifierListHolder.SetActive(false);

        // These renderers are the same objects that sit in PlayerScript's playerSrs.
        characters.playerHeadSr = PlayerPart("PlayerHead");
        characters.playerPistolRightHandSr = PlayerPart("PlayerPistolRightHand");
        characters.playerPistolLeftHandSr = PlayerPart("PlayerPistolLeftHand");
        characters.playerSmgRightHandSr = PlayerPart("PlayerSmgRightHand");
        characters.playerSmgLeftHandSr = PlayerPart("PlayerSmgLeftHand");
        characters.playerLeg1sr = PlayerPart("PlayerLeg1");
        characters.playerLeg2sr = PlayerPart("PlayerLeg2");
        characters.defaultModifierColor = Color.white;
        characters.ownedMarkColor = Color.white;
        characters.equippedMarkColor = Color.green;
        characters.notOwnedMarkColor = Grey;
        characters.lockedModifierColor = Grey;
        characters.brokenModifierColor = Color.red;
        characters.damagedModifierColor = new Color(1, 0.5f, 0);
        characters.uncommonModifierColor = Color.green;
        characters.rareModifierColor = Color.blue;
        characters.epicModifierColor = Color.magenta;
        characters.legendaryModifierColor = Color.yellow;
        // Fill creates the three gear-type animators on their own objects under CharacterMenu. The
        // buttons below are those objects, so they must follow Fill.
        Fill(characters, CharacterMenu);
        Button(characters.gearTypeHeadSelectedForMarkingAnimator.gameObject, characters, "SelectHeadForMarking");
        Button(characters.gearTypeBodySelectedForMarkingAnimator.gameObject, characters, "SelectBodyForMarking");
        Button(characters.gearTypeLegSelectedForMarkingAnimator.gameObject, characters, "SelectLegForMarking");
        Button(Obj("modifierListCloseButton", characters.modifierListHolder.transform), characters, "CloseModifierList");

        // Inspector data: mark letters (a = none) with one mark per tier 1..5; gear lists by tier.
        int m = Marks + 1;
        // These are six parallel lists indexed by mark. For example, "c" is Sneaky, tier 2, named
        // Quiet, shown as "+10" and "% sneaky", with amount 0.1.
        characters.allModifiers = new List<string> { "a", "b", "c", "d", "e", "f" };
        characters.modifierTypes = new List<string> { "None", "Health", "Sneaky", "GrenadeSlow", "GrenadeStun", "MineBuff" };
        characters.modifierTiers = new List<int> { 0, 1, 2, 3, 4, 5 };
        characters.modifierNames = new List<string> { "None", "Sturdy", "Quiet", "Sticky", "Shocking", "Blasting" };
        characters.modifierDescriptions = new List<string> { "", "More health", "Enemies notice you later", "Grenades slow enemies",
            "Grenades stun enemies", "Stronger mines" };
        characters.modifierDescriptionFollowUps = new List<string> { "", " health", "% sneaky", "", "", "" };
        characters.modifierDescriptionAmounts = new List<string> { "", "+1", "+10", "", "", "" };
        characters.modifierAmountFloats = new List<float> { 0, 1, 0.1f, 1, 1, 1 };
        // m = 6, so the none mark gets a sprite too.
        characters.modifierSprites = Sprites("modifierSprite", m);
        characters.modifierSymbolSprites = Sprites("modifierSymbolSprite", m);
        characters.headGearUiSprites = Sprites("headGearUiSprite", Gear);
        characters.headGearPlayerSprites = Sprites("headGearPlayerSprite", Gear);
        characters.bodyGearUiSprites = Sprites("bodyGearUiSprite", Gear);
        characters.bodyGearPlayerPistolRightHandsSprites = Sprites("bodyGearPistolRight", Gear);
        characters.bodyGearPlayerPistolLeftHandsSprites = Sprites("bodyGearPistolLeft", Gear);
        characters.bodyGearPlayerSmgRightHandsSprites = Sprites("bodyGearSmgRight", Gear);
        characters.bodyGearPlayerSmgLeftHandsSprites = Sprites("bodyGearSmgLeft", Gear);
        characters.legGearUiSprites = Sprites("legGearUiSprite", Gear);
        characters.legGearPlayerColors = new List<Color>();
        characters.headGearArmorAmounts = new List<int>();
        characters.bodyGearArmorAmounts = new List<int>();
        characters.legGearArmorAmounts = new List<int>();
        // Armour per tier i, counting from 0: head and leg run from 1 to 6, and body from 2 to 7.
        // Every leg colour is white.
        for (int i = 0; i < Gear; i++)
        {
            characters.legGearPlayerColors.Add(Color.white);
            characters.headGearArmorAmounts.Add(1 + i);
            characters.bodyGearArmorAmounts.Add(2 + i);
            characters.legGearArmorAmounts.Add(1 + i);
        }
    }

    static ScrollRect GearList(string type, out GameObject content)
    {
        // Object names are lowercased, e.g. "headScrollRect", which is the name Program's drag
        // command takes; the heights are 800, 540 and 280. The list works only while CharacterMenu
        // is active. With six 300-pixel entries, "drag headScrollRect -300" raises the normalized
        // position by 300 / 1800, about 0.167, over three frames.
        var go = Obj(type.ToLower() + "ScrollRect", CharacterMenu.transform, 0, type == "Head" ? 800 : type == "Body" ? 540 : 280);
        var scroll = Add<ScrollRect>(go);
        // The ScrollScript's id is the type name: "Head", "Body" or "Leg".
        Add<ScrollScript>(go).scrollRectId = type;
        content = Content(scroll, type + "List");
        for (int i = 0; i < Gear; i++)
        {
            var entry = Entry(type + "Entry" + i, content);
            entry.thisElementHasGearItem = true;
            entry.gearType = type;
            // Each gear card is entry child 1/0, so At first creates an empty child 0. The card's
            // parts hang at fixed indexes below it.
            var card = At(entry.transform, 1, 0);
            Add<Image>(card);
            Add<Image>(At(card, 2, 0));
            Add<Text>(At(card, 2, 1, 0));
            Add<Image>(At(card, 2, 2));
            Add<Image>(At(card, 3, 0));
            Add<Text>(At(card, 3, 3));
            Add<Text>(At(card, 5, 0, 0));
            Badge(entry);
        }
        return scroll;
    }

    static void BuildLoot(LootManager loot)
    {
        // World-drop sprites: six for each gear type, plus five key sprites.
        loot.headWorldDrops = Sprites("headWorldDrop", Gear);
        loot.bodyWorldDrops = Sprites("bodyWorldDrop", Gear);
        loot.legWorldDrops = Sprites("legWorldDrop", Gear);
        loot.keySpritesWorldDrops = Sprites("keyWorldDrop", 5);
        // Three pre-loot positions sit on Map0, at (6, 4), (-6, 4) and (0, -6).
        loot.selectedWorldPreLootPositionsHolder = Obj("PreLootPositions", Map0.transform);
        Obj("PreLootPosition0", loot.selectedWorldPreLootPositionsHolder.transform, 6, 4);
        Obj("PreLootPosition1", loot.selectedWorldPreLootPositionsHolder.transform, -6, 4);
        Obj("PreLootPosition2", loot.selectedWorldPreLootPositionsHolder.transform, 0, -6);
        // LootManager's remaining fields go under IngameHolder.
        Fill(loot, IngameHolder);
    }

    static void BuildProgress(ProgressManager progress)
    {
        ProgressScrollRect = Add<ScrollRect>(Obj("ProgressScrollRect", ProgressMenu.transform, 0, 540));
        progress.progressPathContentHolder = Content(ProgressScrollRect, "ProgressPath");
        // Each row has a coloured child 0. That child's children 0 and 1 are the level and round
        // columns, and each column has a panel at index 5.
        for (int i = 0; i < Rows; i++)
        {
            var row = Entry("ProgressRow" + i, progress.progressPathContentHolder);
            row.thisElementHasProgressElement = true;
            var colour = At(row.transform, 0);
            Add<Image>(colour);
            var level = At(colour, 0);
            Add<Image>(At(level, 2, 0));
            Add<Image>(At(level, 3));
            Add<Image>(At(level, 4));
            var panel = At(level, 5);
            Add<Image>(At(panel, 0));
            Add<Text>(At(panel, 1));
            Add<Text>(At(panel, 2));
            Add<Image>(At(panel, 3, 0));
            Add<Text>(At(panel, 5, 1));
            Add<Text>(At(panel, 6, 1));
            // No component goes here; this only makes sure the level panel has children up to
            // index 7.
            At(panel, 7);
            var round = At(colour, 1);
            Add<Image>(At(round, 2, 0));
            Add<Image>(At(round, 3));
            Add<Image>(At(round, 4));
            panel = At(round, 5);
            Add<Text>(At(panel, 1));
            Add<Text>(At(panel, 2));
            Add<Image>(At(panel, 3, 0));
            Add<Text>(At(panel, 4, 1));
            Add<Text>(At(panel, 5, 1));
        }

        // The claim button sits on the unlock screen at (960, 200).
        progress.unlockPathScreen = UnlockScreen;
        Button(Obj("claimButton", UnlockScreen.transform, 960, 200), progress, "ClaimNextReward");
        progress.unlockPathLevelScrollRect = Add<ScrollRect>(Obj("UnlockScrollRect", UnlockScreen.transform, 0, 540));
        progress.unlockPathContentHolder = Content(progress.unlockPathLevelScrollRect, "UnlockPath");
        progress.dotsHolder = Obj("Dots", UnlockScreen.transform, 960, 100);
        for (int i = 0; i < Unlocks; i++)
        {
            // Unlock entries are 400 by 400 and are made without Entry, so they have no
            // ClickListElement button, and their Animator is on child 0 rather than on the entry.
            var entry = Obj("UnlockEntry" + i, progress.unlockPathContentHolder.transform);
            entry.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
            var element = Add<UiElementScript>(entry);
            element.thisElementHasUnlockElement = true;
            element.unlockElementAnimator = Add<Animator>(At(entry.transform, 0).gameObject);
            var content = At(entry.transform, 0, 0);
            At(content, 1);
            Add<Image>(At(content, 2, 0, 0));
            Add<Image>(At(content, 3, 0));
            Add<Image>(At(content, 4, 0));
            var panel = At(content, 5);
            Add<Text>(At(panel, 2));
            Add<Image>(At(panel, 3, 0));
            Add<Text>(At(panel, 5, 1));
            Add<Text>(At(panel, 6, 1));
            Add<Text>(At(content, 6));
            Add<Text>(At(content, 7));
            Add<Image>(At(content, 8));
            // Dot i sits 30 * i pixels right of the dots holder at (960, 100).
            Add<Image>(Obj("Dot" + i, progress.dotsHolder.transform, 30 * i, 0));
        }

        // Inspector data: weapon n comes at level 2n-1, item n at round 2n; coins and diamonds between.
        progress.levelRewardIdentifiers = new List<string>();
        progress.roundRewardIdentifiers = new List<string>();
        for (int i = 0; i < Rows; i++)
        {
            // Worked through: i = 0 gives "Coins", i = 1 "WEAPON1", i = 2 "Diamonds" and i = 3
            // "WEAPON2". Once n reaches 6 at i = 11, odd rows become "Diamonds", since an odd i
            // never has i % 4 == 0.
            int n = (i + 1) / 2;
            progress.levelRewardIdentifiers.Add(i % 2 == 1 && n < Weapons ? "WEAPON" + n : i % 4 == 0 ? "Coins" : "Diamonds");
            // Rounds start at 1. Round 2 gives "ITEM1" and round 12 gives "ITEM6"; round 14 (7 >
            // Items) gives "Diamonds"; rounds 1 and 5 give "Coins" and round 3 gives "Diamonds".
            int round = i + 1;
            progress.roundRewardIdentifiers.Add(round % 2 == 0 && round / 2 <= Items ? "ITEM" + round / 2 : round % 4 == 1 ? "Coins" : "Diamonds");
        }
        // Twenty level symbols, one per row.
        progress.levelSymbolSprites = Sprites("levelSymbolSprite", Rows);
        progress.waitingUnlockStrings = new List<string>();
        progress.levelProgressBackgroundColor = Color.yellow;
        progress.roundProgressBackgroundColor = Color.green;
        progress.greyBackground = Grey;
        progress.progressElementbackgroundColor1 = Color.white;
        progress.progressElementbackgroundColor2 = Grey;
        progress.unlockedColor = Color.white;
        progress.lockedColor = Grey;
        progress.selectedDotColor = Color.white;
        progress.unselectedDotColor = Grey;
        Fill(progress, ProgressMenu);
    }

    static void BuildShop(ShopManager shop, Purchases purchases)
    {
        // The shop's fifteen entries are made through Entry in this order: boosts, then diamonds,
        // then consumables. The entries dictionary maps each id to its object.
        shop.shopScreen = ShopScreen;
        StoreScrollRect = shop.storeScrollRect = Add<ScrollRect>(Obj("StoreScrollRect", ShopScreen.transform, 0, 540));
        shop.shopContentHolder = Content(StoreScrollRect, "ShopList");
        string[] iap = { "DoubleCoins", "DoubleXp", "WeaponSlot", "ItemSlot" };
        string[] diamonds = { "Diamonds50", "Diamonds250", "Diamonds1000" };
        string[] consumables = { "Grenade", "Mine", "Medkit", "Key1", "Key2", "Key3", "Key4", "Key5" };
        var entries = new Dictionary<string, GameObject>();
        foreach (string id in iap)
        {
            var entry = Entry("Shop" + id, shop.shopContentHolder);
            entry.thisElementHasIapStoreItem = true;
            entries[id] = entry.gameObject;
        }
        foreach (string id in diamonds)
        {
            var entry = Entry("Shop" + id, shop.shopContentHolder);
            entry.thisElementHasDiamondStoreItem = true;
            entries[id] = entry.gameObject;
        }
        foreach (string id in consumables)
        {
            var entry = Entry("Shop" + id, shop.shopContentHolder);
            entry.thisElementHasItemStoreItem = true;
            entries[id] = entry.gameObject;
        }
        shop.doubleCoinsElementHolder = entries["DoubleCoins"];
        shop.doubleXpElementHolder = entries["DoubleXp"];
        shop.weaponSlotElementHolder = entries["WeaponSlot"];
        shop.itemSlotElementHolder = entries["ItemSlot"];
        shop.shopFirstDiamondItem = entries["Diamonds50"];
        shop.shopFirstConsumableItem = entries["Grenade"];
        shop.shopFirstKeyItem = entries["Key1"];
        // Four tab buttons run along the bottom at y 80, 240 pixels apart starting from x 600.
        shop.shopBottomButtonAnimator1 = Add<Animator>(Obj("shopBottomButton1", ShopScreen.transform, 600, 80));
        shop.shopBottomButtonAnimator2 = Add<Animator>(Obj("shopBottomButton2", ShopScreen.transform, 840, 80));
        shop.shopBottomButtonAnimator3 = Add<Animator>(Obj("shopBottomButton3", ShopScreen.transform, 1080, 80));
        shop.shopBottomButtonAnimator4 = Add<Animator>(Obj("shopBottomButton4", ShopScreen.transform, 1320, 80));
        // The end-screen offer: each offer's image and texts sit in its holder, all inside the offer's holder.
        shop.endScreenMonetisationAdHolder = Obj("endScreenMonetisationAdHolder", EndScreen.transform);
        shop.endScreenMonetisationDiamondHolder = Obj("endScreenMonetisationDiamondHolder", shop.endScreenMonetisationAdHolder.transform);
        shop.endScreenMonetisationIapHolder = Obj("endScreenMonetisationIapHolder", shop.endScreenMonetisationAdHolder.transform);
        // Fill takes the first prefix that matches, so the longer "endScreenDiamond" and
        // "endScreenIap" must come before "endScreen", which matches them too. The holders set
        // just above are skipped.
        Fill(shop, ShopScreen, ("endScreenDiamond", shop.endScreenMonetisationDiamondHolder),
            ("endScreenIap", shop.endScreenMonetisationIapHolder), ("endScreen", shop.endScreenMonetisationAdHolder));

        // The tabs, the views and each entry's purchase button; the shop shows or hides a button itself (grenade and
        // mine by level, bought boosts), so it sits on its entry.
        string[] tabs = { "Iap", "Diamonds", "Consumable", "Key" };
        // Tab i calls IapStoreJumpTo with tabs[i], so "press ShopManager.IapStoreJumpTo Key"
        // clicks the fourth bottom button.
        var bottomButtons = new[] { shop.shopBottomButtonAnimator1, shop.shopBottomButtonAnimator2, shop.shopBottomButtonAnimator3,
            shop.shopBottomButtonAnimator4 };
        for (int i = 0; i < 4; i++)
        {
            Button(bottomButtons[i].gameObject, shop, "IapStoreJumpTo", tabs[i]);
        }
        // The three view buttons are the objects that Fill made on ShopScreen for these image
        // fields.
        Button(shop.shopIapButtonImage.gameObject, shop, "OpenShopIapBoostView");
        Button(shop.shopDiamondButtonImage.gameObject, shop, "OpenShopIapDiamondView");
        Button(shop.shopConsumableButtonImage.gameObject, shop, "OpenShopItemsView");
        // Some of these buttons are shop fields that Fill made, and others are new objects with no
        // parent; the loop below moves each one under its entry.
        var purchaseButtons = new (GameObject button, string entry, object target, string method)[]
        {
            (shop.doubleCoinsPurchaseButton, "DoubleCoins", purchases, "PurchaseDoubleCoins"),
            (shop.doubleXpPurchaseButton, "DoubleXp", purchases, "PurchaseDoubleXp"),
            (shop.weaponSlotPurchaseButton, "WeaponSlot", purchases, "PurchaseWeaponSlot"),
            (shop.itemSlotPurchaseButton, "ItemSlot", purchases, "PurchaseItemSlot"),
            (Obj("diamonds50PurchaseButton", null), "Diamonds50", purchases, "Purchase50diamonds"),
            (Obj("diamonds250PurchaseButton", null), "Diamonds250", purchases, "Purchase250diamonds"),
            (Obj("diamonds1000PurchaseButton", null), "Diamonds1000", purchases, "Purchase1000diamonds"),
            (shop.grenadePurchaseButton, "Grenade", shop, "PurchaseGrenade"),
            (shop.minePurchaseButton, "Mine", shop, "PurchaseMine"),
            (Obj("medkitPurchaseButton", null), "Medkit", shop, "PurchaseMedkit"),
        };
        foreach (var (button, entry, target, method) in purchaseButtons)
        {
            // Parenting a button to its entry makes it show and hide with that entry.
            button.transform.SetParent(entries[entry].transform);
            Button(button, target, method);
        }
        // The key buttons for tiers 1 to 5 sit under Key1 to Key5, each passing its tier, e.g.
        // "press ShopManager.PurchaseKey 3".
        for (int t = 1; t <= 5; t++)
        {
            Button(Obj("key" + t + "PurchaseButton", entries["Key" + t].transform), shop, "PurchaseKey", t.ToString());
        }
        // This sits under the diamond holder that Fill made on ShopScreen.
        Button(Obj("diamonds10PurchaseButton", shop.shopDiamondMasterHolder.transform), shop, "PurchaseDiamonds10");
        Button(Obj("purchaseScreenBuyButton", PurchaseScreen.transform), purchases, "PurchaseFromPurchaseScreen");
        // The whole end-screen offer holder is the button.
        Button(shop.endScreenMonetisationAdHolder, shop, "ClickEndScreenMonetisationAd");
    }

    static void BuildQuickMenu()
    {
        // In the game's screen: swipes elsewhere open nothing.
        var go = Obj("QuickMenu", IngameHolder.transform);
        // QuickMenuScript shares its object with the CanvasGroup and Animator it is given.
        var quick = Add<QuickMenuScript>(go);
        quick.myCanvas = Canvas;
        quick.canvasGrouppi = Add<CanvasGroup>(go);
        quick.quickMenuAnimator = Add<Animator>(go);
        quick.quickMenuHolder = Obj("quickMenuHolder", go.transform);
        quick.selectorRotator = Obj("selectorRotator", quick.quickMenuHolder.transform);
        quick.quickMenuItemsHolder = Obj("quickMenuItems", quick.quickMenuHolder.transform);
        // Four item slots, quickMenuItem1 to quickMenuItem4, each with only an Animator.
        for (int i = 0; i < 4; i++)
        {
            Add<Animator>(Obj("quickMenuItem" + (i + 1), quick.quickMenuItemsHolder.transform));
        }
        // The killfeed sits at (1700, 900) and the stats at (200, 900).
        quick.killfeedHolderAnimator = Add<Animator>(Obj("killfeedHolder", IngameHolder.transform, 1700, 900));
        quick.ingameStatsHolderAnimator = Add<Animator>(Obj("ingameStatsHolder", IngameHolder.transform, 200, 900));
        quick.ownedItemColor = Color.white;
        quick.notOwnedItemColor = Grey;
        quick.outOfItemColor = Color.red;
        // Fill puts the remaining quick-menu fields under quickMenuHolder.
        Fill(quick, quick.quickMenuHolder);
    }

    // The key chips: each amount Text sits on its own chip, which is what gets toggled.
    static void BuildMapUi(MapManager maps)
    {
        // Both key rows sit at (200, 1000) on their screens. The chips for tiers 1 to 5 are 80
        // pixels apart, so tier 3's chip is at local x 240.
        var menuKeys = Obj("menuKeys", MenuHolder.transform, 200, 1000);
        var ingameKeys = Obj("ingameKeys", IngameHolder.transform, 200, 1000);
        maps.menuNoKeysHolder = Obj("menuNoKeysHolder", menuKeys.transform);
        maps.ingameNoKeysHolder = Obj("ingameNoKeysHolder", ingameKeys.transform);
        var menuTexts = new Text[5];
        var ingameTexts = new Text[5];
        var anims = new Animation[5];
        for (int t = 1; t <= 5; t++)
        {
            var chip = Obj("menuKey" + t, menuKeys.transform, 80 * t, 0);
            // Only the menu chips get an add Animation.
            anims[t - 1] = Add<Animation>(chip);
            menuTexts[t - 1] = Add<Text>(Obj("menuKey" + t + "Amount", chip.transform));
            ingameTexts[t - 1] = Add<Text>(Obj("ingameKey" + t + "Amount", Obj("ingameKey" + t, ingameKeys.transform, 80 * t, 0).transform));
        }
        maps.menuUiKey1amountText = menuTexts[0];
        maps.menuUiKey2amountText = menuTexts[1];
        maps.menuUiKey3amountText = menuTexts[2];
        maps.menuUiKey4amountText = menuTexts[3];
        maps.menuUiKey5amountText = menuTexts[4];
        maps.ingameUiKey1amountText = ingameTexts[0];
        maps.ingameUiKey2amountText = ingameTexts[1];
        maps.ingameUiKey3amountText = ingameTexts[2];
        maps.ingameUiKey4amountText = ingameTexts[3];
        maps.ingameUiKey5amountText = ingameTexts[4];
        maps.menuUiKey1AddAnim = anims[0];
        maps.menuUiKey2AddAnim = anims[1];
        maps.menuUiKey3AddAnim = anims[2];
        maps.menuUiKey4AddAnim = anims[3];
        maps.menuUiKey5AddAnim = anims[4];

        // The door's world UI: a TextMesh cost with its renderer, the key sprite, open/get captions.
        // Its clips show it in State 1 only (at a door), so it starts hidden.
        maps.worldDoorUiHolder = Obj("worldDoorUi", World.transform);
        Add<Animator>(maps.worldDoorUiHolder).showsObjectInState = 1;
        maps.worldDoorUiHolder.SetActive(false);
        maps.worldDoorKeySr = Add<SpriteRenderer>(Obj("worldDoorKey", maps.worldDoorUiHolder.transform));
        maps.doorOpeningOpenText = Obj("doorOpeningOpenText", maps.worldDoorUiHolder.transform);
        maps.doorOpeningGetText = Obj("doorOpeningGetText", maps.worldDoorUiHolder.transform);
        maps.doorCostText = Add<TextMesh>(Obj("doorCostText", maps.worldDoorUiHolder.transform));
        // Open (a key is owned) or get (the purchase screen): the door shows one of the two.
        Button(maps.doorOpeningOpenText, maps, "UnlockArea");
        // Both captions call UnlockArea, so "press MapManager.UnlockArea" matches both, and Press
        // clicks the first one that is active in the hierarchy.
        Button(maps.doorOpeningGetText, maps, "UnlockArea");
        // This gives the cost TextMesh a Renderer, as Fill does for each TextMesh it creates.
        Add<Renderer>(maps.doorCostText.gameObject);
        maps.keyTierSprites = Sprites("keyTierSprite", 5);
        // No map has any silo-mark requirements.
        maps.mapSiloMarkRequirements = new List<int>();
        // MapManager's remaining fields go under MenuHolder.
        Fill(maps, MenuHolder);
    }

    // ---------------------------------------------------------------- GameManager

    static void BuildGameManager(CharacterManager characters, WeaponManager weapons)
    {
        // GameManager's object becomes the last child of Managers.
        var gm = Add<GameManager>(Obj("GameManager", Managers.transform));

        gm.playerHolder = Player;
        // These are found by name among the direct children that BuildPlayer made under Player or
        // PlayerGraphics.
        gm.rangeRadiusCircleSr = Find(Player.transform, "PlayerRangeCircle").GetComponent<SpriteRenderer>();
        gm.feetAnimator = Find(Player.transform, "PlayerFeet").GetComponent<Animator>();
        gm.playerRunAnimator = Find(PlayerGraphics.transform, "PlayerRun").GetComponent<Animator>();
        gm.moveStick = MoveStick;
        gm.aimStick = AimStick;
        gm.cameraShakes = Add<Animation>(Obj("cameraShakes", World.transform));
        // The no-key text and the boss bar show and hide with their holders.
        gm.ingameInfoNoKeyHolder = Obj("ingameInfoNoKeyHolder", IngameHolder.transform);
        gm.ingameInfoNoKeyText = Add<Text>(Obj("ingameInfoNoKeyText", gm.ingameInfoNoKeyHolder.transform));
        gm.bossHealthBarHolder = Obj("bossHealthBarHolder", IngameHolder.transform);
        gm.bossHealthBar = Add<Image>(Obj("bossHealthBar", gm.bossHealthBarHolder.transform));
        // The gear content holders are the same objects that CharacterManager holds.
        gm.headPiecesListContentHolder = characters.headGearListContentHolder;
        gm.bodyPiecesListContentHolder = characters.bodyGearListContentHolder;
        gm.legPiecesListContentHolder = characters.legGearListContentHolder;
        gm.itemSelectionScrollRect = ItemScrollRect;
        gm.progressSelectionScrollRect = ProgressScrollRect;
        gm.iapSelectionScrollRect = StoreScrollRect;
        gm.iapSelectionMenu = ShopScreen;
        gm.purchaseScreen = PurchaseScreen;
        gm.weaponSelectionMenu = WeaponMenu;
        gm.itemSelectionMenu = ItemMenu;
        gm.characterSelectionMenu = CharacterMenu;
        gm.endScreen = EndScreen;
        gm.menuHolder = MenuHolder;
        gm.levelHolder = LevelHolder;
        gm.currencyHolder = CurrencyHolder;
        gm.ingameHolder = IngameHolder;
        gm.dashBoostIcon = Obj("dashBoostIcon", IngameHolder.transform, 1670, 500);
        // Five enemy ids and five boss ids, matching the five body and five hand sprites for each
        // further down.
        gm.enemyTypeIdentifiers = new List<string> { "Enemy1", "Enemy2", "Enemy3", "Enemy4", "Enemy5" };
        gm.bossTypeIdentifiers = new List<string> { "Boss1", "Boss2", "Boss3", "Boss4", "Boss5" };
        gm.greenHealthColor = Color.green;
        gm.yellowHealthColor = Color.yellow;
        gm.orangeHealthColor = new Color(1, 0.5f, 0);
        gm.redHealthColor = Color.red;
        gm.selectedButtonColor = Color.white;
        gm.notSelectedButtonColor = Grey;
        gm.chestScreen = ChestScreen;
        gm.ammoPoolHolder = AmmoPool;
        gm.enemyPoolHolder = EnemyPool;
        gm.playerGraphicsHolder = PlayerGraphics;
        gm.playerBarrel = PlayerBarrel;
        gm.enemyBodySprites = Sprites("enemyBodySprite", 5);
        gm.enemyHandSprites = Sprites("enemyHandSprite", 5);
        gm.bossBodySprites = Sprites("bossBodySprite", 5);
        gm.bossHandSprites = Sprites("bossHandSprite", 5);

        // The texts, icons and guides, each on the screen that shows it.
        Fill(gm, MenuHolder, ("currency", CurrencyHolder), ("specialCurrency", CurrencyHolder), ("level", LevelHolder),
            ("experience", LevelHolder), ("ingame", IngameHolder), ("store", ShopScreen), ("endScreen", EndScreen),
            ("purchaseScreen", PurchaseScreen), ("chestReward", ChestScreen), ("player", IngameHolder),
            ("damage", IngameHolder), ("round", IngameHolder), ("kill", IngameHolder), ("midGame", IngameHolder),
            ("boss", IngameHolder), ("doubleCoins", IngameHolder), ("doubleXp", IngameHolder), ("castle", IngameHolder),
            ("crate", IngameHolder));
        // Each 'new' ball's count sits on the ball, so it hides with it.
        gm.newWeaponsBallText.transform.SetParent(gm.newWeaponsBall.transform);
        // Fill made each ball and its count as separate objects under MenuHolder. The counts can
        // be reparented only after Fill, because the fields are empty until then.
        gm.newItemsBallText.transform.SetParent(gm.newItemsBall.transform);
        gm.newCharacterBallText.transform.SetParent(gm.newCharacterBall.transform);
        // Shown only when the game calls for them.
        foreach (var hidden in new[] { gm.castleBoostIcon, gm.crateBoostIcon, gm.weaponSmallGuide, gm.itemSmallGuide })
        {
            // Fill made all four: the castle and crate icons under IngameHolder by their prefixes,
            // and the two guides under MenuHolder. Here they are hidden.
            hidden.SetActive(false);
        }
        // WeaponManager's remaining fields go under WeaponMenu; the fields BuildWeapons set by
        // hand are skipped.
        Fill(weapons, WeaponMenu);
        // Both "press GameManager.StartGame" and "press playButton.StartGame" reach this button.
        Button(Obj("playButton", MenuHolder.transform), gm, "StartGame");
        // The chest timer Text's object is the button.
        Button(gm.chestTimerText.gameObject, gm, "OpenChestScreen");
        Button(Obj("endScreenContinueButton", EndScreen.transform), gm, "CloseEndScreen");
    }

    // ---------------------------------------------------------------- helpers

    // A new object at local (x, y) under parent.
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        // localPosition is set after parenting, so (x, y) is relative to the parent, or is the
        // world position when there is no parent; z is always 0.
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A mid grey used for the off, locked, not-owned and unselected colours above.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

    // Makes go a button whose click calls target's method, with the inspector's fixed argument if any.
    static GameObject Button(GameObject go, object target, string method, string argument = null)
    {
        // Button only records the tuple and adds nothing to the object. Returning go lets calls
        // chain, as in Add<Text>(Button(...)).
        Buttons.Add((go, target, method, argument));
        return go;
    }

    // The buttons on a menu that open a screen, and the screen's own button that closes it.
    static void ScreenButtons(GameObject screen)
    {
        // The open button is named after the screen plus "OpenButton" and sits on MenuHolder.
        Button(Obj(screen.name + "OpenButton", MenuHolder.transform), screen, "SetActive", "true");
        Button(Obj(screen.name + "CloseButton", screen.transform), screen, "SetActive", "false");
    }

    // A fixed label, as the scene's art would show it.
    static void Caption(string name, GameObject parent, float x, float y, string text)
    {
        Add<Text>(Obj(name, parent.transform, x, y)).text = text;
    }

    /// <summary>
    /// Both overloads return the component that AddComponent made, so callers can set its fields in
    /// the same expression.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    static T Add<T>(Transform t) where T : Component, new()
    {
        return t.gameObject.AddComponent<T>();
    }

    // The child at path (child index by child index), adding placeholder children up to each index.
    static Transform At(Transform t, params int[] path)
    {
        foreach (int i in path)
        {
            while (t.childCount <= i)
            {
                Obj(t.name + "." + t.childCount, t);
            }
            t = t.GetChild(i);
        }
        return t;
    }

    static Transform AnimatorAt(Transform t, params int[] path)
    {
        // The Animator goes on the child that At returns.
        var child = At(t, path);
        Add<Animator>(child.gameObject);
        return child;
    }

    static Transform Find(Transform t, string name)
    {
        // Only direct children are searched, and the first match wins; when nothing matches, the
        // result is null.
        foreach (Transform child in t)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    static GameObject Content(ScrollRect scroll, string name)
    {
        // The content is a child named after the list, and it becomes scroll.content, which
        // Program's drag command counts and measures.
        var content = Obj(name, scroll.transform);
        scroll.content = content.transform as RectTransform;
        return content;
    }

    // A list entry with its own Animator.
    static UiElementScript Entry(string name, GameObject list)
    {
        // Every entry is a 300 by 400 button that calls ClickListElement. Press also matches a
        // button by its own object name, so "press WeaponEntry2.ClickListElement" clicks that one
        // entry.
        var go = Obj(name, list.transform);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
        Add<Animator>(go);
        var element = Add<UiElementScript>(go);
        Button(go, element, "ClickListElement");
        return element;
    }

    // The entry's "new" badge (Animator at State 0, inactive), added after the entry's indexed children.
    static void Badge(UiElementScript entry)
    {
        // The badge is named after the entry plus "New". It is created after the indexed children,
        // so it takes none of the indexes that At uses.
        entry.newObject = Obj(entry.name + "New", entry.transform);
        Add<Animator>(entry.newObject);
        entry.newObject.SetActive(false);
    }

    static List<Sprite> Sprites(string name, int count)
    {
        var list = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            // Each sprite is named with the prefix plus its index; for example,
            // Sprites("itemSprite", 7) gives itemSprite0 to itemSprite6.
            list.Add(new Sprite { name = name + i });
        }
        return list;
    }

    static List<AudioClip> Clips(string name, int count)
    {
        var list = new List<AudioClip>();
        for (int i = 0; i < count; i++)
        {
            // Clips are named the same way, e.g. dashSwoosh0 and dashSwoosh1.
            list.Add(new AudioClip { name = name + i });
        }
        return list;
    }

    // Gives each still-empty public field of c a blank placeholder named after the field: a new object (with the
    // field's engine component) under parent, or under the first place whose prefix starts the field's name;
    // a blank sprite or clip; an empty list.
    static void Fill(Component c, GameObject parent, params (string prefix, GameObject parent)[] places)
    {
        // Only public instance fields are considered. Value types such as colours, numbers and
        // flags are skipped, and so is any field that is already set, which is why builders call
        // Fill after their own assignments.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.GetValue(c) != null || t.IsValueType)
            {
                continue;
            }
            // The default parent is replaced by the parent of the first place whose prefix starts
            // the field name, so the order of places matters when prefixes overlap.
            Transform p = parent.transform;
            foreach (var place in places)
            {
                if (f.Name.StartsWith(place.prefix))
                {
                    p = place.parent.transform;
                    break;
                }
            }
            if (t == typeof(GameObject))
            {
                // The new object is named after the field.
                f.SetValue(c, Obj(f.Name, p));
            }
            else if (t == typeof(Transform) || t == typeof(RectTransform))
            {
                f.SetValue(c, Obj(f.Name, p).transform);
            }
            else if (typeof(Component).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
            {
                // Only component types from UnityEngine namespaces, UI included, are created; a
                // component type outside them stays null. AddComponent is called through
                // reflection because the type is known only at run time.
                var go = Obj(f.Name, p);
                f.SetValue(c, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null));
                if (t == typeof(TextMesh))
                {
                    Add<Renderer>(go);
                }
            }
            else if (t == typeof(Sprite) || t == typeof(AudioClip))
            {
                // A blank sprite or clip that carries the field's name.
                var blank = (UnityEngine.Object)Activator.CreateInstance(t);
                blank.name = f.Name;
                f.SetValue(c, blank);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // An empty list of the field's exact type. Fields of any other type, strings and
                // arrays among them, are left null.
                f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
