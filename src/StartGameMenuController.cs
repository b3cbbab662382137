/*
 * Drives the start-game menu scene by showing one panel at a time from a set of mode selection,
 * training info, challenge info and training level selection panels. Start looks up the panels,
 * swaps button sprites for the Chinese language settings, opens the panel requested through the
 * static ActionToPerformOnMenu, and applies the saved volumes. Clicks arrive through
 * ButtonPressed, and the Escape key is handled in Update, which maps the active panel from
 * GetActiveWindow to the panel before it. Each Show method hides all panels first, while leaving
 * the menu or starting challenge mode goes through LoadingScreen.
 */
using UnityEngine;

public class StartGameMenuController : MonoBehaviour 
{
	/// <summary>
	/// Panel references set in Start by object name and used by HideAll, the Show methods and
	/// GetActiveWindow.
	/// </summary>
	UIPanel _selectGameModeMenuPanel;	
	UIAnchor _infoPanelTrainingMode;
    UIAnchor _infoPanelTrainingModeTwo;
    UIAnchor _infoPanelTrainingModeThree;
    UIAnchor _infoPanelChallengeMode;
    UIAnchor _infoPanelChallengeModeTwo;

    UIAnchor _selectLevelTrainingMode;

    /// <summary>
    /// Label for the profile's coin total; it stays null when no TotalCoins object exists, and
    /// Update then skips it.
    /// </summary>
    UILabel _totalCoins;

    /// <summary>
    /// Static so it can be set before this scene loads; Start reads it to choose the opening panel
    /// and resets it to None after a launch value, so a later load opens the game mode menu.
    /// </summary>
    public static ActionToPerform ActionToPerformOnMenu = ActionToPerform.None;

    /// <summary>
    /// Only the two Chinese settings change anything; for any other or missing Language value the
    /// buttons keep their scene sprites. Hover reuses the normal sprite, so hovering shows no
    /// change.
    /// </summary>
    void LocalizeImages()
    {
        switch (PlayerPrefs.GetString("Language"))
        {
            case "ChineseSimplified":
                UIImageButton buttonChinSimp = GameObject.Find("TrainingCampButton").GetComponent<UIImageButton>();
                buttonChinSimp.normalSprite = "btn_mode_traning_normal_chs";
                buttonChinSimp.hoverSprite = "btn_mode_traning_normal_chs";
                buttonChinSimp.pressedSprite = "btn_mode_traning_pressed_chs";

                buttonChinSimp = GameObject.Find("MasterChallengeButton").GetComponent<UIImageButton>();
                buttonChinSimp.normalSprite = "btn_mode_challenge_normal_chs";
                buttonChinSimp.hoverSprite = "btn_mode_challenge_normal_chs";
                buttonChinSimp.pressedSprite = "btn_mode_challenge_pressed_chs";

                // Every object tagged Challenge1, and Training1 below, gets the same sprites as
                // the main buttons, so each must carry a UIImageButton.
                GameObject[] challenge1ButtonObjChinSimp = GameObject.FindGameObjectsWithTag("Challenge1");
                foreach (GameObject go in challenge1ButtonObjChinSimp)
                {
                    buttonChinSimp = go.GetComponent<UIImageButton>();
                    buttonChinSimp.normalSprite = "btn_mode_challenge_normal_chs";
                    buttonChinSimp.hoverSprite = "btn_mode_challenge_normal_chs";
                    buttonChinSimp.pressedSprite = "btn_mode_challenge_pressed_chs";
                }

                GameObject[] training1ButtonObjChinSimp = GameObject.FindGameObjectsWithTag("Training1");
                foreach (GameObject go in training1ButtonObjChinSimp)
                {
                    buttonChinSimp = go.GetComponent<UIImageButton>();
                    buttonChinSimp.normalSprite = "btn_mode_traning_normal_chs";
                    buttonChinSimp.hoverSprite = "btn_mode_traning_normal_chs";
                    buttonChinSimp.pressedSprite = "btn_mode_traning_pressed_chs";
                }

                break;

            case "ChineseTraditional":
                UIImageButton buttonChinTrad = GameObject.Find("TrainingCampButton").GetComponent<UIImageButton>();
                buttonChinTrad.normalSprite = "btn_mode_traning_normal_cht";
                buttonChinTrad.hoverSprite = "btn_mode_traning_normal_cht";
                buttonChinTrad.pressedSprite = "btn_mode_traning_pressed_cht";

                buttonChinTrad = GameObject.Find("MasterChallengeButton").GetComponent<UIImageButton>();
                buttonChinTrad.normalSprite = "btn_mode_challenge_normal_cht";
                buttonChinTrad.hoverSprite = "btn_mode_challenge_normal_cht";
                buttonChinTrad.pressedSprite = "btn_mode_challenge_pressed_cht";

                GameObject[] challenge1ButtonObjChinTrad = GameObject.FindGameObjectsWithTag("Challenge1");
                foreach (GameObject go in challenge1ButtonObjChinTrad)
                {
                    buttonChinTrad = go.GetComponent<UIImageButton>();
                    buttonChinTrad.normalSprite = "btn_mode_challenge_normal_cht";
                    buttonChinTrad.hoverSprite = "btn_mode_challenge_normal_cht";
                    buttonChinTrad.pressedSprite = "btn_mode_challenge_pressed_cht";
                }

                GameObject[] training1ButtonObjChinTrad = GameObject.FindGameObjectsWithTag("Training1");
                foreach (GameObject go in training1ButtonObjChinTrad)
                {
                    buttonChinTrad = go.GetComponent<UIImageButton>();
                    buttonChinTrad.normalSprite = "btn_mode_traning_normal_cht";
                    buttonChinTrad.hoverSprite = "btn_mode_traning_normal_cht";
                    buttonChinTrad.pressedSprite = "btn_mode_traning_pressed_cht";
                }

                break;
        }
    }

