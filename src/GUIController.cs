#region Using directives

using UnityEngine;
using System;


#endregion

[AddComponentMenu("TORNENOR/GUI Controller")]
public class GUIController : MonoBehaviour {
	/// <summary>
	/// Indicates whether to show debug screen.
	/// </summary>
	public bool ShowDebugInfo;
	
	/// <summary>
	/// The main message.
	/// </summary>
	private UILabel _mainMessage;
	
	/// <summary>
	/// The coins message.
	/// </summary>
	private UILabel _coinsMessage;
	
	/// <summary>
	/// The score message.
	/// </summary>
	private UILabel _scoreMessage;
	
	/// <summary>
	/// The lives message.
	/// </summary>
	private UILabel _livesMessage;
	
	private UILabel _fuelMessage;
	
	/// <summary>
	/// The current level message.
	/// </summary>
	private UILabel _currentLevelMessage;
	
	/// <summary>
	/// Level stars collected message (Victory screen).
	/// </summary>
	private UILabel _starsCollectedMessage;
	
	/// <summary>
	/// The current level victory message (Victory screen).
	/// </summary>
	private UILabel _currentLevelVictoryMessage;
	
	/// <summary>
	/// The current level label failed challenge.
	/// </summary>
	private UILabel _currentLevelLabelFailedChallenge;
	
	/// <summary>
	/// The current level label victory challenge.
	/// </summary>
	private UILabel _currentLevelLabelVictoryChallenge;
	
	/// <summary>
	/// Star #1 HUD indicator.
	/// </summary>
	private UISlicedSprite _HUDStar1;
	
	/// <summary>
	/// Star #2 HUD indicator.
	/// </summary>
	private UISlicedSprite _HUDStar2;
	
	/// <summary>
	/// Star #3 HUD indicator.
	/// </summary>
	private UISlicedSprite _HUDStar3;
	
	/// <summary>
	/// Fuel bar HUD indicator. 100% reprecented by 1.0, 0% represented by 0.0
	/// </summary>
	private UISlider _HUDFuelBar;
	
	/// <summary>
	/// Star #1 HUD indicator (Victory screen).
	/// </summary>
	private UISlicedSprite _HUDStar1Victory;
	
	/// <summary>
	/// Star #2 HUD indicator (Victory screen).
	/// </summary>
	private UISlicedSprite _HUDStar2Victory;
	
	/// <summary>
	/// Star # HUD indicator (Victory screen).
	/// </summary>
	private UISlicedSprite _HUDStar3Victory;
	
	/// <summary>
	/// The debug panel.
	/// </summary>
	private GameObject _debugPanel;
	
	/// <summary>
	/// The stars panel.
	/// </summary>
	private GameObject _starsPanel;
	
	/// <summary>
	/// The fuel panel.
	/// </summary>
	private GameObject _fuelPanel;
	
	/// <summary>
	/// The menu panel.
	/// </summary>
	private UIPanel _pauseMenuPanel;

    /// <summary>
	/// The failed menu panel.
	/// </summary>
	private UIPanel _failedMenuPanel;
	
	/// <summary>
	/// The victory menu panel.
	/// </summary>
	private UIPanel _victoryMenuPanel;
	
	/// <summary>
	/// The victory challenge menu panel.
	/// </summary>
	private UIPanel _victoryMenuChallengePanel;
	
	/// <summary>
	/// The real winner menu panel.
	/// </summary>
	private UIPanel _realWinnerMenuPanel;
	
	private UIPanel _startLevelWindow;
	
	/// <summary>
	/// The _HUD.
	/// </summary>
	private UIPanel _HUD;

    /// <summary>
    /// Start game count
    /// </summary>
    private int _startGameCount;

    /// <summary>
    /// The game count accumulated time.
    /// </summary>
    private float gameCountAccumulatedTime;

	// References
	private GameController _gameController;
	
	public bool IsInTutorial;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		_gameController = GameController.GetGameController();
		
