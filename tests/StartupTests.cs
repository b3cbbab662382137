/*
 * Covers startup: the intro movie leading through the loading screen to the menu, and the loading
 * screen's delayed level load.
 */
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void Intro_plays_the_movie_then_goes_through_the_loading_screen_to_the_menu()
    {
        Host.Start("Intro");
        Assert.True(Reported("PlayFullScreenMovie Intro.mp4"));
        Run("frames 150");
        Assert.Contains("Loaded scene LoadingScreen", Output);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void Loading_screen_waits_a_second_then_loads_the_named_level()
    {
        LoadingScreen.LoadLevel("ExtrasMenu", true);
        // After 50 frames the loading screen is still showing, and by 70 frames the named level
        // has loaded.
        Run("frames 50");
        Assert.Equal("LoadingScreen", Scene);
        Run("frames 20");
        Assert.Equal("ExtrasMenu", Scene);
    }

    [Fact]
    public void Loading_screen_with_no_name_logs_and_loads_nothing()
    {
        // An empty level name leaves the loading screen in place and only logs an error.
        LoadingScreen.LoadLevel("", true);
        Run("frames 120");
        Assert.Contains("[log] No level specified... Unable to load!!!", Output);
        Assert.Equal("LoadingScreen", Scene);
    }
}
