/*
 * On click, leaves a game for the Menu scene. It saves arcade progress first when in arcade mode,
 * and clears the GameController's pause and game-over flags before loading.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/GUI/Quit To Main Menu Button")]
public class QuitToMenuButtonController : MonoBehaviour {
	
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
		if (_gameController.GamePlayType == GameplayType.Arcade)
		{
			_gameController.SaveArcadeProgress();
		}

		_gameController.IsPaused = false;
		_gameController.IsGameOver = false;
		LoadingScreen.LoadLevel("Menu", true);
	}	
}
