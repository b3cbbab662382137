// Test helper for the level scenes: starting a level and placing the player.
using UnityEngine;

public abstract class LevelTest : GameTest
{
    protected static GameController Game { get { return GameController.GetGameController(); } }
    protected static PlayerController Player { get { return Game.PlayerController; } }
    protected static Rigidbody Body { get { return Player.rigidbody; } }

    /// <summary>Opens the level and clicks through its start window (closing a tutorial first).</summary>
    protected static void Play(string scene)
    {
        Host.Start(scene);
        Run("frames 1");
        if (Active("TutorialCloseButton")) Run("click TutorialCloseButton");
        Run("click StartLevelButton");
    }

    /// <summary>Puts the player at (x, y) and lets it fly straight right: with IsPaused the controller stops steering and gravity.</summary>
    protected static void Cruise(float x, float y)
    {
        Game.IsPaused = true;
        Body.velocity = new Vector3(24, 0, 0);
        Player.transform.position = new Vector3(x, y, 0);
    }

    protected static void Place(float x, float y)
    {
        Player.transform.position = new Vector3(x, y, 0);
        Run("frames 3");
    }

    protected static void RunUntil(System.Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames && !condition(); i++) Host.Frame();
        Xunit.Assert.True(condition());
    }
}
