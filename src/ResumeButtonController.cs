using UnityEngine;

[AddComponentMenu("TORNENOR/GUI/Resume Button")]
public class ResumeButtonController : MonoBehaviour {
	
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
		// Only resumes when paused, so extra presses do nothing.
		if (_gameController.IsPaused)
		{						
			_gameController.ResumeGame();
		}
	}
}