		_debugPanel = GameObject.FindGameObjectWithTag("DebugPanel");
		
		// Find and cache debug screen message holders.
		_coinsMessage = GameObject.Find("CoinsLabel").GetComponent<UILabel>();
		_scoreMessage = GameObject.Find("ScoreLabel").GetComponent<UILabel>();
		_livesMessage = GameObject.Find("LivesLabel").GetComponent<UILabel>();
		_fuelMessage = GameObject.Find("FuelLabel").GetComponent<UILabel>();
		_currentLevelMessage = GameObject.Find("CurrentLevelLabel").GetComponent<UILabel>();
		
		// Cache UILabels for Victory screen.
		_starsCollectedMessage = GameObject.Find("StarsCollectedLabel").GetComponent<UILabel>();
		_currentLevelVictoryMessage = GameObject.Find("CurrentLevelLabelVictory").GetComponent<UILabel>();
		// The challenge labels and panels are looked up only in Arcade mode, so they stay null in
		// Tutorial mode. Any code that touches them must check GamePlayType first.
		if (_gameController.GamePlayType == GameplayType.Arcade) {
			_currentLevelLabelFailedChallenge = GameObject.Find("CurrentLevelLabelFailedChallenge").GetComponent<UILabel>();
			_currentLevelLabelVictoryChallenge = GameObject.Find("CurrentLevelLabelVictoryChallenge").GetComponent<UILabel>();
		}
		
		// Cache main message label.
		_mainMessage = GameObject.Find("MainMessageLabel").GetComponent<UILabel>();
		
		// Load menus.
		_pauseMenuPanel = GameObject.Find("PauseMenu").GetComponent<UIPanel>();
		_failedMenuPanel = GameObject.Find("FailedMenu").GetComponent<UIPanel>();
		_victoryMenuPanel = GameObject.Find("VictoryMenu").GetComponent<UIPanel>();
		_startLevelWindow = GameObject.Find("StartLevelWindow").GetComponent<UIPanel>();
		if (_gameController.GamePlayType == GameplayType.Arcade) {
			_victoryMenuChallengePanel = GameObject.Find("VictoryChallengeMenu").GetComponent<UIPanel>();
			_realWinnerMenuPanel = GameObject.Find("RealWinnerMenu").GetComponent<UIPanel>();
		}
		
		_HUD = GameObject.Find("HUD").GetComponent<UIPanel>();
		
		// HUD
		_starsPanel = GameObject.Find("StarsPanel");
		_fuelPanel = GameObject.Find("FuelPanel");
		_HUDStar1 = GameObject.Find("Star1").GetComponent<UISlicedSprite>();
		_HUDStar2 = GameObject.Find("Star2").GetComponent<UISlicedSprite>();
		_HUDStar3 = GameObject.Find("Star3").GetComponent<UISlicedSprite>();
		_HUDFuelBar = GameObject.Find("FuelBar").GetComponent<UISlider>();
		
		// Victory screen
		_HUDStar1Victory = GameObject.Find("Star1Victory").GetComponent<UISlicedSprite>();
		_HUDStar2Victory = GameObject.Find("Star2Victory").GetComponent<UISlicedSprite>();
		_HUDStar3Victory = GameObject.Find("Star3Victory").GetComponent<UISlicedSprite>();
		
		// Hide star indicators at start.
		_HUDStar1.enabled = false;
		_HUDStar2.enabled = false;
		_HUDStar3.enabled = false;
		
		// The debug panel is found before it is deactivated because Find and FindGameObjectWithTag
		// do not return inactive objects. A later lookup would fail.
		if (!ShowDebugInfo) {
			_debugPanel.active = false;
		}
		
