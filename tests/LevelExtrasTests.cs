/*
 * These tests check level features beyond core flight: debug labels, objects switched on and off
 * by distance, dragging, blood and fade effects, parallax and the guillotine throw. Each test
 * drives a level with typed commands and frame runs, then asserts on labels, components and
 * positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelExtrasTests : LevelTest
{
    [Fact]
    public void Debug_timer_and_FPS_labels()
    {
        // The variable is set only around Host.Start, so it is read when the scene starts. The
        // second start below runs without it and has no DebugPanel.
        System.Environment.SetEnvironmentVariable("SHOW_DEBUG_INFO", "1");
        Host.Start("Level 03");
        System.Environment.SetEnvironmentVariable("SHOW_DEBUG_INFO", null);
        Run("frames 1", "click StartLevelButton");
        Cruise(-500, 15);
        Run("frames 70");
        Assert.Equal("[ffffff]Coins: [ff0000]0", Text("CoinsLabel"));
        Assert.Equal("[ffffff]Lives: [ff0000]3", Text("LivesLabel"));
        Assert.Equal("[ffffff]Score: [ff0000]0", Text("ScoreLabel"));
        Assert.Equal("[ffffff]Fuel: [ff0000]100", Text("FuelLabel"));
        Assert.Equal("Level 03", Text("CurrentLevelLabel"));
        Assert.Matches(@"^Time: \[ff0000\]00:01:\d{3}$", Text("Timer"));
        // Every frame in this engine lasts exactly 1/60 s, so the FPS reading is exactly 60.00
        // rather than a range.
        Assert.Equal("[ffffff]FPS: [ff0000]60.00", Text("FPSLabel"));

        Host.Start("Level 03");
        Run("frames 1");
        Assert.False(Active("DebugPanel"));
    }

    [Fact]
    public void Objects_activate_by_distance_and_their_sounds_stop_with_the_game()
    {
        Play("Level 03");
        GameObject saw = Find("MovingSaw");
        Assert.False(saw.GetComponent<iTween>().enabled);
        // Coming into range turns on the saw's iTween, its movement and its sound. Moving on to x
        // 125 turns both the iTween and the sound off again.
        Cruise(25, 15);
        Run("frames 2");
        Assert.True(saw.GetComponent<iTween>().enabled);
        Assert.True(Find<AudioSource>("SawSound").isPlaying);
        float y = saw.transform.position.y;
        Run("frames 5");
        Assert.NotEqual(y, saw.transform.position.y);
        Cruise(125, 15);
        Run("frames 2");
        Assert.False(saw.GetComponent<iTween>().enabled);
        Assert.False(Find<AudioSource>("SawSound").isPlaying);

        Play("Level 03");
        Cruise(25, 15);
        Run("frames 2");
        Game.IsPaused = false;
        Run("click PauseButton", "frames 1");
        Assert.False(Find<AudioSource>("SawSound").isPlaying);
    }

    [Fact]
    public void Objects_set_to_go_are_destroyed_beyond_range()
    {
        Play("Level 03");
        GameObject saw = Find("MovingSaw");
        // With this flag set, leaving range destroys the saw rather than only disabling it. The ==
        // null check below is what detects that.
        saw.GetComponent<ActivateByDistanceBehavior>().DestroyObjectOnDeactivation = true;
        Cruise(25, 15);
        Run("frames 2");
        Cruise(125, 15);
        Run("frames 2");
        Assert.True(saw == null);
    }

    [Fact]
    public void A_drag_that_starts_on_the_object_moves_it_until_a_limit()
    {
        Play("Level 03");
        Cruise(-500, 15);
        GameObject draggable = Find("Draggable");
        // The first touch has no delta, so the move of 8 pixels shifts the object 8 units, one
        // unit per pixel.
        Run("touch 480 320", "move 488 320");
        Assert.Equal(8f, draggable.transform.localPosition.x);
        Run("frames 2");
        Assert.True(draggable.GetComponent<GesturesController>().DenyRightDrag);
        // Past the limit, right drags are denied, so this +7 move is ignored. The position 495 is
        // still kept as the last touch.
        Run("move 495 320");
        Assert.Equal(8f, draggable.transform.localPosition.x);
        // The delta is taken from the last touch, 485 - 495 = -10, so x goes from 8 to -2. Two
        // frames later the limit is lifted.
        Run("move 485 320");
        Assert.Equal(-2f, draggable.transform.localPosition.x);
        Run("frames 2");
        Assert.False(draggable.GetComponent<GesturesController>().DenyRightDrag);
        // A new drag that starts away from the object, at 10,10, does not move it.
        Run("release", "touch 10 10", "move 40 10");
        Assert.Equal(-2f, draggable.transform.localPosition.x);
    }

    [Fact]
    public void Blood_splashes_fade_away_and_the_overlay_fades_in_and_out()
    {
        Host.Start("Level 03");
        Run("frames 1");
        Find<BloodSplash>("BloodSplash").Splash(10);
        Assert.Equal(3, Host.Objects.Count(g => g.GetComponent<BloodDestroyer>() != null));
        // After 100 frames the splashes are partly faded. By 210 frames every splash has removed
        // itself.
        Run("frames 100");
        float alpha = Host.Objects.First(g => g.GetComponent<BloodDestroyer>() != null).guiTexture.color.a;
        Assert.InRange(alpha, 0.2f, 0.3f);
        Run("frames 110");
        Assert.DoesNotContain(Host.Objects, g => g.GetComponent<BloodDestroyer>() != null);

        Play("Level 03");
        Cruise(-500, 15);
        Fade fade = Find<Fade>("Fade");
        fade.StartCoroutine(fade.FadeIn());
        // The bounds fit a linear change of about 0.3 per second. Alpha is about 0.3 after one
        // second of fade-in, capped at 1 by 3.5 s, and about 0.7 one second into the fade-out.
        Run("frames 60");
        Assert.InRange(GUI.color.a, 0.28f, 0.32f);
        Run("frames 150");
        Assert.InRange(GUI.color.a, 1f, 1.01f);
        fade.StartCoroutine(fade.FadeOut());
        Run("frames 60");
        Assert.InRange(GUI.color.a, 0.68f, 0.72f);
    }

    [Fact]
    public void Parallax_scrolls_until_disabled()
    {
        Play("Level 03");
        Transform layer = Find("Parallax").transform;
        Run("frames 10");
        float x = layer.position.x;
        Assert.True(x > 0);
        // After this the layer keeps its x exactly, whereas the ten frames before moved it to a
        // positive x.
        Game.DisableParallax();
        Run("frames 10");
        Assert.Equal(x, layer.position.x);
    }

    [Fact]
    public void Guillotine_hides_then_is_thrown()
    {
        Play("Level 03");
        Cruise(-500, 15);
        Player.HideGuillotine();
        Assert.Null(Find("Character").transform.parent);
        Assert.False(Player.GetComponent<MeshRenderer>().enabled || Find<MeshRenderer>("guillotine_weapon").enabled);
        float x = Player.transform.position.x;
        Player.ThrowGuillotine();
        Assert.True(Player.GetComponent<MeshRenderer>().enabled);
        Assert.False(Active("guillotine_weapon"));
        Assert.True(Find<Projector>("Projector").enabled);
        while (Player.transform.position.x == x) Host.Frame();
        Assert.True(Body.velocity.x > 24);
    }
}
