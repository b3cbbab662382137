/*
 * These tests play training levels (Level NN) and challenge levels (ALevel NN) through the start
 * window, flight, pickups, enemies, damage, victory, game over, pause and the menu exits. Most
 * tests start a level with Play, put the player at a point with Place or Cruise, then run frames
 * or wait with RunUntil. The coordinates passed, such as x 10 for the first coin or x 60 for the
 * obstacle, are where Level 03's objects sit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : LevelTest
{
    [Fact]
    public void Level_opens_with_time_stopped_and_the_start_window()
    {
        Host.Start("Level 03");
        Run("frames 1");
        // Time is frozen and the pause button's collider is off until the start window is
        // dismissed.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("StartLevelWindow"));
        Assert.Equal("Level 03", Text("StartLevelNumberLabel"));
        Assert.False(Find<Collider>("PauseButton").enabled);
        Assert.False(Active("TutorialWindow"));
        Run("click StartLevelButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("StartLevelWindow"));
        Assert.True(Find<Collider>("PauseButton").enabled);
    }

    [Fact]
    public void A_click_right_after_a_load_reaches_started_scripts()
    {
        Host.Start("Level 03");
        // No frame runs between the load and the click here, unlike the test above, yet the click
        // still takes effect.
        Run("click StartLevelButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("StartLevelWindow"));
    }

    [Fact]
    public void A_button_on_a_hidden_panel_takes_no_click()
    {
        Play("Level 03");
        // NextLevelButton sits on a panel that is hidden during play, so the click only logs a
        // message and the scene stays the same.
        Run("click NextLevelButton", "frames 5");
        Assert.Contains("nothing clickable named NextLevelButton", Output);
        Assert.Equal("Level 03", Scene);
    }

    [Fact]
    public void Tutorial_window_opens_on_levels_1_2_6_and_every_fifth_to_41_only()
    {
        // Tutorials open on levels 1, 2 and 6, then on every fifth level through 41. Names use two
        // digits, so level 6 loads "Level 06".
        int[] tutorials = { 1, 2, 6, 11, 16, 21, 26, 31, 36, 41 };
        for (int level = 1; level <= 45; level++)
        {
            Host.Start("Level " + level.ToString("00"));
            Run("frames 1");
            // The tutorial window and the start button never show together. Exactly one of them is
            // active on each level.
            Assert.Equal(tutorials.Contains(level), Active("TutorialWindow"));
            Assert.Equal(!tutorials.Contains(level), Active("StartLevelButton"));
        }
        Host.Start("Level 06");
        Run("frames 1", "click TutorialCloseButton");
        Assert.True(Active("StartLevelButton") && Active("StartLevelLabelOne") && !Active("TutorialWindow"));
        Assert.Equal("Level 06", Text("StartLevelNumberLabel"));
        // Challenge levels never open the tutorial, even one numbered 01.
        Host.Start("ALevel 01");
        Run("frames 1");
        Assert.False(Active("TutorialWindow"));
    }

    [Fact]
    public void Jump_climbs_release_falls_the_player_moves_right_and_stays_on_screen()
    {
        Play("Level 03");
        Run("hold Jump 20");
        Assert.True(Player.transform.position.y > 5.6f);
        // Horizontal velocity is fixedDeltaTime times HorizontalSpeed, 0.02 x HorizontalSpeed with
        // the default step, compared to three decimals.
        Assert.Equal(Time.fixedDeltaTime * Player.HorizontalSpeed, Body.velocity.x, 3);
        // The camera leads the player by 5.25 x 1.5 = 7.875 units. The 5.25 is the controller's
        // normal xAxisOffset, checked in the slow-motion test.
        Assert.Equal(Player.transform.position.x + 5.25f * 1.5f, Find("Main Camera").transform.position.x, 3);
        Run("frames 60");
        Assert.True(Body.velocity.y < 0);
        // Placed just under the top, a jump cannot lift the player above its ScreenClamp limit.
        Place(Player.transform.position.x, 17.9f);
        Run("hold Jump 20", "frames 1");
        Assert.True(Player.transform.position.y <= Player.GetComponent<ScreenClamp>().MaxY);
        // With no input the player falls, and the game ends with the player between -5.5 and -5 in
        // y and the failed panel shown.
        RunUntil(() => Game.IsGameOver, 600);
        Assert.InRange(Player.transform.position.y, -5.5f, -5f);
        Assert.True(Shown("FailedMenu"));
    }

    [Fact]
    public void Magnet_turns_gravity_up_and_the_waterfall_swaps_its_cells()
    {
        Play("Level 03");
        // x 100 is inside the magnet zone, so gravity points up and three frames of Jump thrust
        // then drive the body downward.
        Place(100, 9);
        Assert.True(Game.IsInvertedPolarity);
        Assert.True(Physics.gravity.y > 0);
        Body.velocity = Vector3.zero;
        Run("hold Jump 3");
        Assert.True(Body.velocity.y < 0);
        Place(90, 9);
        Assert.False(Game.IsInvertedPolarity);
        Assert.True(Physics.gravity.y < 0);

        // In the waterfall the flying speed becomes DefaultVelocityForWaterfall and Cell1 replaces
        // Cell0.
        Place(130, 9.5f);
        Assert.True(Game.IsInWaterfallGravity);
        Assert.Equal(Player.DefaultVelocityForWaterfall, Player.FlyingSpeed);
        Assert.True(Active("WaterfallPart0/Cell1") && !Active("WaterfallPart0/Cell0"));
        // The part's z scale shrinks with height: at y 9.5 it is 10 - 9.5 x 10 / 19 = 5, compared
        // to one decimal. Leaving the waterfall restores 10.
        Assert.Equal(10 - 9.5f * 10 / 19f, Find("WaterfallPart0").transform.localScale.z, 1);
        Place(160, 9);
        Assert.False(Game.IsInWaterfallGravity);
        Assert.True(Active("WaterfallPart0/Cell0") && !Active("WaterfallPart0/Cell1"));
        Assert.Equal(10f, Find("WaterfallPart0").transform.localScale.z);
    }

    [Fact]
    public void Coins_count_in_training_and_fuel_fills_up_to_the_maximum()
    {
        Play("Level 03");
        GameObject coin = Find("Coin");
        // The first coin, at x 10, scores 1 and lights Star1 only. The coin hides its mesh but
        // keeps playing its pickup sound.
        Place(10, 9);
        Assert.Equal(1, Game.Coins);
        Assert.True(Find<UISlicedSprite>("StarsPanel/Star1").enabled && !Find<UISlicedSprite>("StarsPanel/Star2").enabled);
        Assert.False(coin.GetComponent<MeshRenderer>().enabled);
        Assert.True(coin.GetComponent<AudioSource>().isPlaying);
        // Half a unit further still touches the same coin, which does not count twice.
        Place(10.5f, 9);
        Assert.Equal(1, Game.Coins);
        Place(16, 9);
        Place(22, 9);
        Assert.Equal(3, Game.Coins);
        Assert.True(Find<UISlicedSprite>("StarsPanel/Star3").enabled);
        // Fuel of 90 plus the pickup at x 28 ends at 100, not above it.
        Game.Fuel = 90;
        Place(28, 9);
        Assert.Equal(100, Game.Fuel);
        // 70 frames later the coin object itself is gone.
        Run("frames 70");
        Assert.True(coin == null);

        // In a challenge level the same pickup adds no coin.
        Play("ALevel 01");
        Place(10, 9);
        Assert.Equal(0, Game.Coins);
    }

    [Fact]
    public void Challenge_thrust_costs_fuel_at_most_every_quarter_second_and_an_empty_tank_crashes()
    {
        Play("ALevel 01");
        Run("hold Jump 30");
        // Half a second of thrust spends a few units. The bar shows fuel out of 100, so 95 reads
        // as 0.95.
        Assert.InRange(Game.Fuel, 92, 98);
        Assert.Equal(Game.Fuel / 100f, Find<UISlider>("FuelBar").sliderValue, 3);
        // From 2 units, a third of a second of thrust empties the tank. That turns off control and
        // starts the wait for the game-over menu.
        Game.Fuel = 2;
        Run("hold Jump 20");
        Assert.Equal(0, Game.Fuel);
        Assert.False(Player.enabled);
        Assert.True(Game.IsWaitingForGameOverMenu);

        // Thrust in a training level leaves fuel at 100.
        Play("Level 03");
        Run("hold Jump 30");
        Assert.Equal(100, Game.Fuel);
    }

    [Fact]
    public void An_obstacle_disables_control_spins_the_body_and_takes_a_life()
    {
        Play("Level 03");
        // Hitting the obstacle at x 60, y 17 frees every constraint so the body spins. It also
        // hides the shadow and shows the halo until the life is taken.
        Place(60, 17);
        Assert.False(Player.enabled);
        Assert.Equal(RigidbodyConstraints.None, Body.constraints);
        Assert.NotEqual(0f, Body.angularVelocity.z);
        Assert.False(Active("Shadow"));
        Assert.True(Active("Halo"));
        RunUntil(() => Game.Lives == 2, 400);
        Assert.False(Active("Halo"));
        Assert.False(Game.IsGameOver);
    }

    [Fact]
    public void The_last_life_ends_the_game_and_impacts_wait_for_the_sequence()
    {
        Play("Level 03");
        // With one life left, an extra Impact during the hit sequence must not take a second life,
        // so Lives stops at 0.
        Game.Lives = 1;
        Place(60, 17);
        Game.Impact(new Collision());
        RunUntil(() => Game.IsGameOver, 400);
        Assert.Equal(0, Game.Lives);
        Assert.True(Shown("FailedMenu"));
    }

    [Fact]
    public void Touching_an_enemy_plays_its_clip_spawns_blood_and_counts_it()
    {
        Play("Level 03");
        GameObject enemy = Find("SideEnemy/Enemy");
        // At y 3 the enemy plays piernas and blood spawns. The enemy is destroyed a frame after
        // Objectives reaches 100.
        Place(20, 3);
        Assert.Equal("piernas", Find<Animation>("SideEnemy/Enemy").playing);
        Assert.Contains(Host.Objects, g => g.name == "Blood(Clone)");
        RunUntil(() => Game.Objectives == 100, 120);
        Run("frames 1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void Hit_zone_follows_the_player_height()
    {
        // The clip played depends on the player's height at x 20: y 3 plays piernas, 7 plays torso
        // and 12 plays cabeza, each from a fresh level.
        foreach ((float y, string clip) in new[] { (3f, "piernas"), (7f, "torso"), (12f, "cabeza") })
        {
            Play("Level 03");
            Place(20, y);
            Assert.Equal(clip, Find<Animation>("SideEnemy/Enemy").playing);
        }
    }

    [Fact]
    public void Enemies_wake_within_20_units_after_ten_seconds_turn_and_run()
    {
        Play("Level 03");
        Cruise(-20.5f, 15);
        Body.velocity = Vector3.zero;
        // 610 frames are a little over ten seconds at 1/60 s. While the player is far away, the
        // enemy has not woken.
        Run("frames 610");
        Assert.Null(Find<Animation>("SideEnemy/Enemy").playing);
        Cruise(0.5f, 15);
        Body.velocity = Vector3.zero;
        // Within range the enemy plays turn, then run after 40 frames.
        Run("frames 2");
        Assert.Equal("turn", Find<Animation>("SideEnemy/Enemy").playing);
        float x = Find("SideEnemy").transform.position.x;
        Run("frames 40");
        Assert.Equal("run", Find<Animation>("SideEnemy/Enemy").playing);
        Assert.True(Find("SideEnemy").transform.position.x > x);
        x = Find("SideEnemy").transform.position.x;
        // 60 frames are one second, and the enemy covers exactly 10 units in it, so it runs at 10
        // units per second.
        Run("frames 60");
        Assert.Equal(x + 10, Find("SideEnemy").transform.position.x, 3);

        Play("Level 03");
        Cruise(0.5f, 15);
        Body.velocity = Vector3.zero;
        Run("frames 610");
        Assert.Equal("turn", Find<Animation>("SideEnemy/Enemy").playing);
        // StopRunning during the turn keeps the turn clip and leaves the enemy at x 20.
        Find<EnemyMovement>("SideEnemy/Enemy").StopRunning();
        Run("frames 40");
        Assert.Equal("turn", Find<Animation>("SideEnemy/Enemy").playing);
        Assert.Equal(20f, Find("SideEnemy").transform.position.x);
    }

    [Fact]
    public void Challenge_enemies_passed_unhit_are_an_impact_and_about_a_third_are_removed()
    {
        Host.Start("ALevel 01");
        // The random destroyer is turned off so that the enemy stays and the pass-by can be
        // tested.
        Find<EnemyRandomDestroyer>("SideEnemy/Enemy").enabled = false;
        Run("frames 1", "click StartLevelButton");
        Cruise(-1000, 15);
        Run("frames 610");
        Assert.True(Player.enabled);
        // After the ten-second wait, passing the unhit enemy at x 25 counts as an impact and
        // disables control.
        Cruise(25, 15);
        Run("frames 2");
        Assert.False(Player.enabled);

        int removed = 0;
        // Over 30 loads, about a third, near 10, should be removed. The wide bound of 1 to 25
        // allows for chance.
        for (int i = 0; i < 30; i++)
        {
            Host.Start("ALevel 01");
            Run("frames 1");
            if (!Active("SideEnemy")) removed++;
        }
        Assert.InRange(removed, 1, 25);
        // A training level keeps its enemy.
        Host.Start("Level 03");
        Run("frames 1");
        Assert.True(Active("SideEnemy"));
    }

    [Fact]
    public void The_sensor_near_the_main_objective_slows_the_camera_and_leaving_restores_it()
    {
        Play("Level 03");
        Cruise(33, 15);
        Body.velocity = Vector3.zero;
        // Near the main objective the sensor lowers timeScale. Moving back to x 25 lets it return
        // to exactly 1.
        Run("frames 60");
        Assert.True(Time.timeScale < 1);
        Cruise(25, 15);
        Body.velocity = Vector3.zero;
        RunUntil(() => Time.timeScale == 1, 2000);
    }

    [Fact]
    public void Keys_A_and_S_blend_the_camera_and_time_to_slow_motion_and_back()
    {
        Play("Level 03");
        Cruise(-500, 15);
        Camera camera = Find<Camera>("Main Camera");
        CameraController controller = Find<CameraController>("Main Camera");
        Run("key A");
        // Key A blends to timeScale 0.25, field of view 45, xAxisOffset 1 and camera y 6.75. Key S
        // blends back to 1, 60, 5.25 and y 8.892578.
        RunUntil(() => Time.timeScale == 0.25f);
        Assert.Equal(45f, camera.fov);
        Assert.Equal(1f, controller.xAxisOffset);
        Assert.Equal(6.75f, camera.transform.position.y);
        Run("key S");
        RunUntil(() => Time.timeScale == 1f);
        Assert.Equal(60f, camera.fov);
        Assert.Equal(5.25f, controller.xAxisOffset);
        Assert.Equal(8.892578f, camera.transform.position.y);
        Game.IsPaused = false;
        // Pausing mid-blend sets timeScale to 0. Resume returns it to a value still between 0.25
        // and 1 rather than jumping to the end.
        Run("key A", "frames 5", "click PauseButton", "frames 10");
        Assert.Equal(0f, Time.timeScale);
        Run("click ResumeButton", "frames 1");
        Assert.InRange(Time.timeScale, 0.25f, 0.99f);
    }

    [Fact]
    public void Training_victory_saves_the_coins_and_completion_and_shows_the_panel()
    {
        Play("Level 03");
        // The coins at x 10 and 16 give 2 stars, then the objective at x 45 wins.
        Place(10, 9);
        Place(16, 9);
        Place(45, 7);
        RunUntil(() => Game.IsMainObjectiveAchieved, 120);
        Run("frames 1");
        Assert.Equal(100, Game.Objectives);
        Assert.True(Shown("VictoryMenu"));
        Assert.Equal(0f, Time.timeScale);
        // Level 03 is stored as index 2, so the third entry of the saved coin list is 2:
        // "0|0|2|0".
        Assert.Equal(2, GameController.Profile.GetLevelCoins(2));
        Assert.True(GameController.Profile.IsLevelCompleted(2));
        Assert.Equal("2", Text("StarsCollectedLabel"));
        Assert.Equal("Level 03", Text("CurrentLevelLabelVictory"));
        Assert.True(Find<UISlicedSprite>("Star2Victory").enabled && !Find<UISlicedSprite>("Star3Victory").enabled);
        Assert.StartsWith("0|0|2|0", PlayerPrefs.GetString("DP_1_Arcade_CoinsPerLevel"));
        Run("click NextLevelButton");
        RunUntilScene("Level 04");
    }

    [Fact]
    public void A_victory_keeps_the_better_coin_count()
    {
        // A stored best of 3 for index 2 outranks this run's single coin, and the total also keeps
        // the 3.
        GameController.Profile.SetLevelCoins(2, 3);
        Play("Level 03");
        Place(10, 9);
        Place(45, 7);
        RunUntil(() => Game.IsMainObjectiveAchieved, 120);
        Assert.Equal(3, GameController.Profile.GetLevelCoins(2));
        Assert.Equal(3, GameController.Profile.TotalCoins);
    }

    [Fact]
    public void Game_over_shows_the_failed_panel_and_challenge_results_follow_the_best_level()
    {
        Play("Level 03");
        RunUntil(() => Game.IsGameOver, 600);
        Run("frames 1");
        Assert.True(Shown("FailedMenu") && !Shown("VictoryMenu"));

        // With the best challenge level at 2, a game over on level 2 is no new best, so the failed
        // panel shows. Labels print CurrentLevel + 1 in two digits, so level 2 reads 03.
        GameController.Profile.LevelAchievedMasterMode = 2;
        Play("ALevel 01");
        Game.CurrentLevel = 2;
        Game.GameOver();
        Run("frames 1");
        Assert.True(Shown("FailedMenu") && !Shown("VictoryChallengeMenu"));
        Assert.Equal("You reached level 03", Text("CurrentLevelLabelFailedChallenge"));

        Play("ALevel 01");
        // Level 3 beats the best of 2, so the same end shows the challenge victory panel, reading
        // 04.
        Game.CurrentLevel = 3;
        RunUntil(() => Game.IsGameOver, 600);
        Run("frames 1");
        Assert.True(Shown("VictoryChallengeMenu") && !Shown("FailedMenu"));
        Assert.Equal("You reached level 04", Text("CurrentLevelLabelVictoryChallenge"));

        Play("ALevel 01");
        // A victory at CurrentLevel 44 shows RealWinnerMenu instead of either panel.
        Game.CurrentLevel = 44;
        Game.Victory();
        Run("frames 1");
        Assert.True(Shown("RealWinnerMenu") && !Shown("VictoryChallengeMenu") && !Shown("FailedMenu"));
    }

    [Fact]
    public void The_end_trigger_is_live_after_ten_seconds_and_ends_a_training_level()
    {
        Play("Level 03");
        // The end trigger at x 297 does nothing in the first ten seconds. After 610 frames it ends
        // the training level as a failure.
        Cruise(297, 15);
        Run("frames 10");
        Assert.False(Game.IsGameOver);
        Cruise(-1000, 15);
        Run("frames 610");
        Cruise(297, 15);
        Run("frames 10");
        Assert.True(Game.IsGameOver);
        Assert.True(Shown("FailedMenu"));
    }

    [Fact]
    public void A_challenge_loads_the_next_segment_ahead_and_counts_the_level_up()
    {
        Play("ALevel 01");
        Cruise(240, 15);
        // Key N loads ALevel 02 additively, with its GameRoot at x 300. 200 frames later the old
        // root is gone and CurrentLevel is 1.
        Run("key N", "frames 1");
        Assert.Contains("Loaded scene (additive) ALevel 02", Output);
        GameObject[] roots = SearchUtils.FindObjectsWithName("GameRoot");
        Assert.Equal(2, roots.Length);
        Assert.Equal(300f, roots[1].transform.position.x);
        Run("frames 200");
        Assert.Single(SearchUtils.FindObjectsWithName("GameRoot"));
        Assert.Equal(1, Game.CurrentLevel);
        Run("key M");
        Assert.Contains("Loaded scene (additive) ALevel 07", Output);

        Host.Start("ALevel 01");
        // Both enemy scripts are off, so the enemy cannot end the run before the end trigger at x
        // 297 loads the next segment, this time at x 400.
        Find<EnemyRandomDestroyer>("SideEnemy/Enemy").enabled = false;
        Find<EnemyBase>("SideEnemy/Enemy").enabled = false;
        Run("frames 1", "click StartLevelButton");
        Cruise(-1000, 15);
        Run("frames 610");
        Output.Clear();
        Cruise(297, 15);
        Run("frames 10");
        Assert.Contains("Loaded scene (additive) ALevel 02", Output);
        Assert.Equal(400f, SearchUtils.FindObjectsWithName("GameRoot")[1].transform.position.x);
    }

    [Fact]
    public void Pause_and_resume_by_button_and_Escape()
    {
        Play("Level 03");
        Run("click PauseButton", "frames 2");
        Assert.True(Game.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        Run("click ResumeButton", "frames 1");
        Assert.False(Game.IsPaused || Shown("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        // Escape opens the pause menu, and a second Escape resumes.
        Run("key Escape", "frames 2");
        Assert.True(Game.IsPaused && Shown("PauseMenu"));
        Run("key Escape");
        Assert.False(Game.IsPaused);
    }

    [Fact]
    public void Restart_quit_and_level_selection_leave_the_level()
    {
        Play("Level 03");
        // Restart passes through LoadingScreen before reloading Level 03.
        Run("click PauseButton", "frames 2", "click RestartButton");
        RunUntilScene("LoadingScreen");
        RunUntilScene("Level 03");
        Play("Level 03");
        Run("click PauseButton", "frames 2", "click QuitToMenuButton");
        RunUntilScene("Menu");
        Play("Level 03");
        Run("click PauseButton", "frames 2", "click QuitToLevelSelectionButton");
        RunUntilScene("StartGameMenu");
        Run("frames 1");
        Assert.True(Active("SelectLevelTrainingMode"));

        Play("ALevel 01");
        // Restarting a challenge stores CurrentLevel 4 as the best, both in the profile and in
        // prefs, before the scene reloads.
        Game.CurrentLevel = 4;
        Run("click PauseButton", "frames 2", "click RestartButton");
        Assert.Equal(4, GameController.Profile.LevelAchievedMasterMode);
        Assert.Equal(4, PlayerPrefs.GetInt("DP_1_LevelMasterMode"));
        RunUntilScene("ALevel 01");
        Play("ALevel 01");
        // Quitting to the menu stores 6 the same way.
        Game.CurrentLevel = 6;
        Run("click PauseButton", "frames 2", "click QuitToMenuButton");
        Assert.Equal(6, GameController.Profile.LevelAchievedMasterMode);
    }

    [Fact]
    public void Escape_after_the_end_or_in_the_tutorial_goes_back_to_the_start_menu()
    {
        Play("Level 03");
        RunUntil(() => Game.IsGameOver, 600);
        // Escape after the end returns to StartGameMenu. It shows training level selection after a
        // training level and InfoPanelChallengeModeTwo after a challenge.
        Run("key Escape");
        RunUntilScene("StartGameMenu");
        Run("frames 1");
        Assert.True(Active("SelectLevelTrainingMode"));

        Play("ALevel 01");
        RunUntil(() => Game.IsGameOver, 600);
        Run("key Escape");
        RunUntilScene("StartGameMenu");
        Run("frames 1");
        Assert.True(Active("InfoPanelChallengeModeTwo"));

        Host.Start("Level 01");
        // Escape during Level 01's tutorial also returns to StartGameMenu.
        Run("frames 1", "key Escape");
        RunUntilScene("StartGameMenu");
    }
}