	/// <summary>
	/// Initialize menu buttons
	/// </summary>
	void Start() 
	{        
        // Restores normal time flow so time-based menu behaviour runs even if the previous scene
        // left timeScale at 0.
        Time.timeScale = 1;
        // TotalCoins and SelectGameModePanel may be absent and resolve to null; the other lookups
        // are not guarded, so those objects must exist in the scene.
        _totalCoins = GameObject.Find("TotalCoins") != null ? GameObject.Find("TotalCoins").GetComponent<UILabel>() : null;

		_selectGameModeMenuPanel = GameObject.Find("SelectGameModePanel") != null ? GameObject.Find("SelectGameModePanel").GetComponent<UIPanel>() : null;

		_infoPanelTrainingMode = GameObject.Find ( "InfoPanelTrainingMode" ).GetComponent<UIAnchor>();
        _infoPanelTrainingModeTwo = GameObject.Find("InfoPanelTrainingModeTwo").GetComponent<UIAnchor>();
        _infoPanelTrainingModeThree = GameObject.Find("InfoPanelTrainingModeThree").GetComponent<UIAnchor>();

        _infoPanelChallengeMode = GameObject.Find("InfoPanelChallengeMode").GetComponent<UIAnchor>();
        _infoPanelChallengeModeTwo = GameObject.Find("InfoPanelChallengeModeTwo").GetComponent<UIAnchor>();
        
        _selectLevelTrainingMode = GameObject.Find("SelectLevelTrainingMode").GetComponent<UIAnchor>();

        // Runs before any Show call hides panels; Find and FindGameObjectsWithTag see only active
        // objects, so moving it later would miss buttons inside hidden panels.
        LocalizeImages();

        // None opens the game mode menu; the two launch values open training level selection or
        // the second challenge info panel and then clear the request.
        if (ActionToPerformOnMenu == ActionToPerform.None)
        {
            ShowSelectGameModeMenu();
        }
        else if (ActionToPerformOnMenu == ActionToPerform.LaunchLevelSelectionTrainingMode)
        {
            ShowLevelSelectionTrainingMode();
            ActionToPerformOnMenu = ActionToPerform.None;
        }
        else if (ActionToPerformOnMenu == ActionToPerform.LaunchChallengeIntroTwoMode)
        {
            ShowInfoChallengeModeTwo();
            ActionToPerformOnMenu = ActionToPerform.None;
        }

        //Load sound and music info
        LoadSoundAndMusicSettingsFromProfile();
	}