		// The mode sets the HUD layout once here. Arcade shows the fuel bar, Tutorial shows the
		// stars, and any other GameplayType leaves both panels as the scene has them.
		if (_gameController.GamePlayType == GameplayType.Arcade) {
			_starsPanel.active = false;
			_fuelPanel.active = true;
		}
		else if (_gameController.GamePlayType == GameplayType.Tutorial) {
			_starsPanel.active = true;
			_fuelPanel.active = false;
		}
		
        // The start count is set to 3 here. Nothing in this file reads or decreases it.
        _startGameCount = 3;
	}
    
	// Game flow
	private void Update () {
		// This keeps counting in milliseconds every frame, including while paused, since it uses
		// scaled deltaTime and nothing here resets it.
		gameCountAccumulatedTime += Time.deltaTime * 1000;

        // Pause takes precedence only while the level is still running. Once it is over or won,
        // the result panel is shown even if IsPaused is set, and game over is checked before
        // victory.
        if (_gameController.IsPaused && !_gameController.IsGameOver && !_gameController.IsMainObjectiveAchieved) {
			ShowPauseMenu(true);
		}
		else {
			ShowPauseMenu(false);
			
			if (_gameController.IsGameOver) {
				ShowGameOver();
			}
			else if (_gameController.IsMainObjectiveAchieved) {
				ShowVictory();
			}
			else {
				ClearMainMessage();
			}
		}

		UpdateUI();
	}
	
	/// <summary>
	/// Updates the user interface.
	/// </summary>
	private void UpdateUI () {
		UpdateHUD();

		if (ShowDebugInfo) {
			UpdateDebugInfo();
		}
	}
	
	/// <summary>
	/// Updates the HUD.
	/// </summary>
	private void UpdateHUD () {
		// The HUD stars are only ever switched on. If Coins goes down during a level, stars
		// already lit stay lit until the scene reloads.
		if (_gameController.Coins >= 1) {
			_HUDStar1.enabled = true;
		}
		
		if (_gameController.Coins >= 2) {
			_HUDStar2.enabled = true;
		}
		
		if (_gameController.Coins >= 3) {
			_HUDStar3.enabled = true;
		}
		
		// This maps fuel to the slider's 0..1 range. For example, Fuel 30 with MaxFuel 120 gives
		// 0.25. The cast avoids integer division, which would give 0. A MaxFuel of 0 gives
		// Infinity or NaN.
		_HUDFuelBar.sliderValue = (float)_gameController.Fuel / _gameController.MaxFuel;
	}
	
	/// <summary>
	/// Updates the debug info.
	/// </summary>
	private void UpdateDebugInfo () {
		_coinsMessage.text = string.Format("[ffffff]Coins: [ff0000]{0}", _gameController.Coins);
		_livesMessage.text = string.Format("[ffffff]Lives: [ff0000]{0}", _gameController.Lives);
		_scoreMessage.text = string.Format("[ffffff]Score: [ff0000]{0}", _gameController.Objectives);
		_fuelMessage.text = string.Format("[ffffff]Fuel: [ff0000]{0}", _gameController.Fuel);
		_currentLevelMessage.text = Application.loadedLevelName;
	}

	/// <summary>
	/// Shows the pause menu.
	/// </summary>
	/// <param name='show'>
	/// If set to <c>true</c>, show.
	/// </param>
	private void ShowPauseMenu (bool show) {
		if (show) {
            GUIUtils.ShowPanel(_pauseMenuPanel);

            GUIUtils.HidePanel(_failedMenuPanel);
            GUIUtils.HidePanel(_victoryMenuPanel);
		}
		else {
            GUIUtils.HidePanel(_pauseMenuPanel);
		}
		LoadSoundAndMusicSettingsFromProfile();
	}
	
	/// <summary>
	/// Clears the main message.
	/// </summary>
	public void ClearMainMessage () {
		_mainMessage.text = string.Empty;
	}
	
	/// <summary>
	/// Shows the game over.
	/// </summary>
	public void ShowGameOver () {
		PlayerProfile profile = GameController.Profile;
		
		if (_gameController.GamePlayType == GameplayType.Tutorial) {
            GUIUtils.HidePanel(_victoryMenuPanel);
            GUIUtils.HidePanel(_pauseMenuPanel);
            GUIUtils.ShowPanel(_failedMenuPanel);
		}
		else { // Arcade game
			string levelReachedFormat = Localization.instance.Get("YouReachedLevel");
			// The Arcade result depends on how far the run reached compared with Master progress,
			// not on losing. A game over beyond LevelAchievedMasterMode still opens the challenge
			// victory panel.
			if (_gameController.CurrentLevel <= profile.LevelAchievedMasterMode) {
			// The level is shown one-based with two digits. For example, CurrentLevel 4 gives
			// "05", and 99 gives "100", because "00" sets only a minimum width.
			_currentLevelLabelFailedChallenge.text =  levelReachedFormat.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));
                GUIUtils.HidePanel(_pauseMenuPanel);
                GUIUtils.HidePanel(_victoryMenuPanel);
                GUIUtils.HidePanel(_victoryMenuChallengePanel);
                GUIUtils.HidePanel(_realWinnerMenuPanel);
                GUIUtils.ShowPanel(_failedMenuPanel);
			}
			else {
			_currentLevelLabelVictoryChallenge.text =  levelReachedFormat.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));
                GUIUtils.HidePanel(_pauseMenuPanel);
                GUIUtils.HidePanel(_victoryMenuPanel);
                GUIUtils.HidePanel(_failedMenuPanel);
                GUIUtils.HidePanel(_realWinnerMenuPanel);
                GUIUtils.ShowPanel(_victoryMenuChallengePanel);
			}
		}
		LoadSoundAndMusicSettingsFromProfile();
	}
	
	/// <summary>
	/// Shows the victory.
	/// </summary>
	public void ShowVictory () {
		PlayerProfile profile = GameController.Profile;
		
		if (_gameController.GamePlayType == GameplayType.Tutorial) {
			string levelText = Localization.instance.Get("LevelNormal");
			
			// This shows the profile's total across all levels, not the coins from this level.
			_starsCollectedMessage.text = string.Format("{0}", profile.TotalCoins);
			_currentLevelVictoryMessage.text = levelText.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));
			
			// HUD Stars level achievement indicators
			if (_gameController.Coins == 0) {
				_HUDStar1Victory.enabled = false;
				_HUDStar2Victory.enabled = false;
				_HUDStar3Victory.enabled = false;
			}
			
			if (_gameController.Coins == 1) {
				_HUDStar1Victory.enabled = true;
				_HUDStar2Victory.enabled = false;
				_HUDStar3Victory.enabled = false;
			}
			
			if (_gameController.Coins == 2) {	
				_HUDStar1Victory.enabled = true;
				_HUDStar2Victory.enabled = true;
				_HUDStar3Victory.enabled = false;
			}
			
			if (_gameController.Coins == 3) {
				_HUDStar1Victory.enabled = true;
				_HUDStar2Victory.enabled = true;
				_HUDStar3Victory.enabled = true;
			}
			
            GUIUtils.HidePanel(_pauseMenuPanel);
            GUIUtils.HidePanel(_failedMenuPanel);
            GUIUtils.ShowPanel(_victoryMenuPanel);
		}
		else { // Arcade game
			string levelReachedFormat = Localization.instance.Get("YouReachedLevel");
            // Only in Arcade mode, CurrentLevel is zero-based, so this branch fires on the level
            // shown to the player as 45 (CurrentLevel 44). It runs before the Master-progress
            // comparison, so the final-winner panel wins over both challenge outcomes.
            if (_gameController.CurrentLevel + 1 == 45) {
                GUIUtils.HidePanel(_pauseMenuPanel);
                GUIUtils.HidePanel(_victoryMenuPanel);
                GUIUtils.HidePanel(_victoryMenuChallengePanel);
                GUIUtils.HidePanel(_failedMenuPanel);
                GUIUtils.ShowPanel(_realWinnerMenuPanel);
			}
			else if (_gameController.CurrentLevel <= profile.LevelAchievedMasterMode) {	
			_currentLevelLabelFailedChallenge.text =  levelReachedFormat.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));
                GUIUtils.HidePanel(_pauseMenuPanel);
                GUIUtils.HidePanel(_victoryMenuPanel);
                GUIUtils.HidePanel(_victoryMenuChallengePanel);
                GUIUtils.HidePanel(_realWinnerMenuPanel);
                GUIUtils.ShowPanel(_failedMenuPanel);
			}
			else {
			_currentLevelLabelVictoryChallenge.text =  levelReachedFormat.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));
                GUIUtils.HidePanel(_pauseMenuPanel);
                GUIUtils.HidePanel(_victoryMenuPanel);
                GUIUtils.HidePanel(_failedMenuPanel);
                GUIUtils.HidePanel(_realWinnerMenuPanel);
                GUIUtils.ShowPanel(_victoryMenuChallengePanel);
			}	
		}
		LoadSoundAndMusicSettingsFromProfile();
	}
	
	public void ShowStartLevelWindow(int LevelNumber) {
		// The panel is looked up again rather than taken from the Start cache, so this works even
		// if it is called before Start has run.
		_startLevelWindow = GameObject.Find("StartLevelWindow").GetComponent<UIPanel>();
		// The pause button stops taking input while the start window is open. HideStartLevelWindow
		// turns it back on, so the two calls must come in pairs.
		GameObject.Find("PauseButton").collider.enabled = false;
		// The label is optional, and the window opens without it. The PauseButton and
		// StartLevelWindow lookups have no such guard.
		if (GameObject.Find("StartLevelNumberLabel") != null) {
			string levelText = Localization.instance.Get("Level");
			
			GameObject.Find("StartLevelNumberLabel").GetComponent<UILabel>().text = levelText.Replace("{0}", (LevelNumber + 1).ToString("00"));
		}
        GUIUtils.ShowPanel(_startLevelWindow);
		
		LoadSoundAndMusicSettingsFromProfile();
	}
	
	public void HideStartLevelWindow() {
		GameObject.Find("PauseButton").collider.enabled = true;
		GUIUtils.HidePanel(_startLevelWindow);
		
		LoadSoundAndMusicSettingsFromProfile();
	}
		
		/// <summary>
		/// Runs after every panel change and also every frame through ShowPauseMenu, so any
		/// AudioSource created after a screen opens picks up the profile volumes within a frame.
		/// Sources named "Background Music" or "Player" are skipped in the effects pass; the first
		/// gets MusicVolume below, and the second is never set here.
		/// </summary>
		private void LoadSoundAndMusicSettingsFromProfile() {
		UnityEngine.Object[] sceneUIButtons = UnityEngine.Object.FindSceneObjectsOfType(typeof(UIButtonSound));
		if (sceneUIButtons != null && sceneUIButtons.Length > 0) {
			foreach (UIButtonSound button in sceneUIButtons) {
				button.volume = GameController.Profile.SoundFxVolume;
			}
		}
		
		// General sounds
		UnityEngine.Object[] sceneSounds = UnityEngine.Object.FindSceneObjectsOfType(typeof(AudioSource));
		if(sceneSounds != null && sceneSounds.Length > 0) {
			foreach(AudioSource source in sceneSounds) {
				if (	source.name != "Background Music" && 
					source.name != "Player") 
				{
				source.volume = GameController.Profile.SoundFxVolume;
				}
			}
		}
		
		// Background music
		GameObject bgMusicObject = GameObject.Find("Background Music");
		AudioSource bgMusic = bgMusicObject != null ? bgMusicObject.GetComponent<AudioSource>() : null;
		
		if(bgMusic != null)
		{
			bgMusic.volume = GameController.Profile.MusicVolume; 
		}
		
	}
}
