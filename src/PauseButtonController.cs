using UnityEngine;


[AddComponentMenu("TORNENOR/GUI/Pause Button")]
public class PauseButtonController : MonoBehaviour {
	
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
		// Presses while already paused are ignored, so pause is not applied twice.
		if (!_gameController.IsPaused)
		{			
			_gameController.PauseGame(0f);
		}
	}
}
