/*
 * Runs the main menu scene. Start restores time, applies the profile's sound volumes and shows
 * either the language picker or the main menu. On Android the Escape key asks to exit from the
 * main menu or saves and closes an open window. ButtonPressed maps each button name to a window
 * change, a scene load, a social login or a language choice, then reapplies volumes. Each Show
 * method sets every window's active state itself, so only the one chosen group ends up visible.
 * The stored "Language" preference also decides whether the Facebook or the Weibo button appears.
 */
using System.Text;
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	
	private UIPanel _mainMenuPanel;
	public Transform _settingsWindow;
	public Transform _legalsWindow;
	public Transform _creditsWindow;
	public Transform _mainMenuRightAlign;
	public Transform _languageWindow;
	public Transform _metalBackground;
	public UIAnchor _mainMenuLeftAlign;

	private GameObject _facebookButton;
	private GameObject _weiboButton;

	public SocialManager SocialManager;

	// Use this for initialization
	void Start () {
		// Restores normal game time, because the menu can be entered with the time scale changed.
		Time.timeScale = 1f;

		// Stays null when the scene has no object named MainMenuPanel.
		_mainMenuPanel = GameObject.Find("MainMenuPanel") != null ? GameObject.Find("MainMenuPanel").GetComponent<UIPanel>() : null;
		_facebookButton = GameObject.Find("FacebookButton");
		_weiboButton = GameObject.Find("WeiboButton");

		LoadSoundAndMusicSettingsFromProfile();

		// On a non-English Android device the language picker appears until one of the Chinese
		// buttons stores "LanguageAndroid". Non-Android platforms always report English, so they
		// skip the picker.
		if (GetLanguage() != "English" && string.IsNullOrEmpty(PlayerPrefs.GetString("LanguageAndroid")))
		{
			ShowLanguageWindow();
		}
		else
		{
			if(GetLanguage() == "English")
			{
				PlayerPrefs.SetString("Language", "English");
				PlayerPrefs.Save();
			}

			ShowMainMenu();
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Escape maps to the Android back key. The language window yields null here, so the key
		// does nothing there.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch (GetActiveWindow())
			{
			case "MainMenu":
				TryToCloseApp();
				break;
			case "Settings":
				ShowMainMenuOptionsSave();
				break;
			default:
				break;
			}
		}
	}

	private void TryToCloseApp()
	{
		// Only Android asks to exit. On other platforms Escape on the main menu has no effect.
		if(Application.platform == RuntimePlatform.Android)
		{
			using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				// Calls the current Android activity's CloseApplication method with four localized
				// texts: title, message, yes and no.
				activity.Call("CloseApplication", new object[4] { 
					Localization.instance.Get("TitleExitTest"),
					Localization.instance.Get("MessageExitTest"),
					Localization.instance.Get("YesExitTest"),
					Localization.instance.Get("NoExitTest")
				});
			}
		}
	}

	public string GetLanguage()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				// The language name comes from the activity's GetCurrentLanguage method.
				return activity.Call<string>("GetCurrentLanguage", new object[0]);
			}
		}
		else
		{
			return "English";
		}
	}

	private void LoadSoundAndMusicSettingsFromProfile()
	{
		// Every button sound and every audio source except "Background Music" gets the effects
		// volume. The music source then gets the music volume.
		var uiButtons = FindSceneObjectsOfType(typeof(UIButtonSound));
		if (uiButtons != null && uiButtons.Length > 0)
		{
			foreach (UIButtonSound button in uiButtons)
			{
				button.volume = GameController.Profile.SoundFxVolume;
			}
		}

		var audioSources = FindSceneObjectsOfType(typeof(AudioSource));
		if (audioSources != null && audioSources.Length > 0)
		{
			foreach (AudioSource audioSource in audioSources)
			{
				if(audioSource.name != "Background Music")
				{
					audioSource.volume = GameController.Profile.SoundFxVolume;
				}
			}
		}
		
		var backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
		if (backgroundMusic != null)
		{
			backgroundMusic.volume = GameController.Profile.MusicVolume;
		}
	}
	
	/// <summary>
	/// Dispatches on the sender's name, and unknown names are ignored. Volumes are reapplied after
	/// every press, so profile changes made in the settings window take effect.
	/// </summary>
	public void ButtonPressed(GameObject sender)
	{
		switch (sender.name)
		{			
		case "StartGameButton":
			ShowSelectGameModeMenu();
			break;
		case "ReturnMainMenuButton":
			ShowMainMenu();
			break;
		case "ReturnSelectGameModeButton":
			ShowSelectGameModeMenu();
			break;
		case "WeiboButton":
			ShowWeiboConnection();
			break;
		case "ExtrasButton":
			ShowExtrasMenu();
			break;
		case "SettingsButton":
			ShowSettingsWindow();
			break;
		case "LegalsButton":
			ShowLegalsWindow();
			break;
		case "CreditsButton":
			ShowCreditsWindow();
			break;
		case "CloseButton":
			ShowMainMenu();
			break;
		case "CloseSettingsButton":
			ShowMainMenuOptionsSave();
			break;
		case "FacebookButton":
			FacebookLogin();
			break;
		case "SimplifiedChineseButton":
			// Each Chinese button stores the choice under both keys, updates Localization, and
			// reloads the Menu scene so every text and social button uses the new language.
			PlayerPrefs.SetString("LanguageAndroid", "ChineseSimplified");
			PlayerPrefs.SetString("Language", "ChineseSimplified");
			PlayerPrefs.Save();
			Localization.instance.currentLanguage = "ChineseSimplified";
			Localization.instance.startingLanguage = "ChineseSimplified";
			LoadingScreen.LoadLevel("Menu",true);
			break;
		case "TraditionalChineseButton":
			PlayerPrefs.SetString("LanguageAndroid", "ChineseTraditional");
			PlayerPrefs.SetString("Language", "ChineseTraditional");
			PlayerPrefs.Save();
			Localization.instance.currentLanguage = "ChineseTraditional";
			Localization.instance.startingLanguage = "ChineseTraditional";
			LoadingScreen.LoadLevel("Menu",true);
			break;
		default:
			break;
		}

		//Load music and Sound
		LoadSoundAndMusicSettingsFromProfile();
	}
	
	private void HideAll()
	{
		GUIUtils.DeactivatePanel(this._mainMenuPanel.gameObject);
	}
	
	/// <summary>
	/// Shows the main panel and both alignment groups and hides every window. The Facebook button
	/// appears unless the stored language is simplified Chinese, in which case only Weibo appears.
	/// </summary>
	private void ShowMainMenu()
	{	
		HideAll();
		GUIUtils.ActivatePanel(this._mainMenuPanel.gameObject);
		this._mainMenuRightAlign.gameObject.SetActiveRecursively(true);
		this._settingsWindow.gameObject.SetActiveRecursively(false);
		this._legalsWindow.gameObject.SetActiveRecursively(false);
		this._creditsWindow.gameObject.SetActiveRecursively(false);
		this._languageWindow.gameObject.SetActiveRecursively(false);
		this._metalBackground.gameObject.SetActiveRecursively(false);
		this._mainMenuLeftAlign.gameObject.SetActiveRecursively(true);

		bool isSimplifiedChinese = PlayerPrefs.GetString("Language") == "ChineseSimplified";

		_facebookButton.SetActiveRecursively(!isSimplifiedChinese);
		_weiboButton.SetActiveRecursively(isSimplifiedChinese);
	}
	
	/// <summary>
	/// Saves the profile options first, so closing settings by button or by Escape keeps the
	/// changes.
	/// </summary>
	private void ShowMainMenuOptionsSave()
	{
		GameController.Profile.SaveOptions();
		ShowMainMenu();
	}

	private void ShowSelectGameModeMenu()
	{
		LoadingScreen.LoadLevel("StartGameMenu", true);
	}

	/// <summary>
	/// Each window method below shows its own window over the metal background and hides the main
	/// menu groups and the other windows.
	/// </summary>
	private void ShowSettingsWindow()
	{
		this._mainMenuRightAlign.gameObject.SetActiveRecursively(false);
		this._settingsWindow.gameObject.SetActiveRecursively(true);
		this._metalBackground.gameObject.SetActiveRecursively(true);
		this._legalsWindow.gameObject.SetActiveRecursively(false);
		this._creditsWindow.gameObject.SetActiveRecursively(false);
		this._mainMenuLeftAlign.gameObject.SetActiveRecursively(false);
		this._languageWindow.gameObject.SetActiveRecursively(false);
	}

	public void ShowLegalsWindow()
	{
		this._mainMenuRightAlign.gameObject.SetActiveRecursively(false);
		this._settingsWindow.gameObject.SetActiveRecursively(false);
		this._legalsWindow.gameObject.SetActiveRecursively(true);
		this._metalBackground.gameObject.SetActiveRecursively(true);
		this._creditsWindow.gameObject.SetActiveRecursively(false);
		this._mainMenuLeftAlign.gameObject.SetActiveRecursively(false);
		this._languageWindow.gameObject.SetActiveRecursively(false);
	}

	public void ShowCreditsWindow()
	{
		this._mainMenuRightAlign.gameObject.SetActiveRecursively(false);
		this._settingsWindow.gameObject.SetActiveRecursively(false);
		this._legalsWindow.gameObject.SetActiveRecursively(false);
		this._creditsWindow.gameObject.SetActiveRecursively(true);
		this._metalBackground.gameObject.SetActiveRecursively(true);
		this._mainMenuLeftAlign.gameObject.SetActiveRecursively(false);
		this._languageWindow.gameObject.SetActiveRecursively(false);
	}

	public void ShowLanguageWindow()
	{
		this._mainMenuRightAlign.gameObject.SetActiveRecursively(false);
		this._settingsWindow.gameObject.SetActiveRecursively(false);
		this._legalsWindow.gameObject.SetActiveRecursively(false);
		this._creditsWindow.gameObject.SetActiveRecursively(false);
		this._metalBackground.gameObject.SetActiveRecursively(true);
		this._mainMenuLeftAlign.gameObject.SetActiveRecursively(false);
		this._languageWindow.gameObject.SetActiveRecursively(true);
	}

	private void ShowExtrasMenu()
	{
		LoadingScreen.LoadLevel("ExtrasMenu", true);
	}

	/*FACEBOOK*/
	private void FacebookLogin()
	{
		// A press toggles the session, logging in without a valid Facebook session and logging out
		// with one.
		if(!this.SocialManager.IsSessionValidFacebook())
		{
			this.SocialManager.FacebookLogin();
		}
		else
		{
			this.SocialManager.FacebookLogout();
		}
	}

	private void ShowWeiboConnection()
	{
		// Each press creates a new WeiboManagerAndroid and starts authorization.
		WeiboManagerAndroid weiboManager = new WeiboManagerAndroid();
		weiboManager.Authorize();
	}

	private string GetActiveWindow()
	{
		// Checked first, so the main menu wins if the main menu and a window are active together.
		if(this._mainMenuRightAlign.gameObject.active)
		{
			return "MainMenu";
		}
		if(this._settingsWindow.gameObject.active || this._legalsWindow.gameObject.active || this._creditsWindow.gameObject.active)
		{
			return "Settings";
		}
		// Null when only the language window is open.
		return null;
	}
}
