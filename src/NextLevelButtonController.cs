using UnityEngine;

public class NextLevelButtonController : MonoBehaviour {
	
	private GameController _gameController;	
	
	// Use this for initialization
	void Start () {
		_gameController = GameController.GetGameController();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Uses the controller cached in Start, so a click must not come before Start runs.
	/// </summary>
	private void OnClick()
	{
		_gameController.NextLevel();
	}
}
