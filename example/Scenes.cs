// Stand-in scenes (not engine scene files, not level design): each holds only the objects the
// scripts look up, under the names and tags they use; art is blank. UI sits at z 5000, clear of
// the level's bodies.
using System;
using UnityEngine;

/// <summary>
/// Each builder registered here creates every object of its scene from scratch. Positions use x
/// along the level and y up, with gameplay bodies at z 0.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Intro", () => Make("MoviePlayer").AddComponent<MoviePlayer>());
        Host.RegisterScene("LoadingScreen", () => Make("LoadingScreen").AddComponent<LoadingScreen>());
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("StartGameMenu", StartGameMenu);
        Host.RegisterScene("ExtrasMenu", ExtrasMenu);
        // Registers 45 training scenes, "Level 01" to "Level 45", and 45 challenge scenes, "ALevel
        // 01" to "ALevel 45". The "00" format pads single digits, so 7 becomes "07".
        for (int i = 1; i <= 45; i++)
        {
            // Each iteration gets its own copy for the lambdas to capture; capturing the for
            // variable itself would leave every builder seeing 46 once the loop ends.
            int level = i;
            // All training levels build the same layout; the number only changes the scene name.
            Host.RegisterScene("Level " + level.ToString("00"), () => Level(GameplayType.Tutorial));
            // ALevel 01 builds a full Arcade level, ALevel 02 to 44 build a plain segment, and
            // ALevel 45 builds a segment holding the main objective.
            Host.RegisterScene("ALevel " + level.ToString("00"), () => { if (level == 1) Level(GameplayType.Arcade); else Segment(level == 45); });
        }
    }

    /// <summary>
    /// Creates an empty named object, parented if a parent is given, at (x, y, z). The position is
    /// local to the parent, or in world space without one.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // Parenting happens before the position is set, so the coordinates are taken as local to
        // the parent.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Adds one T to a new object and returns that component; this overload always leaves local z
    /// at 0.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// Collider size is width by height in x and y, with a fixed depth of 2 along z.
    /// </summary>
    static BoxCollider Box(GameObject g, float width, float height, bool trigger)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 2);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Every button gets a solid 1×1 collider and a UIButtonSound, then one component per script
    /// type, added in the given order.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params Type[] scripts)
    {
        GameObject g = Make(name, parent);
        Box(g, 1, 1, false);
        g.AddComponent<UIButtonSound>();
        foreach (Type script in scripts) g.AddComponent(script);
        return g;
    }

    static GameObject MenuButton(string name, GameObject parent)
    {
        return Button(name, parent, typeof(MainMenuButtonController));
    }

    static UILabel Label(string name, GameObject parent)
    {
        return Make<UILabel>(name, parent);
    }

    /// <summary>
    /// Each call makes a new, separate "UI Root"; every builder that has UI calls it once.
    /// </summary>
    static GameObject UIRoot()
    {
        return Make("UI Root", null, 0, 0, 5000);
    }

    /// <summary>
    /// Menu scene: the controller gets the SocialManager made here and the transforms of its
    /// windows, all children of MainMenuPanel.
    /// </summary>
    static void Menu()
    {
        Make<AudioSource>("Background Music");
        SocialManager social = Make<SocialManager>("SocialManager");
        GameObject panel = Make("MainMenuPanel", UIRoot());
        panel.AddComponent<UIPanel>();
        MainMenuController menu = Make<MainMenuController>("MainMenuController");
        menu.SocialManager = social;
        GameObject right = Make("MainMenuRightAlign", panel);
        foreach (string name in new[] { "StartGameButton", "ExtrasButton", "SettingsButton", "LegalsButton", "CreditsButton" }) MenuButton(name, right);
        GameObject left = Make("MainMenuLeftAlign", panel);
        // The left group is handed over as its UIAnchor component, while the right group and the
        // windows are handed over as transforms.
        menu._mainMenuLeftAlign = left.AddComponent<UIAnchor>();
        MenuButton("FacebookButton", left);
        MenuButton("WeiboButton", left);
        GameObject settings = Make("SettingsWindow", panel);
        VolumeSliderController volume = settings.AddComponent<VolumeSliderController>();
        volume.MusicSlider = Make<UISlider>("MusicSlider", settings);
        volume.SoundSlider = Make<UISlider>("SoundSlider", settings);
        MenuButton("CloseSettingsButton", settings);
        GameObject legals = Make("LegalsWindow", panel);
        // LegalsWindow and CreditsWindow each hold a "CloseButton". A command must say
        // "LegalsWindow/CloseButton" to pick one; a bare name takes whichever active match comes
        // first.
        MenuButton("CloseButton", legals);
        GameObject credits = Make("CreditsWindow", panel);
        MenuButton("CloseButton", credits);
        GameObject language = Make("LanguageWindow", panel);
        MenuButton("SimplifiedChineseButton", language);
        MenuButton("TraditionalChineseButton", language);
        menu._mainMenuRightAlign = right.transform;
        menu._settingsWindow = settings.transform;
        menu._legalsWindow = legals.transform;
        menu._creditsWindow = credits.transform;
        menu._languageWindow = language.transform;
        // MetalBackground is made here only to give the controller its transform.
        menu._metalBackground = Make("MetalBackground", panel).transform;
    }

    /// <summary>
    /// Start-game scene: mode selection, the training and challenge info panels, and level
    /// selection, all under one UI root.
    /// </summary>
    static void StartGameMenu()
    {
        Make<AudioSource>("Background Music");
        Make<StartGameMenuController>("StartGameMenuController");
        GameObject root = UIRoot();
        Label("TotalCoins", root);
        GameObject modes = Make("SelectGameModePanel", root);
        modes.AddComponent<UIPanel>();
        MenuButton("TrainingCampButton", modes).AddComponent<UIImageButton>();
        MenuButton("MasterChallengeButton", modes).AddComponent<UIImageButton>();
        MenuButton("ReturnMainMenuButton", modes);
        // Anchor creates the buttons named in its list, so FindChild finds one only while both
        // names match exactly; a miss gives null, and the .gameObject access throws.
        GameObject training1 = Anchor("InfoPanelTrainingMode", root, "TrainingCampButtonTwo", "ReturnSelectGameModeButton");
        // Tags mark the second-step button of each mode: Training1 here, and Challenge1 for the
        // challenge panel.
        training1.transform.FindChild("TrainingCampButtonTwo").gameObject.tag = "Training1";
        Anchor("InfoPanelTrainingModeTwo", root, "TrainingCampButtonThree", "ReturnInfoTrainingModeButton");
        Anchor("InfoPanelTrainingModeThree", root, "SelectLevelTrainingModeButton", "ReturnInfoTrainingModeButtonTwo");
        // ReturnSelectGameModeButton exists in both first info panels, so commands reach this one
        // as "InfoPanelChallengeMode/ReturnSelectGameModeButton".
        GameObject challenge1 = Anchor("InfoPanelChallengeMode", root, "MasterChallengeButtonTwo", "ReturnSelectGameModeButton");
        challenge1.transform.FindChild("MasterChallengeButtonTwo").gameObject.tag = "Challenge1";
        Anchor("InfoPanelChallengeModeTwo", root, "PlayChallengeModeButton", "ReturnChallengeModeButton");
        GameObject select = Anchor("SelectLevelTrainingMode", root, "ReturnInfoTrainingModeButtonThree");
        // Objects Button1 to Button5 each carry the script of the same number.
        Type[] quick = { typeof(Button1), typeof(Button2), typeof(Button3), typeof(Button4), typeof(Button5) };
        for (int i = 0; i < quick.Length; i++) Button("Button" + (i + 1), select, quick[i]);
        // The three modules need 0, 5 and 30 coins to unlock.
        int[] thresholds = { 0, 5, 30 };
        for (int m = 0; m < thresholds.Length; m++)
        {
            GameObject module = Make("Module" + (m + 1), select);
            module.AddComponent<ModuleBannerInfoController>().CoinsToUnLock = thresholds[m];
            Label("BannerTitle", module);
            Label("ModuleNumberOfStars", Make("LockModuleTitle", module));
            for (int l = 1; l <= 15; l++)
            {
                // Level numbers run on across modules: m 1 and l 3 give 1 * 15 + 3 = 18, object
                // "LevelInfo18", so the modules cover levels 1 to 45.
                int number = m * 15 + l;
                GameObject info = Make("LevelInfo" + number.ToString("00"), module);
                info.AddComponent<LevelInfoController>().LevelNumber = number;
                Label("LevelNumber", info);
                foreach (string star in new[] { "Star1", "Star2", "Star3", "StarBlocked" }) Make<UISlicedSprite>(star, info);
                // Both buttons get the same two scripts; only the object name tells them apart.
                Button("GuillotineBlockedButton", info, typeof(UIImageButton), typeof(LevelSelectButtonController));
                Button("LevelSelectButton", info, typeof(UIImageButton), typeof(LevelSelectButtonController));
            }
        }
    }

    /// <summary>
    /// Makes an anchored panel with one menu button per name. Names starting with
    /// TrainingCampButton or MasterChallengeButton also get a UIImageButton, as the mode buttons
    /// do.
    /// </summary>
    static GameObject Anchor(string name, GameObject parent, params string[] buttons)
    {
        GameObject anchor = Make(name, parent);
        anchor.AddComponent<UIAnchor>();
        foreach (string button in buttons)
        {
            GameObject b = MenuButton(button, anchor);
            if (button.StartsWith("TrainingCampButton") || button.StartsWith("MasterChallengeButton")) b.AddComponent<UIImageButton>();
        }
        return anchor;
    }

    /// <summary>
    /// Extras scene: a panel of buttons and a wallpaper grid whose two items unlock after 0 and 5
    /// levels.
    /// </summary>
    static void ExtrasMenu()
    {
        Make<AudioSource>("Background Music");
        Make<ExtrasMenuController>("ExtrasMenuController");
        GameObject root = UIRoot();
        GameObject extras = Make("ExtrasPanel", root);
        extras.AddComponent<UIPanel>();
        foreach (string name in new[] { "ReturnMainMenuButton", "TrailerButton", "WallpapersButton", "FacebookUrlButton", "WeiboUrlButton", "CloseButton", "CloseSettingsButton" }) MenuButton(name, extras);
        GameObject wallpapers = Make("WallpapersPanel", root);
        wallpapers.AddComponent<UIAnchor>();
        MenuButton("ReturnExtrasButton", wallpapers);
        Label("lb_levels", wallpapers);
        GameObject grid = Make("Grid", wallpapers);
        int[] unlockAt = { 0, 5 };
        for (int i = 0; i < unlockAt.Length; i++)
        {
            GameObject wallpaper = Make("Wallpaper" + (i + 1), grid);
            WallpaperController controller = wallpaper.AddComponent<WallpaperController>();
            controller.LevelsToUnLock = unlockAt[i];
            controller.LockedPart = Make("LockedPart", wallpaper).transform;
            Label("lb_level", controller.LockedPart.gameObject);
            controller.UnlockedPart = Make("UnlockedPart", wallpaper).transform;
            // Button returns the object, so GetComponent fetches the DownloadWallpaperController
            // it just added.
            DownloadWallpaperController download = Button("DownloadWallpaper" + (i + 1), controller.UnlockedPart.gameObject, typeof(DownloadWallpaperController)).GetComponent<DownloadWallpaperController>();
            // Each wallpaper is a blank 8×8 texture named wallpaper1.png or wallpaper2.png.
            download.TextureToDownload = new Texture2D(8, 8);
            download.TextureName = "wallpaper" + (i + 1) + ".png";
        }
    }

    /// <summary>A training ("Level NN") or challenge ("ALevel 01") level.</summary>
    static void Level(GameplayType type)
    {
        // GameController gets the gameplay type here, and the player controller and GUIController
        // below.
        GameController game = Make<GameController>("GameController");
        game.GamePlayType = type;
        TutorialController tutorial = Make<TutorialController>("TutorialController");
        // Each sound is its own object, named after it, apart from the AudioSources on the player
        // and character.
        foreach (string sound in new[] { "Defeat", "HitFloor", "Victory", "Background Music" }) Make<AudioSource>(sound);

        GameObject player = Make("Player");
        game.PlayerController = player.AddComponent<PlayerController>();
        Rigidbody body = player.AddComponent<Rigidbody>();
        // Rotation and z position are frozen, so the body moves only within the x–y plane the
        // level is laid out in, and never turns.
        body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        Box(player, 1, 1, false);
        player.AddComponent<AudioSource>();
        player.AddComponent<ScreenClamp>();
        player.AddComponent<MeshRenderer>();
        Make("Halo", player);
        Make("Shadow", player);
        GameObject character = Make("Character", player);
        character.AddComponent<AudioSource>();
        character.AddComponent<MeshRenderer>();
        Make<MeshRenderer>("guillotine_weapon", player);
        // The projector starts disabled.
        Make<Projector>("Projector", player).enabled = false;

        // The main camera sits 20 units back on -z, at x 7.875 and height
        // CameraController.CameraDefaultY, and is given the player as its target.
        GameObject camera = Make("Main Camera", null, 7.875f, CameraController.CameraDefaultY, -20);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().target = player;
        GameObject uiCamera = Make("UICamera", null, 0, 0, 30);
        uiCamera.AddComponent<Camera>();
        // The UICamera component is kept to hand to the GesturesController below.
        UICamera secondCamera = uiCamera.AddComponent<UICamera>();
        Make<FingerGestures>("FingerGestures");
        Make<ConstantScroll>("Parallax");
        Make<Fade>("Fade").theTexture = new Texture2D(1, 1);
        Make<BloodSplash>("BloodSplash").Textures = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };

        game.GUIController = Make<GUIController>("GUIController");
        // Debug info is on only when SHOW_DEBUG_INFO is exactly "1"; an unset variable or any
        // other value leaves it off.
        game.GUIController.ShowDebugInfo = Environment.GetEnvironmentVariable("SHOW_DEBUG_INFO") == "1";
        // The tutorial controller is passed in so its start label and start button can be set
        // while the UI is built.
        Interface(type, tutorial);

        GameObject root = Make("GameRoot");
        // Coins sit at x 10, 16 and 22 and fuel at 28; Pickup puts every one at height 9.
        Pickup<CoinPickup>("Coin", root, 10);
        Pickup<CoinPickup>("Coin", root, 16);
        Pickup<CoinPickup>("Coin", root, 22);
        Pickup<FuelPickup>("Fuel", root, 28).Quantity = 20;
        Obstacle(root, 60);
        Enemy("SideEnemy", root, 20, false);
        // Only training levels place the main objective in this layout; a challenge run meets it
        // in the last segment, ALevel 45.
        if (type == GameplayType.Tutorial) Enemy("MainObjective", root, 45, true);
        // The magnet trigger is 10 by 30 around (100, 9), covering x 95 to 105 and y -6 to 24.
        Box(Make<EnterMagnet>("Magnet", root, 100, 9).gameObject, 10, 30, true);
        Waterfall(root, 130);
        GameObject saw = Make("MovingSaw", root, 70, 16);
        // The saw gets an iTweenEvent amount of (0, 2, 0) and distance-based activation.
        saw.AddComponent<iTweenEvent>().amount = new Vector3(0, 2, 0);
        saw.AddComponent<ActivateByDistanceBehavior>();
        Make<AudioSource>("SawSound", saw);
        // EndLevel is a 2-wide trigger at x 300, the far end of this layout.
        Box(Make<EndLevel>("EndLevel", root, 300, 9).gameObject, 2, 30, true);

        // Draggable sits at z 50, with a solid 4×4 collider and no gravity; its limits are
        // triggers at x -10 and 10 on the same plane.
        GameObject draggable = Make("Draggable", null, 0, 0, 50);
        Box(draggable, 4, 4, false);
        draggable.AddComponent<Rigidbody>().useGravity = false;
        GesturesController gestures = draggable.AddComponent<GesturesController>();
        gestures.SecondCamera = secondCamera;
        draggable.AddComponent<LimitGesturesController>().GestureController = gestures;
        Box(Make("LeftLimit", null, -10, 0, 50), 1, 4, true);
        Box(Make("RightLimit", null, 10, 0, 50), 1, 4, true);
    }

    /// <summary>A later challenge segment, loaded on top of the running level.</summary>
    static void Segment(bool last)
    {
        // A segment adds another object named GameRoot, whose children share names with the
        // level's, so commands find whichever active match comes first.
        GameObject root = Make("GameRoot");
        Enemy("SideEnemy", root, 20, false);
        Enemy("SideEnemy", root, 60, false);
        Obstacle(root, 40);
        Pickup<FuelPickup>("Fuel", root, 30).Quantity = 20;
        if (last) Enemy("MainObjective", root, 120, true);
        // This EndLevel sits at x 260, nearer than the full level's 300.
        Box(Make<EndLevel>("EndLevel", root, 260, 9).gameObject, 2, 30, true);
    }

    /// <summary>
    /// Every pickup is a 2 by 30 trigger at height 9, so it spans y -6 to 24, with a renderer and
    /// an AudioSource.
    /// </summary>
    static T Pickup<T>(string name, GameObject root, float x) where T : PickupBase
    {
        T pickup = Make<T>(name, root, x, 9);
        Box(pickup.gameObject, 2, 30, true);
        pickup.gameObject.AddComponent<MeshRenderer>();
        pickup.gameObject.AddComponent<AudioSource>();
        return pickup;
    }

    static void Obstacle(GameObject root, float x)
    {
        // Obstacles are solid 2×2 colliders at height 17.
        GameObject obstacle = Make<ObstacleBase>("Obstacle", root, x, 17).gameObject;
        Box(obstacle, 2, 2, false);
        obstacle.AddComponent<AudioSource>();
    }

    static void Enemy(string name, GameObject root, float x, bool main)
    {
        // The rig stands at (x, 0) and the Enemy body 7 above it, so its 2 by 14 trigger spans y 0
        // to 14.
        GameObject rig = Make(name, root, x, 0);
        GameObject enemy = Make("Enemy", rig, 0, 7);
        EnemyBase enemyBase = enemy.AddComponent<EnemyBase>();
        enemyBase.IsMainObjective = main;
        enemyBase.ExplosionPrefab = Host.Prefab(new GameObject("Blood"));
        Box(enemy, 2, 14, true);
        Animation animation = enemy.AddComponent<Animation>();
        foreach (string clip in new[] { "piernas", "torso", "cabeza", "turn", "run" }) animation.AddClip(new AnimationClip { name = clip }, clip);
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<EnemyMovement>();
        enemy.AddComponent<EnemyRandomDestroyer>();
        // A main objective also gets a sensor 12 units before it: at x 45, the sensor is centred
        // on 33 and covers x 31 to 35.
        if (main) Box(Make<EnemySensor>("Sensor", rig, -12, 9).gameObject, 4, 30, true);
    }

    static void Waterfall(GameObject root, float x)
    {
        // The zone trigger is 20 wide around x, and the part trigger below is 10 wide.
        Box(Make<EnterWaterfall>("WaterfallZone", root, x, 9).gameObject, 20, 30, true);
        WaterfallController waterfall = Make<WaterfallController>("Waterfall", root, x, 0);
        waterfall.LocalScaleZWaterfallPlane = 10;
        GameObject part = Make("WaterfallPart0", waterfall.gameObject);
        // The part's z scale of 10 equals LocalScaleZWaterfallPlane.
        part.transform.localScale = new Vector3(1, 1, 10);
        Make("Cell0", part);
        Make("Cell1", part);
        waterfall.WaterFallParts = new[] { part };
        Box(Make<EnterWaterfallPart>("WaterfallPartTrigger0", root, x, 9).gameObject, 10, 30, true);
    }

    static void Interface(GameplayType type, TutorialController tutorial)
    {
        // Builds the level UI: the HUD, a tagged debug panel, the start window with its tutorial,
        // and hidden pause, failed and victory menus.
        GameObject root = UIRoot();
        GameObject hud = Make("HUD", root);
        hud.AddComponent<UIPanel>();
        GameObject stars = Make("StarsPanel", hud);
        foreach (string star in new[] { "Star1", "Star2", "Star3" }) Make<UISlicedSprite>(star, stars);
        Make<UISlider>("FuelBar", Make("FuelPanel", hud));
        Button("PauseButton", hud, typeof(PauseButtonController));
        Label("MainMessageLabel", hud);
        Label("Timer", hud).gameObject.AddComponent<Timer>();
        Label("FPSLabel", hud).gameObject.AddComponent<FPSCounter>();

        GameObject debug = Make("DebugPanel", root);
        // The tag lets the debug panel be found by tag as well as by name.
        debug.tag = "DebugPanel";
        foreach (string label in new[] { "CoinsLabel", "ScoreLabel", "LivesLabel", "FuelLabel", "CurrentLevelLabel" }) Label(label, debug);

        GameObject start = Make("StartLevelWindow", root);
        start.AddComponent<UIPanel>();
        Label("StartLevelNumberLabel", start);
        // The tutorial controller and its close button share the same start label and start button
        // transforms.
        tutorial.StartLevelLabelOne = Label("StartLevelLabelOne", start).transform;
        tutorial.StartLevelButton = Button("StartLevelButton", start, typeof(TapToStartButtonController)).transform;
        GameObject window = Make("TutorialWindow", start);
        TutorialCloseButtonController close = Button("TutorialCloseButton", window, typeof(TutorialCloseButtonController)).GetComponent<TutorialCloseButtonController>();
        close.StartLevelLabelOne = tutorial.StartLevelLabelOne;
        close.StartLevelButton = tutorial.StartLevelButton;
        Make<UISlicedSprite>("DynamicTutorialImage", start);

        GameObject pause = Panel("PauseMenu", root);
        Button("ResumeButton", pause, typeof(ResumeButtonController));
        LeaveButtons(pause);
        GameObject failed = Panel("FailedMenu", root);
        LeaveButtons(failed);
        GameObject victory = Panel("VictoryMenu", root);
        Label("StarsCollectedLabel", victory);
        Label("CurrentLevelLabelVictory", victory);
        foreach (string star in new[] { "Star1Victory", "Star2Victory", "Star3Victory" }) Make<UISlicedSprite>(star, victory);
        Button("NextLevelButton", victory, typeof(NextLevelButtonController));
        LeaveButtons(victory);
        Share("FacebookShareButton", "Facebook", victory);
        Share("WeiboShareButton", "Weibo", victory);
        // Challenge levels add a failed-level label and two more hidden menus.
        if (type == GameplayType.Arcade)
        {
            Label("CurrentLevelLabelFailedChallenge", failed);
            GameObject challenge = Panel("VictoryChallengeMenu", root);
            Label("CurrentLevelLabelVictoryChallenge", challenge);
            LeaveButtons(challenge);
            LeaveButtons(Panel("RealWinnerMenu", root));
        }
    }

    /// <summary>
    /// A menu panel starts with its UIPanel disabled, so Show reports it hidden, and is moved to
    /// world y -2000 at z 5000.
    /// </summary>
    static GameObject Panel(string name, GameObject root)
    {
        GameObject panel = Make(name, root);
        panel.AddComponent<UIPanel>().enabled = false;
        // The position is set after parenting and in world space, so it holds wherever the root
        // is.
        panel.transform.position = new Vector3(0, -2000, 5000);
        return panel;
    }

    /// <summary>
    /// Every menu gets the same three button names, so commands need the panel in the path, for
    /// example "PauseMenu/RestartButton".
    /// </summary>
    static void LeaveButtons(GameObject panel)
    {
        Button("RestartButton", panel, typeof(RestartButtonController));
        Button("QuitToMenuButton", panel, typeof(QuitToMenuButtonController));
        Button("QuitToLevelSelectionButton", panel, typeof(QuitToLevelSelectionTrainingModeController));
    }

    static void Share(string name, string social, GameObject panel)
    {
        // Each share button carries its own SocialManager beside the share script. SocialID tells
        // Facebook from Weibo, and both use MessageID "PostMessage".
        GameObject button = Button(name, panel, typeof(SocialManager), typeof(ShareToFacebookController));
        ShareToFacebookController share = button.GetComponent<ShareToFacebookController>();
        share._socialButton = button;
        share.SocialID = social;
        share.MessageID = "PostMessage";
    }
}
