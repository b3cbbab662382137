/*
 * On click, clears the pause and game-over flags and loads the StartGameMenu scene. Before
 * loading, it leaves a static request telling StartGameMenuController to open training-mode level
 * selection.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/GUI/Quit To Level Selection Training Button")]
public class QuitToLevelSelectionTrainingModeController : MonoBehaviour {
	
	private GameController _gameController;

	// Use this for initialization
	void Start () {
		_gameController = GameController.GetGameController();
	}

	// Update is called once per frame
	void Update () {
		
	}

	private void OnClick()
	{
		_gameController.IsPaused = false;
		_gameController.IsGameOver = false;
		// A static field is used because it keeps its value across the scene load.
		StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.LaunchLevelSelectionTrainingMode;
		LoadingScreen.LoadLevel("StartGameMenu", true);
	}
}
