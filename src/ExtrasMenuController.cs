/*
 * Runs the extras menu scene. Start finds the extras and wallpapers panels and the two social
 * buttons by name, shows the extras panel and applies the profile's volumes to button sounds,
 * audio sources and the background music. Button presses are dispatched by the sender's name, and
 * Escape goes back one level according to which panel is active. The Language string in
 * PlayerPrefs decides which social button is shown and which links open.
 */
using UnityEngine;

public class ExtrasMenuController : MonoBehaviour
{
    private UIPanel _extrasPanel;
    private UIAnchor _wallpapersPanel;

    private GameObject _facebookButton;
    private GameObject _weiboButton;

    void Start()
    {
        // Restores normal time speed whatever value an earlier scene left.
        Time.timeScale = 1;

        _extrasPanel = GameObject.Find("ExtrasPanel") != null ? GameObject.Find("ExtrasPanel").GetComponent<UIPanel>() : null;

        _wallpapersPanel = GameObject.Find("WallpapersPanel").GetComponent<UIAnchor>();

        _facebookButton = GameObject.Find("FacebookUrlButton");

        _weiboButton = GameObject.Find("WeiboUrlButton");

        ShowExtrasMenu();

        LoadSoundAndMusicSettingsFromProfile();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With neither panel active GetActiveWindow returns null, which matches no case, so
            // Escape does nothing.
            switch (GetActiveWindow())
            {
                case "Extras": ShowMainMenu(); break;
                case "WallPapers": ShowExtrasMenu(); break;
            }
        }
    }

    private void LoadSoundAndMusicSettingsFromProfile()
    {
        var buttonSounds = FindSceneObjectsOfType(typeof(UIButtonSound));

        if (buttonSounds != null && buttonSounds.Length > 0)
        {
            foreach (UIButtonSound o in buttonSounds)
            {
                o.volume = GameController.Profile.SoundFxVolume;
            }
        }

        var audioSources = FindSceneObjectsOfType(typeof(AudioSource));

        if (audioSources != null && audioSources.Length > 0)
        {
            foreach (AudioSource o in audioSources)
            {
                // Matched by object name; the background music gets MusicVolume below instead of
                // the effects volume.
                if (o.name != "Background Music")
                {
                    o.volume = GameController.Profile.SoundFxVolume;
                }
            }
        }

        AudioSource audio = GameObject.Find("Background Music").GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.volume = GameController.Profile.MusicVolume;
        }
    }

    public void ButtonPressed(GameObject sender)
    {
        // Dispatch is by GameObject name, so renaming a button in the scene silently disconnects
        // it.
        switch (sender.name)
        {
            case "ReturnMainMenuButton": ShowMainMenu(); break;
            case "WeiboButton": break;
            case "ExtrasButton": ShowExtrasMenu(); break;
            case "CloseButton": ShowMainMenu(); break;
            // Only this path saves the profile's options before leaving.
            case "CloseSettingsButton": ShowMainMenuOptionsSave(); break;
            case "TrailerButton": PlayMovieTrailer(); break;
            case "ReturnExtrasButton": ShowExtrasMenu(); break;
            case "WallpapersButton": ShowWallpapersMenu(); break;
            case "FacebookUrlButton": FacebookUrlButton(); break;
            case "WeiboUrlButton": WeiboUrlButton(); break;
        }

        // Volumes are reapplied after every button press, including names that match no case.
        LoadSoundAndMusicSettingsFromProfile();

    }

    private void WeiboUrlButton()
    {
        Application.OpenURL("http://weibo.example/studio-page");
    }

    private void FacebookUrlButton()
    {
        // A missing Language key reads as an empty string, which falls to the default link.
        bool isChineseTraditional = PlayerPrefs.GetString("Language") == "ChineseTraditional";

        if (isChineseTraditional)
        {
            Application.OpenURL("https://zh-cn.facebook.example/studio-page");
        }
        else
        {
            Application.OpenURL("https://m.facebook.example/studio-page?id=1234");
        }
    }

    /// <summary>
    /// Hiding both panels first leaves exactly one visible after each Show method.
    /// </summary>
    private void HideAll()
    {
        GUIUtils.DeactivatePanel(_extrasPanel.gameObject);
        GUIUtils.DeactivatePanel(_wallpapersPanel.gameObject);
    }

    private void ShowMainMenu()
    {
        LoadingScreen.LoadLevel("Menu", true);
    }

    private void ShowMainMenuOptionsSave()
    {
        GameController.Profile.SaveOptions();
        ShowMainMenu();
    }

    private void ShowExtrasMenu()
    {
        HideAll();
        GUIUtils.ActivatePanel(_extrasPanel.gameObject);

        bool isChineseSimplified = PlayerPrefs.GetString("Language") == "ChineseSimplified";

        // Simplified Chinese shows the Weibo button and hides Facebook; any other language does
        // the reverse, so exactly one is visible.
        _facebookButton.SetActiveRecursively(!isChineseSimplified);
        _weiboButton.SetActiveRecursively(isChineseSimplified);
    }

    private void ShowWallpapersMenu()
    {
        HideAll();
        GUIUtils.ActivatePanel(_wallpapersPanel.gameObject);
    }

    private void PlayMovieTrailer()
    {
        // Only Simplified Chinese opens a different trailer link; Traditional Chinese and all
        // other languages open the same one.
        bool isChineseTraditional = PlayerPrefs.GetString("Language") == "ChineseTraditional";
        bool isChineseSimplified = PlayerPrefs.GetString("Language") == "ChineseSimplified";

        if (isChineseTraditional)
        {
            Application.OpenURL("http://www.youtube.example/watch?v=trailer");
        }
        else
        {
            if (isChineseSimplified)
            {
                Application.OpenURL("http://www.tudou.example/programs/view/trailer/");
            }
            else
            {
                Application.OpenURL("http://www.youtube.example/watch?v=trailer");
            }
        }
    }

    private void ShowWeiboConnection()
    {
    }

    private string GetActiveWindow()
    {
        // Extras is checked first, so it wins if both panels are active.
        if (_extrasPanel.gameObject.active)
        {
            return "Extras";
        }
        if (_wallpapersPanel.gameObject.active)
        {
            return "WallPapers";
        }

        return null;
    }
}
