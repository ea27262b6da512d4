// The host's part of the Unity player: builds the objects of the three scenes in code (the Unity scenes are
// not written; art is a blank placeholder) and sets the fields that the Inspector would set.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name maps to the builder that Engine.Load calls; loading a name not registered
    /// here throws KeyNotFoundException at that lookup.
    /// </summary>
    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("LevelSelection", LevelSelection);
        Engine.Register("GamePlay", GamePlay);
    }

    /// <summary>
    /// Engine.Load runs this with building set, so no Awake runs until it returns; every field set
    /// after AddComponent below is therefore in place before the script's Awake, as Inspector
    /// values would be.
    /// </summary>
    static void MainMenu()
    {
        // A root object holding only an AudioSource, named after the sound.
        Sound("MM");
        Main_Menu_Script menu = Obj("MainMenu").AddComponent<Main_Menu_Script>();
        menu.loadingScreenObject = LoadingScreen();
        menu.MainMenuItems = Obj("MainMenuItems");
        menu.PlayButton = Obj("PlayButton");
        menu.RateButton = Obj("RateButton");
        menu.MoreButton = Obj("MoreButton");
        menu.shopButton = Obj("ShopButton");
        menu.RemoveAdsButton = Obj("RemoveAdsButton");
        menu.logo = Obj("Logo");
        menu.app_invite = Obj("AppInvite");
        menu.commonBarScreen = Obj("CommonBar");
        // Label returns the GameObject holding the Text, not the Text itself, and parents it under
        // the bar.
        menu.cashInHandTxt = Label("CashInHand", menu.commonBarScreen);
        menu.coinInHandTxt = Label("CoinInHand", menu.commonBarScreen);
        menu.levelProgressTxt = Label("LevelProgress", menu.commonBarScreen);
        menu.levelProgressBar = Bar("LevelProgressBar", menu.commonBarScreen);
        // Screens built with active false stay hidden, and their scripts stay unawoken, until code
        // activates them, because Load activates only the live roots.
        menu.shopScreen = Obj("WeaponsShop", null, false);
        menu.weaponsList = Enumerable.Range(1, 10).Select(i => WeaponTile(i, menu.shopScreen)).ToArray();
        menu.inAppStoreScreen = Obj("InAppStore", null, false);
        menu.RateDialog = Obj("RateDialog", null, false);
        menu.gssInApp = Obj("gssInApp").AddComponent<GSSInAppPurchases>();
        // MainMenu and LevelSelection each get their own SKU array, with the same IDs.
        menu.gssInApp.SKUS = Skus();
    }

    static void LevelSelection()
    {
        Sound("MM");
        LevelSelectionScript picker = Obj("LevelSelection").AddComponent<LevelSelectionScript>();
        picker.loadingScreen = LoadingScreen();
        picker.episodeSceen = Obj("EpisodeScreen", null, false);
        picker.policeLevelProgressTxt = Label("PoliceProgress", picker.episodeSceen);
        picker.policeLevelProgressBar = Bar("PoliceProgressBar", picker.episodeSceen);
        picker.prisonLevelProgressTxt = Label("PrisonProgress", picker.episodeSceen);
        picker.prisonLevelProgressBar = Bar("PrisonProgressBar", picker.episodeSceen);
        picker.bestScoreFreeModeTxt = Label("BestScoreFreeMode", picker.episodeSceen);
        picker.levelsScreen = Obj("LevelsScreen", null, false);
        // Fifteen buttons, Level1 to Level15, each with an Image showing a sprite of its own name.
        picker.level = Enumerable.Range(1, 15).Select(i => LevelButton(i, picker.levelsScreen)).ToArray();
        // Index 0 holds a sprite named Locked, and every later index i holds Level(i+1), the same
        // name the button at that index shows.
        picker.level_info = Enumerable.Range(1, 15).Select(i => new Sprite(i == 1 ? "Locked" : "Level" + i)).ToArray();
        picker.unlockAllLevelBtn = Obj("UnlockAllButton", picker.levelsScreen);
        picker.freeModesScreen = Obj("FreeModesScreen", null, false);
        picker.bestScoreFreePoliceTxt = Label("BestScoreFreePolice", picker.freeModesScreen);
        picker.bestScoreFreePrisonTxt = Label("BestScoreFreePrison", picker.freeModesScreen);
        picker.commonBar = Obj("CommonBar", null, false);
        picker.cashInHandTxt = Label("CashInHand", picker.commonBar);
        picker.coinInHandTxt = Label("CoinInHand", picker.commonBar);
        picker.levelProgressTxt = Label("LevelProgress", picker.commonBar);
        picker.levelProgressBar = Bar("LevelProgressBar", picker.commonBar);
        // Both fields refer to one InAppStore object.
        picker.inAppStoreScreen = picker.inAppStore = Obj("InAppStore", null, false);
        picker.backBtn = Obj("BackButton", null, false);
        picker.pelderixInApp = Obj("pelderixInApp").AddComponent<PELDERIXInAppPurchases>();
        picker.pelderixInApp.SKUS = Skus();
    }

    static void GamePlay()
    {
        // Thirteen root sound objects, one per name.
        foreach (string sound in new[] { "GP", "Button", "Level_fail", "Level_complete", "GotHitSound", "EnemyDyingSound",
            "EnemyLooking1Sound", "EnemyLooking2Sound", "EnemyLooking3Sound", "EnemyLooking4Sound",
            "EnemyHitting1Sound", "EnemyHitting2Sound", "PrisonUnlockSound" })
        {
            Sound(sound);
        }
        GameObject hud = Obj("HUD");
        // The HUD counters start at 0, set through the Text of the returned label object.
        Label("KillCounter", hud).GetComponent<Text>().text = "0";
        Label("KillingCash", hud).GetComponent<Text>().text = "0";
        GamePlay_Script game = Obj("GamePlay").AddComponent<GamePlay_Script>();
        game.loading_screen = LoadingScreen();
        game.objective_dailoug = Obj("ObjectiveDialog", null, false);
        // DialogAnimation lets the dialog close itself through exitAnimation.
        game.objective_dailoug.AddComponent<DialogAnimation>();
        Label("ObjTxt", game.objective_dailoug);
        game.pause_dailoug = Obj("PauseDialog", null, false);
        game.pause_dailoug.AddComponent<DialogAnimation>();
        game.level_fail = Obj("LevelFailDialog", null, false);
        game.level_complete = Obj("LevelCompleteDialog", null, false);
        game.level_up = Obj("LevelUpDialog", null, false);
        game.RateDialog = Obj("RateDialog", null, false);
        game.medicalBoxCam = Obj("MedicalBoxCam", null, false);
        game.ZoomCamBTN = Obj("ZoomCamBTN");
        game.ZoomCamBTN.AddComponent<Button>();
        // The pause, punch and kick buttons get no Button component, so Show never marks them not
        // interactable; only this one and the zoom button have one.
        GameObject switchCamera = Obj("SwitchCamButton");
        switchCamera.AddComponent<Button>();
        game.GP_Buttons = new[] { Obj("PauseButton"), Obj("PunchButton"), Obj("KickButton"), switchCamera, game.ZoomCamBTN };
        GameObject rig = Obj("CameraRig");
        // The rig is tilted 37.5 degrees about x, and the camera sits 5 above and 8 behind the
        // rig's origin in the rig's own axes.
        rig.transform.eulerAngles = new Vector3(37.5f, 0, 0);
        game.MyMainCamera = Obj("MainCamera", rig);
        game.MyMainCamera.transform.localPosition = new Vector3(0, 5, -8);
        game.CoinsWeapon = new Material();
        game.CashWeapon = new Material();
        LevelLoader loader = Obj("LevelLoader").AddComponent<LevelLoader>();
        Transform story = StoryLevel();
        // All fifteen prison entries and all fifteen police entries hold the same story prefab
        // transform.
        loader.levelsArray = Enumerable.Repeat(story, 15).ToArray();
        loader.levelsArrayPolice = Enumerable.Repeat(story, 15).ToArray();
        loader.freePlayMode = FreePlayLevel();
        loader.HUD = hud.transform;
    }

    // One story prefab stands for every police and prison level.
    static Transform StoryLevel()
    {
        // Engine.Prefab at the end takes this root out of the scene's roots, so Load does not
        // activate it and it takes no part in frames or contacts; only copies made by
        // Engine.Instantiate come alive.
        GameObject level = Obj("StoryLevel");
        Player(level);
        // Colliders touch when their centres are closer than the sum of their radii: the player's
        // 0.5 and this guard's 1 meet within 1.5, so the guard at x 8 starts clear of him.
        Enemy("Guard", level, new Vector3(8, 0, 0));
        Enemy("TrackingGuard", level, new Vector3(-40, 0, 0)).isAlwaysTracking = true;
        // Built active, tagged SubPlayer and flagged isSubPlayer.
        Enemy("SubPlayerDisabled", level, new Vector3(-12, 0, 12), "SubPlayer").isSubPlayer = true;
        // This is the Finish-tagged trigger that PlayerController's OnTriggerEnter checks for; the
        // player reaches it once his centre is within 1.5 units of (0, 0, -25).
        Collide(Obj("SavePlace", level, true, "Finish"), new Vector3(0, 0, -25), 1, true);
        GameObject gate = Obj("Gate", level);
        // The gate's collider is solid, so against the player's solid body it gives
        // OnCollisionEnter, and against a trigger such as the player's weapon it gives
        // OnTriggerEnter.
        Collide(gate, new Vector3(6, 0, 6), 1, false);
        gate.AddComponent<GateOpenClose>().isMoveTop = true;
        Obj("MapArrow", level).AddComponent<FollowPlayer>().transform.localPosition = new Vector3(0, 80, 0);
        // A radius-3 trigger, so anything within 3 plus its own radius of (30, 0, -30) touches it.
        Collide(Obj("BoomParticles", level), new Vector3(30, 0, -30), 3, true);
        return Engine.Prefab(level).transform;
    }

    static Transform FreePlayLevel()
    {
        GameObject level = Obj("FreePlay");
        Player(level);
        LoadEnemies enemies = Obj("LoadEnemies", level).AddComponent<LoadEnemies>();
        // Five police and five prisoner enemies, built inactive at the level's origin and always
        // tracking, are handed to LoadEnemies.
        enemies.PoliceMen = Enumerable.Range(1, 5).Select(i => Pooled("PoliceMan" + i, level)).ToArray();
        enemies.Prisons = Enumerable.Range(1, 5).Select(i => Pooled("Prisoner" + i, level)).ToArray();
        // Three spawn points, each 15 units from the origin, named SpawnPoint1 to SpawnPoint3 from
        // the Select index.
        enemies.positions = new[] { new Vector3(15, 0, 0), new Vector3(-15, 0, 0), new Vector3(0, 0, 15) }.Select((at, i) =>
        {
            Transform point = Obj("SpawnPoint" + (i + 1), level).transform;
            point.localPosition = at;
            return point;
        }).ToArray();
        return Engine.Prefab(level).transform;
    }

    static Transform Pooled(string name, GameObject level)
    {
        // Inactive and untagged, so it gets no Awake until something activates it.
        EnemyAI enemy = Enemy(name, level, new Vector3(), "Untagged", false);
        enemy.isAlwaysTracking = true;
        return enemy.transform;
    }

    static void Player(GameObject level)
    {
        // The player is tagged Player and sits at the level's origin with a solid body of radius
        // 0.5.
        GameObject player = Obj("Player", level, true, "Player");
        player.AddComponent<PlayerController>();
        Collide(player, new Vector3(), 0.5f, false);
        foreach (string[] part in new[] { new[] { "Weapon", "Weapon" }, new[] { "Feet", "PlayerFeetHand" } })
        {
            // Weapon and Feet are triggers tagged Weapon and PlayerFeetHand. Each sits at the
            // player's own centre with the same 0.5 radius and has its WeaponAttack.Controller set
            // to the player object.
            Collide(Obj(part[0], player, true, part[1]), new Vector3(), 0.5f, true).AddComponent<WeaponAttack>().Controller = player;
        }
    }

    static EnemyAI Enemy(string name, GameObject level, Vector3 at, string tag = "Untagged", bool active = true)
    {
        GameObject body = Collide(Obj(name, level, active, tag), at, 1, true);
        body.AddComponent<Animator>();
        // The agent's speed is left at 0, so every step in Move is 0 and the enemy stays put
        // unless a script sets a speed.
        body.AddComponent<NavMeshAgent>().stoppingDistance = 1;
        body.AddComponent<Rigidbody>();
        EnemyAI enemy = body.AddComponent<EnemyAI>();
        // The live bar parts and blood effects are child objects, so a clone made by Instantiate
        // carries them, and EnemyAI's references to them are remapped to the copies.
        enemy.livebars = new[] { "LiveBar", "LiveBarFrame", "Indicator" }.Select(bar => Obj(bar, body).transform).ToArray();
        enemy.bloodEffects = Obj("BloodEffects", body).transform;
        enemy.bloodEffects.gameObject.AddComponent<ParticleSystem>();
        return enemy;
    }

    static GameObject Collide(GameObject g, Vector3 at, float radius, bool isTrigger)
    {
        // Sets the local position, relative to the parent, adds one sphere collider, and returns
        // the object for chaining.
        g.transform.localPosition = at;
        Collider collider = g.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return g;
    }

    static GameObject WeaponTile(int weapon, GameObject shop)
    {
        GameObject tile = Obj("" + weapon, shop);
        foreach (string part in new[] { "Currency", "Lock", "Equip", "Equipped" })
        {
            Obj(part, tile, false);
        }
        Label("Price", tile);
        return tile;
    }

    static Transform LevelButton(int level, GameObject screen)
    {
        GameObject button = Obj("Level" + level, screen);
        button.AddComponent<Image>().sprite = new Sprite("Level" + level);
        return button.transform;
    }

    // The store's items: remove-ads and the two unlock-alls.
    static GSSInAppPurchases.SKU[] Skus()
    {
        // The first eleven package IDs are skipped, and each ID after them becomes a SKU with only
        // its ID set.
        return Constants.inAppPackages.Skip(11).Select(id => new GSSInAppPurchases.SKU { ID = id }).ToArray();
    }

    static GameObject LoadingScreen()
    {
        GameObject screen = Obj("LoadingScreen", null, false);
        for (int i = 1; i <= 3; i++)
        {
            Obj("Loading" + i, screen, false);
        }
        return screen;
    }

    static void Sound(string name)
    {
        Obj(name).AddComponent<AudioSource>();
    }

    static GameObject Label(string name, GameObject parent)
    {
        GameObject label = Obj(name, parent);
        label.AddComponent<Text>();
        return label;
    }

    static GameObject Bar(string name, GameObject parent)
    {
        GameObject bar = Obj(name, parent);
        bar.AddComponent<Slider>();
        return bar;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
        }
        g.SetActive(active);
        return g;
    }
}