    /// <summary>
    /// Updates the coin counter and handles the back key
    /// </summary>
    void Update()
    {
        // Refreshed every frame so coin changes made elsewhere show at once; the format pads to
        // three digits, so 7 shows as 007 while 1234 shows in full.
        if (_totalCoins != null)
        {
            _totalCoins.text = GameController.Profile.TotalCoins.ToString("000");
        }

        // Escape steps back one panel: the training intros go back in order, level selection
        // returns to the third training intro, both first intros return to mode selection, and
        // mode selection leaves for the main menu. A null from GetActiveWindow matches no case, so
        // nothing happens.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (GetActiveWindow())
            {
                case "SelectGameMode":
                    ShowMainMenu();
                    break;

                case "IntroTrainingOne":
                    ShowSelectGameModeMenu();
                    break;

                case "IntroTrainingTwo":
                    ShowInfoTrainingMode();
                    break;

                case "IntroTrainingThree":
                    ShowInfoTrainingModeTwo();
                    break;

                case "SelectLevel":
                    ShowInfoTrainingModeThree();
                    break;

                case "IntroChallengeOne":
                    ShowSelectGameModeMenu();
                    break;

                case "IntroChallengeTwo":
                    ShowInfoChallengeMode();
                    break;
            }
        }
    }

    /// <summary>
    /// Button click sounds and every AudioSource except the one named Background Music take the
    /// profile's sound effects volume, and that one takes the music volume. Called from Start and
    /// after each button press.
    /// </summary>
    void LoadSoundAndMusicSettingsFromProfile()
    {
        Object[] objBS = FindSceneObjectsOfType(typeof(UIButtonSound));
        if (objBS != null && objBS.Length > 0)
        {
            foreach (UIButtonSound bs in objBS)
            {
                bs.volume = GameController.Profile.SoundFxVolume;
            }
        }

        Object[] sources = FindSceneObjectsOfType(typeof(AudioSource));
        if (sources != null && sources.Length > 0)
        {
            foreach (AudioSource source in sources)
            {                
                if (source.name != "Background Music")
                {
                    source.volume = GameController.Profile.SoundFxVolume;
                }
            }
        }

        AudioSource backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
        if (backgroundMusic != null)
        {
            backgroundMusic.volume = GameController.Profile.MusicVolume;
        }
    }

    /// <summary>
    /// When a button it's pressed
    /// </summary>
    /// <param name="sender"></param>
    public void ButtonPressed(GameObject sender)
	{
        // Dispatches on the clicked object's name, so renaming a button in the scene silently
        // drops its action; unknown names and WeiboButton do nothing here but still reach the
        // volume reload below.
        switch ( sender.name )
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
				
			case "TrainingCampButton":
				ShowInfoTrainingMode();
				break;

            case "TrainingCampButtonTwo":
                ShowInfoTrainingModeTwo();
                break;

            case "TrainingCampButtonThree":
                ShowInfoTrainingModeThree();
                break;

            case "SelectLevelTrainingModeButton":
                ShowLevelSelectionTrainingMode();
                break;

            case "ReturnInfoTrainingModeButtonThree":
                ShowInfoTrainingModeThree();
                break;

            case "ReturnInfoTrainingModeButtonTwo":
                ShowInfoTrainingModeTwo();
                break;

            case "ReturnInfoTrainingModeButton":
				ShowInfoTrainingMode();
				break;
				
			case "MasterChallengeButton":
				ShowInfoChallengeMode();
				break;

            case "MasterChallengeButtonTwo":
                ShowInfoChallengeModeTwo();
                break;

            case "ReturnChallengeModeButton":
				ShowInfoChallengeMode();
				break;
				
			case "PlayChallengeModeButton":
				LoadChallengeMode();
				break;
				
			case "WeiboButton":
				break;

            case "GoSelectLevelTrainingModeButton":
                ShowLevelSelectionTrainingMode();
                break;

            case "CloseButton":
                ShowMainMenu();
                break;

            case "CloseSettingsButton":
                // Closing settings saves the profile options before leaving, whereas CloseButton
                // leaves without saving.
                ShowMainMenuOptionsSave();
                break;

			default:
				break;
		}

        LoadSoundAndMusicSettingsFromProfile();
    }
	
	/// <summary>
	/// Hide all menus
	/// </summary>
	void HideAll()
	{        
		// Each Show method calls this first, so after any Show call exactly one of these panels is
		// active and GetActiveWindow can identify it.
		GUIUtils.DeactivatePanel( _selectGameModeMenuPanel.gameObject );

		GUIUtils.DeactivatePanel( _infoPanelTrainingMode.gameObject );
        GUIUtils.DeactivatePanel(_infoPanelTrainingModeTwo.gameObject);
        GUIUtils.DeactivatePanel(_infoPanelTrainingModeThree.gameObject);
		GUIUtils.DeactivatePanel( _infoPanelChallengeMode.gameObject );
        GUIUtils.DeactivatePanel(_infoPanelChallengeModeTwo.gameObject);

        GUIUtils.DeactivatePanel(_selectLevelTrainingMode.gameObject);
	}
	
	/// <summary>
	/// Shows the main menu
	/// </summary>
	void ShowMainMenu()
	{
        // Leaves this scene for the Menu scene through LoadingScreen and does not touch the
        // panels.
        LoadingScreen.LoadLevel("Menu", true);
	}

	void ShowMainMenuOptionsSave()
	{
		GameController.Profile.SaveOptions();               
        ShowMainMenu();
	}
	
	void ShowSelectGameModeMenu()
	{        
        HideAll();
        GUIUtils.ActivatePanel( _selectGameModeMenuPanel.gameObject );
	}

    /// <summary>
    /// Show info
    /// </summary>
    void ShowInfoTrainingMode()
    {
        HideAll();
        GUIUtils.ActivatePanel(_infoPanelTrainingMode.gameObject);
    }

    /// <summary>
    /// Show info
    /// </summary>
    void ShowInfoTrainingModeTwo()
    {
        HideAll();
        GUIUtils.ActivatePanel(_infoPanelTrainingModeTwo.gameObject);
    }

    /// <summary>
    /// Show info
    /// </summary>
    void ShowInfoTrainingModeThree()
    {
        HideAll();
        GUIUtils.ActivatePanel(_infoPanelTrainingModeThree.gameObject);
    }
	
	/// <summary>
	/// Show info
	/// </summary>
	void ShowInfoChallengeMode()
	{
        HideAll();
		GUIUtils.ActivatePanel( _infoPanelChallengeMode.gameObject );
	}

    /// <summary>
    /// Show info
    /// </summary>
    void ShowInfoChallengeModeTwo()
    {
        HideAll();
        GUIUtils.ActivatePanel(_infoPanelChallengeModeTwo.gameObject);
    }

    /// <summary>
    /// Show level selection
    /// </summary>
    void ShowLevelSelectionTrainingMode()
    {
        HideAll();
        GUIUtils.ActivatePanel(_selectLevelTrainingMode.gameObject);
    }

	/// <summary>
	/// Load challenge mode
	/// </summary>
	void LoadChallengeMode()
	{        
		// Challenge mode starts from the scene named ALevel 01.
		LoadingScreen.LoadLevel( "ALevel 01", true );
	}

	/// <summary>
	/// Show weibo connection
	/// </summary>
	void ShowWeiboConnection()
	{
	}

    /// <summary>
    /// Gets the active window
    /// </summary>
    /// <returns></returns>
    string GetActiveWindow()
    {
        // Checks the panels in a fixed order and returns the key of the first active one, which
        // Update's Escape handling switches on; returns null when none is active.
        if (_selectGameModeMenuPanel.gameObject.active)
        {
            return "SelectGameMode";
        }

        if (_infoPanelTrainingMode.gameObject.active)
        {
            return "IntroTrainingOne";
        }

        if (_infoPanelTrainingModeTwo.gameObject.active)
        {
            return "IntroTrainingTwo";
        }

        if (_infoPanelTrainingModeThree.gameObject.active)
        {
            return "IntroTrainingThree";
        }

        if (_infoPanelChallengeMode.gameObject.active)
        {
            return "IntroChallengeOne";
        }

        if (_infoPanelChallengeModeTwo.gameObject.active)
        {
            return "IntroChallengeTwo";
        }

        if (_selectLevelTrainingMode.gameObject.active)
        {
            return "SelectLevel";
        }

        return null;
    }
}
