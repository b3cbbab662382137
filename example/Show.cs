// What "show" prints: the scene, its active objects, panels, labels, sliders and the game's figures.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Show
{
    /// <summary>
    /// Joins names from the root down, for example "UI Root/HUD/Timer"; Commands.Named matches
    /// against this string.
    /// </summary>
    public static string Path(GameObject g)
    {
        return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
    }

    public static string Scene()
    {
        StringBuilder text = new StringBuilder();
        // Labels, sliders and stars come only from objects active in the hierarchy, while the
        // panel line reads every object.
        List<GameObject> active = Host.Objects.Where(g => g.activeInHierarchy).ToList();
        text.AppendLine("scene: " + Application.loadedLevelName + "  time: " + Time.time.ToString("F2") + "  timeScale: " + Time.timeScale.ToString("F2"));
        // Each name is listed once, so the three Coin objects show as a single Coin.
        text.AppendLine("active: " + string.Join(", ", active.Select(g => g.name).Distinct()));
        // A panel counts as shown only when its UIPanel is enabled and its object is active in the
        // hierarchy.
        text.AppendLine("panels: " + string.Join(", ", Host.Objects.Select(g => g.GetComponent<UIPanel>()).Where(p => p != null).Select(p => p.name + (p.enabled && p.gameObject.activeInHierarchy ? " (shown)" : " (hidden)"))));
        // Disabled labels and labels with empty text are left out.
        foreach (UILabel label in active.Select(g => g.GetComponent<UILabel>()).Where(l => l != null && l.enabled && l.text.Length > 0))
            text.AppendLine("label " + label.name + ": " + label.text);
        foreach (UISlider slider in active.Select(g => g.GetComponent<UISlider>()).Where(s => s != null))
            text.AppendLine("slider " + slider.name + ": " + slider.sliderValue.ToString("F2"));
        GameController game = GameController.GetGameController();
        // Game figures are printed only while a GameController exists and its object is active, so
        // menu scenes print none.
        if (game != null && game.gameObject.activeInHierarchy)
        {
            text.AppendLine(string.Format("game: level {0}, coins {1}, objectives {2}, lives {3}, fuel {4}/{5}, paused {6}, game over {7}, main objective {8}",
                game.CurrentLevel, game.Coins, game.Objectives, game.Lives, game.Fuel, game.MaxFuel, game.IsPaused, game.IsGameOver, game.IsMainObjectiveAchieved));
            text.AppendLine("player: " + game.PlayerController.transform.position + (game.PlayerController.enabled ? "" : " (controller disabled)"));
            // Any enabled sprite whose name starts with Star counts, Star1Victory included, unless
            // its panel is disabled.
            text.AppendLine("stars lit: " + string.Join(", ", active.Select(g => g.GetComponent<UISlicedSprite>())
                .Where(s => s != null && s.enabled && s.name.StartsWith("Star") && InShownPanel(s))
                .Select(s => s.name)));
        }
        // TrimEnd drops the newline left by the last AppendLine.
        return text.ToString().TrimEnd();
    }

    /// <summary>A sprite counts only while its panel is shown.</summary>
    static bool InShownPanel(Component c)
    {
        // A sprite outside any panel always counts as shown.
        UIPanel panel = UIPanel.Find(c.transform);
        return panel == null || panel.enabled;
    }

    public static string Object(string name)
    {
        // An active match is preferred. Failing that, the first match of any state is used, so
        // inactive objects can still be inspected.
        GameObject g = Commands.Find(name) ?? Host.Objects.FirstOrDefault(o => Commands.Named(o, name));
        if (g == null) return "no object named " + name;
        StringBuilder text = new StringBuilder(Path(g) + (g.activeInHierarchy ? " (active)" : " (inactive)") + " at " + g.transform.position);
        foreach (Component c in g.GetComponents(typeof(Component)))
        {
            text.Append("\n  " + c.GetType().Name);
            if (c is Behaviour && !((Behaviour)c).enabled) text.Append(" (disabled)");
            if (c is Collider && !((Collider)c).enabled) text.Append(" (disabled)");
            if (c is Renderer && !((Renderer)c).enabled) text.Append(" (hidden)");
            if (c is UILabel) text.Append(": " + ((UILabel)c).text);
            if (c is UIImageButton) text.Append(": " + ((UIImageButton)c).normalSprite);
            if (c is AudioSource) text.Append(": volume " + ((AudioSource)c).volume.ToString("F2") + (((AudioSource)c).isPlaying ? ", playing" : ""));
            if (c is Animation) text.Append(": " + ((Animation)c).playing);
            if (c is Transform) text.Append(": local scale " + ((Transform)c).localScale);
            if (c is UIButtonSound) text.Append(": volume " + ((UIButtonSound)c).volume.ToString("F2"));
            if (c is Camera) text.Append(": field of view " + ((Camera)c).fieldOfView.ToString("F2"));
            if (c is Rigidbody) text.Append(": velocity " + ((Rigidbody)c).velocity + ", angular velocity " + ((Rigidbody)c).angularVelocity);
            if (c is GUITexture) text.Append(": alpha " + ((GUITexture)c).color.a.ToString("F2"));
            // Fade reports the global GUI.color alpha, not a field of its own, so the figure is
            // whatever GUI.color holds at this moment.
            if (c is Fade) text.Append(": drawn alpha " + GUI.color.a.ToString("F2"));
        }
        return text.ToString();
    }
}
