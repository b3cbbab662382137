// The host's part: starts at "Intro" (or the scene named on the command line) and reads typed
// commands, one a line, until "quit" or the end of input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Culture is fixed first, so parsing typed numbers and every ToString("F2") in the printed
        // output use a dot as the decimal separator, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // AccountName takes FACEBOOK_NAME from the environment, or "Player" when that variable is
        // unset.
        FacebookAndroid.AccountName = Environment.GetEnvironmentVariable("FACEBOOK_NAME") ?? "Player";
        // Registration comes first, because Host.Start is handed a scene name that only Register
        // adds.
        Scenes.Register();
        Host.Start(args.Length > 0 ? args[0] : "Intro");
        string line;
        // The loop stops at end of input, when ReadLine gives null, or when Run returns false for
        // "quit". Either way PlayerPrefs.Save follows.
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
        PlayerPrefs.Save();
    }
}

public static class Commands
{
    /// <summary>Runs one typed command; false on "quit".</summary>
    public static bool Run(string line)
    {
        // Words are split on spaces with empty entries dropped, so "send  Player Jump 3" gives
        // send, Player, Jump, 3. Below, rest rejoins everything after the first word with single
        // spaces.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "quit": return false;
            // Arguments are indexed and parsed without checks, so a missing or non-numeric word
            // throws out of Run.
            case "frames": Host.Frames(int.Parse(words[1])); break;
            // The lookup and UICamera.Click run inside the callback handed to Host.Frame. A false
            // result from Click is printed rather than thrown.
            case "click": Host.Frame(() => { if (!UICamera.Click(Find(rest))) Host.Output("nothing clickable named " + rest); }); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Host.Frame(); break;
            case "hold":
                // The button stays held for the given number of frames, then one more frame runs
                // after the release.
                Input.HoldButton(words[1]);
                Host.Frames(int.Parse(words[2]));
                Input.ReleaseButton(words[1]);
                Host.Frame();
                break;
            case "touch": Input.Touch(Point(words), TouchPhase.Began); Host.Frame(); break;
            case "move": Input.Touch(Point(words), TouchPhase.Moved); Host.Frame(); break;
            // Ends the first touch at its last position, or at (0, 0) when no touch is active.
            case "release": Input.Touch(Input.touchCount > 0 ? Input.GetTouch(0).position : new Vector2(0, 0), TouchPhase.Ended); Host.Frame(); break;
            case "slider":
                Host.Frame(() =>
                {
                    GameObject slider = Find(words[1]);
                    if (slider == null) Host.Output("no slider named " + words[1]);
                    else slider.GetComponent<UISlider>().sliderValue = float.Parse(words[2], CultureInfo.InvariantCulture);
                });
                break;
            // The fourth word, if present, is the one argument passed on; otherwise null is sent.
            case "send": Host.Frame(() => Send(words[1], words[2], words.Length > 3 ? words[3] : null)); break;
            // With a name, show describes that object; without one, it prints the whole scene
            // summary.
            case "show": Host.Output(rest.Length > 0 ? Show.Object(rest) : Show.Scene()); break;
            default: Host.Output("unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>Sends the message by name, as GameObject.SendMessage does; a method returning IEnumerator starts as a coroutine.</summary>
    static void Send(string name, string method, string value)
    {
        // Only one component gets a coroutine started: the first MonoBehaviour, in GetComponents
        // order, whose type has an instance method of that name returning IEnumerator.
        GameObject target = Find(name);
        if (target == null) { Host.Output("no object named " + name); return; }
        MonoBehaviour routine = target.GetComponents(typeof(MonoBehaviour)).OfType<MonoBehaviour>().FirstOrDefault(b =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.ReturnType == typeof(IEnumerator));
        // Without such a coroutine the call falls back to SendMessage with the value.
        if (routine != null) routine.StartCoroutine(method, value);
        else target.SendMessage(method, value);
    }

    static Vector2 Point(string[] words)
    {
        // Words 1 and 2 are screen coordinates, so "touch 480 320" gives (480, 320), the centre of
        // the 960×640 screen.
        return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
    }

    /// <summary>The first active object whose name, or path ending ("Parent/Child"), is the given one.</summary>
    public static GameObject Find(string path)
    {
        // The order of Host.Objects decides which match wins when several active objects share a
        // name; inactive objects are never returned.
        return Host.Objects.FirstOrDefault(g => g.activeInHierarchy && Named(g, path));
    }

    public static bool Named(GameObject g, string path)
    {
        string full = Show.Path(g);
        // "Child" matches "Root/Parent/Child" through the suffix test, while the leading slash
        // keeps "hild" from matching it.
        return full == path || full.EndsWith("/" + path);
    }
}
