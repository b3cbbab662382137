/*
 * Drives the menu scenes through a scripted host and checks what each input leaves on screen, in
 * PlayerPrefs and in the host's report log. Each test starts a scene with Host.Start and feeds it
 * frames, clicks, keys and slider moves through Run. It then asserts on whether objects are
 * active, on component fields or on reported calls, and RunUntilScene follows scene loads, usually
 * through LoadingScreen. State set before Host.Start picks the branch the scene takes on its first
 * frame: profile values, PlayerPrefs, the DEVICE_LANGUAGE variable or
 * StartGameMenuController.ActionToPerformOnMenu.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Main_menu_windows_open_over_the_background_and_go_back()
    {
        Host.Start("Menu");
        // The first frame lets the scene set up its windows before any click is sent, and most
        // tests below begin the same way.
        Run("frames 1", "click SettingsButton");
        // Settings hides both menu alignment groups and brings up the metal background behind it.
        Assert.True(Active("SettingsWindow") && Active("MetalBackground"));
        Assert.False(Active("MainMenuRightAlign") || Active("MainMenuLeftAlign"));
        // Escape acts as a back button: it closes the open window and restores the right-aligned
        // menu, and the background goes with the window.
        Run("key Escape");
        Assert.True(Active("MainMenuRightAlign") && !Active("SettingsWindow") && !Active("MetalBackground"));
        Run("click CreditsButton");
        Assert.True(Active("CreditsWindow") && !Active("MainMenuRightAlign"));
        Run("click CloseButton");
        Assert.True(Active("MainMenuRightAlign") && !Active("CreditsWindow"));
        // Legals also closes on Escape within the same run, so the back rule holds for each
        // window.
        Run("click LegalsButton", "key Escape");
        Assert.True(Active("MainMenuRightAlign") && !Active("LegalsWindow"));
        // With no window open, Escape no longer goes back. It asks the host for the quit dialog,
        // seen here only as a reported call with its four texts.
        Run("key Escape");
        Assert.True(Reported("CloseApplication(\"Exit\", \"Do you want to quit the game?\", \"Yes\", \"No\")"));
    }

    [Fact]
    public void A_Chinese_device_chooses_its_language_and_Simplified_Chinese_shows_Weibo()
    {
        // A Chinese device language with no saved LanguageAndroid choice makes the menu open on
        // the language window instead of the main menu.
        Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", "Chinese");
        Host.Start("Menu");
        Run("frames 1");
        Assert.True(Active("LanguageWindow") && !Active("MainMenuRightAlign"));
        Run("click SimplifiedChineseButton");
        // Picking a language reloads the menu through the loading screen, so the new localization
        // is in place when Menu comes back.
        RunUntilScene("LoadingScreen");
        RunUntilScene("Menu");
        // The choice is kept under LanguageAndroid, the key the next test sets to keep the window
        // from coming back.
        Assert.Equal("ChineseSimplified", PlayerPrefs.GetString("LanguageAndroid"));
        Assert.Equal("第 {0} 关", Localization.instance.Get("Level"));
        Run("frames 1");
        // Simplified Chinese swaps FacebookButton for WeiboButton.
        Assert.True(Active("WeiboButton") && !Active("FacebookButton") && !Active("LanguageWindow"));
    }

    [Fact]
    public void Language_window_stays_away_for_English_and_after_a_choice()
    {
        // With no device language set, English becomes the saved language and the language window
        // stays closed.
        Host.Start("Menu");
        Run("frames 1");
        Assert.True(Active("FacebookButton") && !Active("WeiboButton") && !Active("LanguageWindow"));
        Assert.Equal("English", PlayerPrefs.GetString("Language"));

        // The device is Chinese, but a saved choice exists, so the window is skipped. Traditional
        // Chinese keeps FacebookButton, unlike Simplified.
        Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", "Chinese");
        PlayerPrefs.SetString("LanguageAndroid", "ChineseTraditional");
        PlayerPrefs.SetString("Language", "ChineseTraditional");
        Host.Start("Menu");
        Run("frames 1");
        Assert.True(Active("FacebookButton") && !Active("LanguageWindow"));
    }

    [Fact]
    public void Volume_sliders_start_at_the_profile_and_set_music_sounds_and_profile()
    {
        // The profile value set before start is what the music slider shows once Settings opens.
        GameController.Profile.MusicVolume = 0.4f;
        Host.Start("Menu");
        Run("frames 1", "click SettingsButton");
        Assert.Equal(0.4f, Find<UISlider>("MusicSlider").sliderValue);
        // Moving the sliders changes live audio at once. Music goes to the background AudioSource,
        // and sound goes to every UIButtonSound, checked on a named one and on the first one found
        // in the scene.
        Run("slider MusicSlider 0.3", "slider SoundSlider 0.5");
        Assert.Equal(0.3f, Find<AudioSource>("Background Music").volume);
        Assert.Equal(0.5f, Find<UIButtonSound>("CloseSettingsButton").volume);
        Assert.Equal(0.5f, ((UIButtonSound)UnityEngine.Object.FindSceneObjectsOfType(typeof(UIButtonSound))[0]).volume);
        // Both values are also written under profile slot 1's DP_1_ keys.
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("DP_1_MusicVolume"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("DP_1_SoundFxVolume"));
    }

    [Fact]
    public void Start_game_menu_walks_the_training_and_challenge_chains_by_click_and_Escape()
    {
        // Seven coins show as 007, so the total is padded to three digits.
        GameController.Profile.TotalCoins = 7;
        Host.Start("StartGameMenu");
        Run("frames 1");
        Assert.Equal("007", Text("TotalCoins"));
        Assert.True(Active("SelectGameModePanel") && !Active("InfoPanelTrainingMode"));
        // Training opens a chain of three info panels before level select. Each Return button
        // steps back exactly one panel, as the asserts below trace.
        Run("click TrainingCampButton", "click TrainingCampButtonTwo", "click TrainingCampButtonThree", "click SelectLevelTrainingModeButton");
        Assert.True(Active("SelectLevelTrainingMode") && !Active("InfoPanelTrainingModeThree"));
        Run("click ReturnInfoTrainingModeButtonThree");
        Assert.True(Active("InfoPanelTrainingModeThree"));
        Run("click ReturnInfoTrainingModeButtonTwo");
        Assert.True(Active("InfoPanelTrainingModeTwo"));
        Run("click ReturnInfoTrainingModeButton");
        Assert.True(Active("InfoPanelTrainingMode"));
        // The challenge chain is two panels deep, and its Return button goes from the second panel
        // to the first.
        Run("click ReturnSelectGameModeButton", "click MasterChallengeButton", "click MasterChallengeButtonTwo");
        Assert.True(Active("InfoPanelChallengeModeTwo"));
        Run("click ReturnChallengeModeButton");
        Assert.True(Active("InfoPanelChallengeMode"));
        Run("click ReturnSelectGameModeButton", "click ReturnMainMenuButton");
        RunUntilScene("Menu");
    }

    [Fact]
    public void Escape_walks_back_up_each_chain_to_the_menu()
    {
        // Setting the action before start opens the scene deep inside a chain. The controller
        // consumes it on the first frame and leaves None, so a later visit starts at the mode
        // panel.
        StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
        Host.Start("StartGameMenu");
        Run("frames 1");
        Assert.Equal(ActionToPerform.None, StartGameMenuController.ActionToPerformOnMenu);
        string[] chain = { "SelectLevelTrainingMode", "InfoPanelTrainingModeThree", "InfoPanelTrainingModeTwo", "InfoPanelTrainingMode", "SelectGameModePanel" };
        // Each Escape pops one panel, and the message argument names the panel if an assertion
        // fails. The last Escape, from the mode panel, loads Menu.
        foreach (string panel in chain)
        {
            Assert.True(Active(panel), panel);
            Run("key Escape");
        }
        RunUntilScene("Menu");

        // LaunchChallengeIntroTwoMode opens the second challenge panel, and Escape walks back
        // through the first one to the mode panel.
        StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchChallengeIntroTwoMode;
        Host.Start("StartGameMenu");
        Run("frames 1");
        Assert.True(Active("InfoPanelChallengeModeTwo"));
        Run("key Escape");
        Assert.True(Active("InfoPanelChallengeMode"));
        Run("key Escape");
        Assert.True(Active("SelectGameModePanel"));
    }

    [Fact]
    public void Chinese_languages_set_the_localized_sprites()
    {
        // A Traditional Chinese language makes the mode buttons use sprites ending in _cht, both
        // on the first panel and on panels opened later by clicks.
        PlayerPrefs.SetString("Language", "ChineseTraditional");
        Host.Start("StartGameMenu");
        Run("frames 1");
        Assert.Equal("btn_mode_traning_pressed_cht", Find<UIImageButton>("TrainingCampButton").pressedSprite);
        Assert.Equal("btn_mode_challenge_normal_cht", Find<UIImageButton>("MasterChallengeButton").normalSprite);
        Run("click TrainingCampButton");
        Assert.Equal("btn_mode_traning_normal_cht", Find<UIImageButton>("TrainingCampButtonTwo").normalSprite);
        Run("click ReturnSelectGameModeButton", "click MasterChallengeButton");
        Assert.Equal("btn_mode_challenge_pressed_cht", Find<UIImageButton>("MasterChallengeButtonTwo").pressedSprite);
    }

    [Fact]
    public void Play_challenge_loads_the_first_challenge_level()
    {
        Host.Start("StartGameMenu");
        // Going through the challenge chain to PlayChallengeModeButton loads ALevel 01 by way of
        // the loading screen.
        Run("frames 1", "click MasterChallengeButton", "click MasterChallengeButtonTwo", "click PlayChallengeModeButton");
        RunUntilScene("LoadingScreen");
        RunUntilScene("ALevel 01");
    }

    [Fact]
    public void Level_select_shows_numbers_stars_locks_and_loads_an_unblocked_level()
    {
        // Level indices start at 0 while labels start at 1. Index 6, completed with 2 coins, fills
        // LevelInfo07 with two stars and a select button, while LevelInfo08 stays behind its
        // blocked button.
        GameController.Profile.SetLevelCoins(6, 2);
        GameController.Profile.SetLevelCompleted(6);
        Host.Start("StartGameMenu");
        // The last click comes in the seventh frame, one with no physics step.
        Run("frames 3", "click TrainingCampButton", "click TrainingCampButtonTwo", "click TrainingCampButtonThree", "click SelectLevelTrainingModeButton");
        Assert.Equal("07", Text("LevelInfo07/LevelNumber"));
        Assert.True(Find<UISlicedSprite>("LevelInfo07/Star2").enabled && !Find<UISlicedSprite>("LevelInfo07/Star3").enabled);
        Assert.False(Find<UISlicedSprite>("LevelInfo07/StarBlocked").enabled);
        Assert.True(Active("LevelInfo07/LevelSelectButton") && !Active("LevelInfo07/GuillotineBlockedButton"));
        Assert.True(Active("LevelInfo08/GuillotineBlockedButton") && !Active("LevelInfo08/LevelSelectButton"));

        // A total of 2 coins is below the module 2 threshold. Level 16 therefore shows the blocked
        // star, its blocked button takes no clicks, and the module shows its lock title reading 05
        // instead of the banner. The next test shows a total of 5 lifting the lock.
        Assert.True(Find<UISlicedSprite>("LevelInfo16/StarBlocked").enabled);
        Assert.False(Find<Collider>("LevelInfo16/GuillotineBlockedButton").enabled);
        Assert.True(Active("Module2/LockModuleTitle") && !Find<UILabel>("Module2/BannerTitle").enabled);
        Assert.Equal("05", Text("Module2/LockModuleTitle/ModuleNumberOfStars"));
        Assert.True(!Active("Module1/LockModuleTitle") && Find<UILabel>("Module1/BannerTitle").enabled);

        // Clicking the dead blocked button and waiting 80 frames leaves the scene unchanged, while
        // an open level's button loads that level.
        Run("click LevelInfo16/GuillotineBlockedButton", "frames 80");
        Assert.Equal("StartGameMenu", Scene);
        Run("click LevelInfo07/LevelSelectButton");
        RunUntilScene("LoadingScreen");
        RunUntilScene("Level 07");
    }

    [Fact]
    public void Stars_follow_the_level_coins_and_the_lock_lifts_at_the_threshold()
    {
        // Five coins on index 15, which is LevelInfo16, reach the threshold: the lock title goes,
        // the banner shows and the blocked button's collider is live.
        GameController.Profile.SetLevelCoins(15, 5);
        StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
        Host.Start("StartGameMenu");
        Run("frames 2");
        Assert.False(Find<UISlicedSprite>("LevelInfo16/StarBlocked").enabled);
        Assert.True(Find<Collider>("LevelInfo16/GuillotineBlockedButton").enabled);
        Assert.True(Find<UILabel>("Module2/BannerTitle").enabled && !Active("Module2/LockModuleTitle"));
        Assert.True(Find<UISlicedSprite>("LevelInfo01/Star1").enabled == false);
        // A coin change made while the scene runs shows up after one frame, so the stars are
        // refreshed from the profile. A later, lower value replaces a higher one, so 1 coin leaves
        // only Star1.
        GameController.Profile.SetLevelCoins(0, 3);
        Run("frames 1");
        Assert.True(Find<UISlicedSprite>("LevelInfo01/Star3").enabled);
        GameController.Profile.SetLevelCoins(0, 1);
        Run("frames 1");
        Assert.True(Find<UISlicedSprite>("LevelInfo01/Star1").enabled && !Find<UISlicedSprite>("LevelInfo01/Star2").enabled);
    }

    [Fact]
    public void Quick_buttons_load_their_level_at_once()
    {
        StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
        Host.Start("StartGameMenu");
        // Button3 loads Level 03 directly, without passing through LoadingScreen.
        Run("frames 1", "click Button3");
        Assert.Equal("Level 03", Scene);
    }

    [Fact]
    public void Extras_panels_and_addresses_by_language()
    {
        Host.Start("ExtrasMenu");
        // With no language set, the trailer button and FacebookUrlButton open their addresses
        // through the host, and WeiboUrlButton stays hidden.
        Run("frames 1", "click TrailerButton", "click FacebookUrlButton");
        Assert.True(Reported("OpenURL http://www.youtube.example/watch?v=trailer"));
        Assert.True(Reported("OpenURL https://m.facebook.example/studio-page?id=1234"));
        Assert.False(Active("WeiboUrlButton"));
        Run("click WallpapersButton");
        Assert.True(Active("WallpapersPanel") && !Active("ExtrasPanel"));
        Run("click ReturnExtrasButton");
        Assert.True(Active("ExtrasPanel") && !Active("WallpapersPanel"));
        // Escape from the wallpapers panel returns to extras, and a second Escape leaves for Menu.
        Run("click WallpapersButton", "key Escape");
        Assert.True(Active("ExtrasPanel"));
        Run("key Escape");
        RunUntilScene("Menu");

        // Simplified Chinese swaps the trailer address and shows WeiboUrlButton. Traditional
        // Chinese keeps FacebookUrlButton but gives it another address.
        PlayerPrefs.SetString("Language", "ChineseSimplified");
        Host.Start("ExtrasMenu");
        Run("frames 1", "click TrailerButton", "click WeiboUrlButton");
        Assert.True(Reported("OpenURL http://www.tudou.example/programs/view/trailer/"));
        Assert.True(Reported("OpenURL http://weibo.example/studio-page"));
        PlayerPrefs.SetString("Language", "ChineseTraditional");
        Host.Start("ExtrasMenu");
        // After CloseSettingsButton the DP_1_MusicVolume key exists, and the scene goes back to
        // Menu.
        Run("frames 1", "click FacebookUrlButton", "click CloseSettingsButton");
        Assert.True(Reported("OpenURL https://zh-cn.facebook.example/studio-page"));
        Assert.True(PlayerPrefs.HasKey("DP_1_MusicVolume"));
        RunUntilScene("Menu");
    }

    [Fact]
    public void Wallpapers_unlock_by_completed_levels()
    {
        // Completing indices 0 to 2 gives three completed levels. Wallpaper 1 unlocks, wallpaper 2
        // shows that it needs level 05, and the count label reads 03.
        for (int level = 0; level < 3; level++) GameController.Profile.SetLevelCompleted(level);
        Host.Start("ExtrasMenu");
        Run("frames 1", "click WallpapersButton");
        Assert.True(Active("Wallpaper1/UnlockedPart") && !Active("Wallpaper1/LockedPart"));
        Assert.True(Active("Wallpaper2/LockedPart") && !Active("Wallpaper2/UnlockedPart"));
        Assert.Equal("LEVEL: 05", Text("Wallpaper2/LockedPart/lb_level"));
        Assert.Equal("LEVELS: 03", Text("lb_levels"));
    }

    [Fact]
    public void Download_writes_a_png_and_refreshes_the_gallery()
    {
        // A file holding old text already sits at the target path, so the check proves the
        // download overwrites it with PNG data.
        string file = "/sdcard/Download/wallpaper1.png";
        Directory.CreateDirectory("/sdcard/Download");
        File.WriteAllText(file, "old");
        Host.Start("ExtrasMenu");
        Run("frames 1", "click WallpapersButton", "click DownloadWallpaper1");
        byte[] png = File.ReadAllBytes(file);
        // png[..4] takes the first four bytes and compares them with the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        // After the write, the gallery is asked to rescan, which shows up as a reported call.
        Assert.True(Reported("GalleryRefresh()"));

        // With the log cleared and no texture assigned, a second click leaves no report at all, so
        // the gallery refresh is skipped.
        Host.Reports.Clear();
        Find<DownloadWallpaperController>("DownloadWallpaper1").TextureToDownload = null;
        Run("click DownloadWallpaper1");
        Assert.Empty(Host.Reports);
    }
}
