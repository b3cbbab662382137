/*
 * Central state for a running level, reached by other components through GetGameController. It
 * holds coins, fuel, lives and the flags that triggers and menus read. Pausing and the start
 * window stop time by setting Time.timeScale to zero. A camera blend, advanced each frame from
 * Update, moves the time scale and camera between normal and slowed framings. Crashes and empty
 * fuel go through ProcessImpact to lost lives and GameOver, while Victory saves progress to the
 * shared PlayerProfile. It also loads levels, either whole or additively beside the current one.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("TORNENOR/Game Controller")]
public class GameController : MonoBehaviour 
{
	public PlayerController PlayerController;
	public GameplayType GamePlayType;
    AudioSource _defeatSoundFx;
    AudioSource _hitFloorSoundFx;
    AudioSource _characterSoundFx;
    AudioSource _victorySoundFx;
    AudioSource _backgroundMusic;
    /// <summary>
    /// Shared by all instances and scenes; created and loaded on first access to Profile.
    /// </summary>
    private static PlayerProfile _playerProfile;

    public int Coins;
	public int Objectives;
	public bool IsMainObjectiveAchieved;
	public bool IsPaused;
	public bool IsGameOver;
	public bool IsWaitingForVictoryMenu;
    private bool FirstTimeSoundGuillotine;
    private bool PlayGuillotineSoundNow;

    public bool IsWaitingForGameOverMenu;
    public bool IsInvertedPolarity;
	public bool IsInWaterfallGravity;
    public int CurrentLevel;
	
	public int Lives = 3;

    public int Fuel = 100;
    public int FuelConsumeQuantity = 2;
    public int MaxFuel = 100;

    public GUIController GUIController;
    /// <summary>
    /// Limits fuel use to one deduction per FuelConsumeDelayTime of scaled time;
    /// ActivateConsumeFuel sets it back.
    /// </summary>
    bool _canConsumeFuel = true;

    public string CurrentLevelName = string.Empty;
    
    const float FuelConsumeDelayTime = 0.25f;
    
    const float NormalGameTime = 1.0f;
    const float SlowGameTime = 0.25f;
    public const float DefaultTimeToSlowDownOrRestore = 5.0f;
    /// <summary>
    /// Length of the current blend in seconds; SlowDownCamera overwrites it even when it then
    /// refuses to start a new blend.
    /// </summary>
    float TimeToSlowDownOrRestore = DefaultTimeToSlowDownOrRestore;

    /// <summary>
    /// None means no blend runs; SlowingDown and Restoring are advanced by CalculateGameTime until
    /// it sets None again.
    /// </summary>
    GameTimeState _gameTimeState;
    float _slowDownTimeAccumulated;
    CameraController _cameraController;

    static GameController _currentGameController;

    /// <summary>
    /// Each constructed instance records itself as current, so the most recently constructed one is
    /// what GetGameController returns; nothing here clears it on destroy.
    /// </summary>
    public GameController()
	{
		_currentGameController = this;
	}

	public static PlayerProfile Profile
	{
        get
        {
            if (_playerProfile == null)
            {
                InitProfile();
            }

            return _playerProfile;
        }
    }

    static void InitProfile()
    {
        // A missing key yields -1, which falls back to profile 1.
        int activeProfile = PlayerPrefs.GetInt("ActiveProfile", -1);
        if (activeProfile == -1)
        {
            activeProfile = 1;
        }

        _playerProfile = new PlayerProfile(activeProfile);
        _playerProfile.Load();
    }

    void Start()
	{
		_cameraController = (CameraController) FindObjectOfType(typeof(CameraController));

        _characterSoundFx = GameObject.Find("Character").GetComponent<AudioSource>();

        // Needs _characterSoundFx, so it must stay after that find; it stops time until
        // HideStartLevelWindow is called.
        ShowStartLevelWindow();

        _defeatSoundFx = GameObject.Find("Defeat").GetComponent<AudioSource>();
        _hitFloorSoundFx = GameObject.Find("HitFloor").GetComponent<AudioSource>();
        _victorySoundFx = GameObject.Find("Victory").GetComponent<AudioSource>();
        _backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();

        IsWaitingForVictoryMenu = false;
		IsWaitingForGameOverMenu = false;
		IsGameOver = false;
		IsMainObjectiveAchieved = false;

        FirstTimeSoundGuillotine = false;
        PlayGuillotineSoundNow = false;
    }

    private void ShowStartLevelWindow()
	{
		StopGameExecution();
		this.GUIController.ShowStartLevelWindow(CurrentLevel);

		_characterSoundFx.Stop();
		PlayerController.GetComponent<AudioSource>().Stop();

        FirstTimeSoundGuillotine = false;
        PlayGuillotineSoundNow = false;
	}

	public void HideStartLevelWindow()
	{
		ResumeGameExecution();
        this.GUIController.HideStartLevelWindow();
        // The player's sound restarts muted; Update unmutes it once SoundGuillotineRoutine has
        // fired, 0.4 scaled seconds later.
        PlayerController.GetComponent<AudioSource>().Play();
		PlayerController.GetComponent<AudioSource>().mute = true;
		_characterSoundFx.Play();
	}

	public static GameController GetGameController()
	{
		return _currentGameController;
	}

	void Update() 
	{
		// A and S start a slowdown or restore blend over the default five seconds; N loads the
		// next level additively.
		if(Input.GetKeyDown(KeyCode.A))
		{
			this.SlowDownCamera(true, DefaultTimeToSlowDownOrRestore);
		}
		else if(Input.GetKeyDown(KeyCode.S))
		{
			this.SlowDownCamera(false, DefaultTimeToSlowDownOrRestore);
		}
		else if(Input.GetKeyDown(KeyCode.N))
		{
			StartCoroutine("LoadNextLevelAdditive");
		}
		else if(Input.GetKeyDown(KeyCode.M))
		{
			// Skips ahead: from CurrentLevel 0 this loads "ALevel 06" and leaves CurrentLevel at 5
			// once the load finishes.
			CurrentLevel += 4;
			StartCoroutine("LoadNextLevelAdditive");
		}

        // The camera and time-scale blend is frozen once the game is over and while time is stopped
        // (pause, victory), leaving the zero scale in place; it goes on when time runs again.
        if (_gameTimeState != GameTimeState.None && !IsGameOver && Time.timeScale > 0)
        {
            CalculateGameTime();
        }

        // Until the routine has fired, Update starts it again on each frame; ShowStartLevelWindow
        // clears both flags so the cycle repeats.
        if (!FirstTimeSoundGuillotine && !PlayGuillotineSoundNow)
        {
            StartCoroutine("SoundGuillotineRoutine", 0.4f);
        }

        if (PlayGuillotineSoundNow)
        {
            PlayerController.GetComponent<AudioSource>().mute = false;
            PlayGuillotineSoundNow = false;
        }

        // Escape returns to the start menu from the tutorial screen or after the round has ended,
        // choosing the menu action by play type; otherwise it toggles pause.
        if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (this.GUIController.IsInTutorial)
			{
				if(GamePlayType == GameplayType.Arcade)
				{
					StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchChallengeIntroTwoMode;
					LoadingScreen.LoadLevel("StartGameMenu", true);
				}
				else if(GamePlayType == GameplayType.Tutorial)
				{
					StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
					LoadingScreen.LoadLevel("StartGameMenu", true);
				}
			}
			else if (IsGameOver || IsMainObjectiveAchieved)
			{
                if (GamePlayType == GameplayType.Arcade)
                {
                    StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchChallengeIntroTwoMode;
                    LoadingScreen.LoadLevel("StartGameMenu", true);
                }
                else if (GamePlayType == GameplayType.Tutorial)
                {
                    StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
                    LoadingScreen.LoadLevel("StartGameMenu", true);
                }
            }
			else if(IsPaused)
			{
				ResumeGame();
			}
			else if (!IsGameOver && !IsPaused && !IsMainObjectiveAchieved)
			{
				// The pause runs through a coroutine, so time stops only after its yield, not
				// within this frame.
				PauseGame(0);
			}
		}
    }

    void FixedUpdate () 
	{
    }

	void CalculateGameTime()
	{
		_slowDownTimeAccumulated += Time.deltaTime;

		float newTimeScale = 0;
		
		// Dividing the accumulated scaled time by the current scale gives an estimate of real
		// elapsed time, then the blend length turns it into a fraction. If the scale held at 0.5
		// for one real second, accumulated is 0.5 and t = (0.5 / 0.5) / 5 = 0.2. The guard in
		// Update keeps the scale above zero here.
		float t = (_slowDownTimeAccumulated / Time.timeScale) / TimeToSlowDownOrRestore;
		
		if(_gameTimeState == GameTimeState.Restoring)
		{
            // Each frame lerps from the current values, not fixed start values, so the motion
            // eases out; Mathf.Lerp clamps t above 1.
            _cameraController.camera.fov = Mathf.Lerp(_cameraController.camera.fov, CameraController.FOVDefault, t);
            _cameraController.xAxisOffset = Mathf.Lerp(_cameraController.xAxisOffset, CameraController.XAxisOffsetDefault, t);

            float newYPosition = Mathf.Lerp(_cameraController.gameObject.transform.position.y, CameraController.CameraDefaultY, t);
            _cameraController.SetYPosition(newYPosition);

            newTimeScale = Mathf.Lerp(Time.timeScale, NormalGameTime, t);
			Time.timeScale = newTimeScale;
			
			// Ends the blend once the scale reaches normal or the blend length is used up,
			// snapping camera and time to the exact targets.
			if(newTimeScale >= NormalGameTime || _slowDownTimeAccumulated >= TimeToSlowDownOrRestore)
			{	
				Time.timeScale = NormalGameTime;
				_gameTimeState = GameTimeState.None;

                _cameraController.xAxisOffset = CameraController.XAxisOffsetDefault;
                _cameraController.camera.fov = CameraController.FOVDefault;
                _cameraController.SetYPosition(CameraController.CameraDefaultY);
			}
		}
		else if(_gameTimeState == GameTimeState.SlowingDown)
		{
            // Same easing, toward the zoomed, centred framing and the slow scale of 0.25.
            _cameraController.camera.fov = Mathf.Lerp(_cameraController.camera.fov, CameraController.ZoomDefault, t);
            _cameraController.xAxisOffset = Mathf.Lerp(_cameraController.xAxisOffset, CameraController.CameraCenterX, t);

            float newYPosition = Mathf.Lerp(_cameraController.gameObject.transform.position.y, CameraController.CameraCenterY, t);
            _cameraController.SetYPosition(newYPosition);

            newTimeScale = Mathf.Lerp(Time.timeScale, SlowGameTime, t);
			Time.timeScale = newTimeScale;

			// After this snap, time stays at 0.25 until something else sets Time.timeScale.
			if(newTimeScale <= SlowGameTime || _slowDownTimeAccumulated >= TimeToSlowDownOrRestore)
			{	
				Time.timeScale = SlowGameTime;
				_gameTimeState = GameTimeState.None;
                _cameraController.xAxisOffset = CameraController.CameraCenterX;
                _cameraController.camera.fov = CameraController.ZoomDefault;
                _cameraController.SetYPosition(CameraController.CameraCenterY);
			}
		}
	}

    public void FreezeCamera()
    {
        _cameraController.Freeze();
    }

    public void StopCameraEffects()
    {
		// Leaves camera and time scale at whatever in-between values the blend had reached.
		_gameTimeState = GameTimeState.None;
    }

    public void SlowDownCamera(bool slowCamera, float time)
	{
        // Stored before the guard, so a refused call still changes the length used by a blend
        // already running.
        TimeToSlowDownOrRestore = time;
		
		if(IsWaitingForVictoryMenu || IsGameOver || IsWaitingForGameOverMenu)
		{
			return;
		}

		// Resetting the accumulator lets a new call replace a blend in progress, easing on from
		// the camera's current state.
		_slowDownTimeAccumulated = 0;

		if(slowCamera)
		{
			_gameTimeState = GameTimeState.SlowingDown;
		}
		else
		{
			_gameTimeState = GameTimeState.Restoring;
		}
	}

    IEnumerator PauseGameRoutine(float delayInSeconds)
    {
        yield return new WaitForSeconds(delayInSeconds);

        // Time stops and the player and distance-activated sounds go quiet.
        StopGameExecution();
        IsPaused = true;
        PlayerController.GetComponent<AudioSource>().Stop();
        StopMovementObjectsSounds();
    }

    IEnumerator SoundGuillotineRoutine(float delayInSeconds)
    {
        yield return new WaitForSeconds(delayInSeconds);
        PlayGuillotineSoundNow = true;
        FirstTimeSoundGuillotine = true;
    }

    /// <summary>
    /// IsPaused stays false until the delay has passed and the coroutine runs.
    /// </summary>
    public void PauseGame(float delayInSeconds)
    {
        StartCoroutine("PauseGameRoutine", delayInSeconds);
    }

	/// <summary>
	/// Time returns to the normal scale of 1, not to any slowed scale held before the pause.
	/// </summary>
	public void ResumeGame()
	{
		PlayerController.GetComponent<AudioSource>().Play();
		ResumeGameExecution();
		IsPaused = false;
	}

    public void StopGameExecution()
	{
		Time.timeScale = 0;
	}

	public void ResumeGameExecution()
	{
		Time.timeScale = NormalGameTime;
	}

	public void IncreaseCoins(PickupBase pickup)
	{
		// In other play types, pickups leave Coins unchanged.
		if(GamePlayType == GameplayType.Tutorial)
		{
			Coins += pickup.Quantity;
		}
	}

	public void IncreaseObjectives(EnemyBase enemy)
	{
		// Ignored during a death sequence; an enemy marked as the main objective ends the level in
		// victory.
		if(IsWaitingForGameOverMenu)
		{
			return;
		}
		
		Objectives += enemy.Quantity;

		if(enemy.IsMainObjective)
		{
			Victory();
		}
	}

	public void IncreaseFuel(PickupBase pickup)
	{
		// Example: Fuel 95 plus a pickup of 20 gives 100 with MaxFuel 100.
		Fuel = Mathf.Clamp(Fuel + pickup.Quantity, 0, MaxFuel);
	}

	public void ConsumeFuel()
	{
		// Only arcade play uses fuel. With the default values, each 0.25 s window takes 2, so a
		// full tank of 100 lasts 50 deductions.
		if(GamePlayType == GameplayType.Arcade && _canConsumeFuel)
		{
			Fuel = Fuel - FuelConsumeQuantity;
			Fuel = Mathf.Clamp(Fuel, 0, MaxFuel);
            _canConsumeFuel = false;

            StartCoroutine(ActivateConsumeFuel());

            if (Fuel <= 0)
            {
                // Empty fuel starts the same death sequence as a crash; PlayGuillotineRotateEffect
                // picks its fixed-force branch when the passed collision has zero relative
                // velocity.
                StartCoroutine("ProcessImpact", new Collision());
            }
        }
	}

    IEnumerator ActivateConsumeFuel()
    {
        yield return new WaitForSeconds(FuelConsumeDelayTime);
        _canConsumeFuel = true;
    }

	public void Impact(Collision collision)
	{
		// Crashes during victory or an ongoing death sequence are ignored.
		if (!IsWaitingForVictoryMenu && !IsWaitingForGameOverMenu)
		{
			StartCoroutine("ProcessImpact", collision);
		}		
	}

	public void DisableParallax()
	{
		// Disables the first ConstantScroll found.
		ConstantScroll parallaxingController = (ConstantScroll) FindObjectOfType(typeof(ConstantScroll));
		parallaxingController.enabled = false;
	}

	IEnumerator ProcessImpact(Collision collision)
	{
		// Death sequence: stop the player sound, lock controls, tumble the body, play the hit
		// sound, then after 1.85 scaled seconds hide the halo and take a life.
		PlayerController.GetComponent<AudioSource>().Stop();

        if (GamePlayType == GameplayType.Arcade)
        {
            
        }
        else if (GamePlayType == GameplayType.Tutorial)
        {
            // Must come before IsWaitingForGameOverMenu is set, since SlowDownCamera refuses to
            // start while that flag is true; the 800-second length keeps the easing slow
            // throughout.
            SlowDownCamera(true, 800);
        }
        
        // Blocks Impact, IncreaseObjectives, EndLevel and SlowDownCamera while the sequence runs.
        IsWaitingForGameOverMenu = true;

		DisablePlayerController();
		PlayGuillotineRotateEffect(collision);
		DisableShadow();

        _hitFloorSoundFx.Play();
		yield return new WaitForSeconds(1.85f);
		DisableHalo();

		IsWaitingForGameOverMenu = false;
		// With Lives at 1 this reaches 0 and GameOver follows; with lives left, the flags are
		// cleared and nothing here restarts play.
		Lives--;

		if(Lives <= 0)
		{
            Lives = 0;
			GameOver();
			yield break;
		}
	}

	public void PlayGuillotineRotateEffect(Collision collision)
    {
        // Freeing all constraints lets the added torque spin the body.
        PlayerController.gameObject.rigidbody.constraints = RigidbodyConstraints.None;

        // A real hit spins the body by its vertical direction: a normalized y of -0.5 gives a
        // torque of -500 about z.
        if (collision.relativeVelocity.magnitude > 0)
        {
            PlayerController.gameObject.rigidbody.AddForce(Vector3.right * 650);
            PlayerController.gameObject.rigidbody.AddTorque(new Vector3(0, 0, collision.relativeVelocity.normalized.y * 1000));
        }
        else
        {
            PlayerController.gameObject.rigidbody.AddForce(Vector3.right * 100);
            PlayerController.gameObject.rigidbody.AddTorque(new Vector3(0, 0, 50));
        }
    }
    public void DisableHalo()
    {
        // Requires a direct child named Halo on the player object.
        GameObject halo = PlayerController.gameObject.transform.FindChild("Halo").gameObject;
        halo.SetActive(false);
    }

    public void DisableShadow()
    {
        // Requires a direct child named Shadow on the player object.
        GameObject shadow = PlayerController.gameObject.transform.FindChild("Shadow").gameObject;
        shadow.SetActive(false);
    }

    public void DisablePlayerController()
    {
        PlayerController.enabled = false;
    }

	public void GameOver()
	{
		PlayerController.GetComponent<AudioSource>().Stop();
		IsGameOver = true;
		IsPaused = false;

        // The music fade starts before time stops; time stays at zero until OnLevelWasLoaded
        // restores it.
        StartCoroutine(Crossfade(_backgroundMusic));
		_defeatSoundFx.Play();
		
		this.GUIController.ShowGameOver();
		StopGameExecution();
        StopMovementObjectsSounds();
    }

	public void RestartLevel()
	{
		// Reloads the scene by its current name with both zone flags cleared.
		IsInvertedPolarity = false;
		IsInWaterfallGravity = false;

		LoadingScreen.LoadLevel(Application.loadedLevelName, false);
	}

	public void Victory()
	{
		PlayerController.GetComponent<AudioSource>().Stop();
		
		IsGameOver = false;
		IsMainObjectiveAchieved = true;

        // Coins are saved only in tutorial play; completion is saved in every play type, before
        // the GUI shows victory and time stops.
        if(GamePlayType == GameplayType.Tutorial)
        {
            SaveCoins();
        }

		SaveLevelComplete();

		StartCoroutine(Crossfade(_backgroundMusic));
		_victorySoundFx.Play();
		
		this.GUIController.ShowVictory();
		StopGameExecution();
        StopMovementObjectsSounds();
    }

    private void StopMovementObjectsSounds()
    {
        // Stops each distance-activated scene object whose sound is currently playing.
        Object[] sceneObjects = FindSceneObjectsOfType(typeof(ActivateByDistanceBehavior));

        if (sceneObjects != null && sceneObjects.Length > 0)
        {
            foreach (ActivateByDistanceBehavior sceneObject in sceneObjects)
            {
                if ((sceneObject.SoundToPlay != null) && sceneObject.SoundToPlay.isPlaying)
                {
                    sceneObject.SoundToPlay.Stop();
                }
            }
        }
    }

    public void SaveCoins()
	{
		// Keeps the best coin total per level; a lower or equal run leaves it, though the profile
		// is saved either way.
		int bestResult = Profile.GetLevelCoins(CurrentLevel);

		if(bestResult < Coins)
		{
			Profile.SetLevelCoins(CurrentLevel, Coins);
		}

        Profile.Save();
    }

	public void SaveArcadeProgress()
	{
		// Records the highest level reached in master mode and saves only when that value rises.
		if(CurrentLevel > Profile.LevelAchievedMasterMode)
		{
			Profile.LevelAchievedMasterMode = CurrentLevel;
			Profile.Save();
		}
	}

	public void SaveLevelComplete()
	{
		Profile.SetLevelCompleted(CurrentLevel);
		Profile.Save();
	}

	IEnumerator ReloadLevel()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel("Demo");
	}

	void OnLevelWasLoaded(int level) 
	{
		ResumeGameExecution();
		IsPaused = false;
		IsGameOver = false;
		IsMainObjectiveAchieved = false;
		IsInvertedPolarity = false;
		IsInWaterfallGravity = false;
		CurrentLevelName = Application.loadedLevelName;

        string levelNumber = string.Empty;

		// CurrentLevel is the zero-based number in the scene name. Tutorial digits start at index
		// 6, so "Level 03" gives "03" and CurrentLevel 2. Other play types read from index 7,
		// which suits names like "ALevel 03".
		if(GamePlayType == GameplayType.Tutorial)
		{
			levelNumber = CurrentLevelName.Substring(6, 2);
		}
		else
		{
			levelNumber = CurrentLevelName.Substring(7, 2);
		}

        CurrentLevel = System.Convert.ToInt32(levelNumber) - 1;
	}

	public void NextLevel()
	{
		// From CurrentLevel 2 this becomes 3 and "Level 04" loads, since scene numbers start at
		// one.
		CurrentLevel++;

        string levelToLoad = (CurrentLevel + 1).ToString("00");
		LoadingScreen.LoadLevel("Level " + levelToLoad, false);
	}

    public static void LoadLevel(int levelNumber)
    {
        // Takes the scene number itself, not the zero-based index.
        LoadingScreen.LoadLevel("Level " + levelNumber.ToString("00"), true);
    }

    public IEnumerator LoadNextLevelAdditive()
    {
        // Loads the following additive scene beside the current one, moves its GameRoot ahead of
        // the player, and removes the old root later.
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;

        GameObject newGameRoot = null;
        GameObject currentGameRoot = GameObject.Find("GameRoot");

        // CurrentLevel + 2 because CurrentLevel is zero-based and names the scene now playing.
        AsyncOperation async = Application.LoadLevelAdditiveAsync("ALevel " + (CurrentLevel + 2).ToString("00"));
        yield return async;

        // Any GameRoot other than the one found before loading counts as new; if there are
        // several, the last found is used.
        GameObject[] gameRoots = SearchUtils.FindObjectsWithName("GameRoot");

        foreach (GameObject obj in gameRoots)
        {
            if (obj != currentGameRoot) newGameRoot = obj;
        }

        if (newGameRoot != null)
        {
            float newXPosition = PlayerController.gameObject.transform.position.x;
            // Rounds the player's x to the nearest 100 and adds one block: x = 240 gives (2 + 1) *
            // 100 = 300.
            newXPosition = (Mathf.RoundToInt(newXPosition / 100) + 1) * 100;

            // Translate shifts the root by that amount rather than placing it there.
            newGameRoot.transform.Translate(new Vector3(newXPosition, 0, 0));
        }

        // The old root lasts three more scaled seconds before it is destroyed, and CurrentLevel
        // advances only then.
        yield return new WaitForSeconds(3);
        Destroy(currentGameRoot);
        CurrentLevel++;
    }

    IEnumerator Crossfade(AudioSource source)
    {
        // Lowers the volume in steps of 0.0001 from the profile's music volume, then stops the
        // source.
        float i = Profile.MusicVolume;
        while (i > 0)
        {
            source.volume = i;
            i -= .0001f;
        }

        source.Stop();

        yield return new WaitForSeconds(0f);
    }
}
