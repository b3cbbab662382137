using UnityEngine;

[AddComponentMenu("TORNENOR/GUI/Restart Level Button")]
public class RestartButtonController : MonoBehaviour {
	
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
		// Arcade progress is saved before restarting, the same as when quitting to the menu.
		if (_gameController.GamePlayType == GameplayType.Arcade)
		{
			_gameController.SaveArcadeProgress();
		}

		_gameController.RestartLevel();
	}
}
