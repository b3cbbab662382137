/*
 * Forwards a menu button's click to the menu controller found in the scene. It checks
 * MainMenuController first, then StartGameMenuController, then ExtrasMenuController, and passes
 * the button's GameObject so that controller can act on its name.
 */
using UnityEngine;

public class MainMenuButtonController : MonoBehaviour {

	private MainMenuController _controller;
	private StartGameMenuController _startGameController;
	private ExtrasMenuController _extrasMenuController;
	// Use this for initialization
	void Start () {
		_controller = (MainMenuController)FindObjectOfType(typeof(MainMenuController));
		if(_controller == null)
		{
			_startGameController = (StartGameMenuController)FindObjectOfType(typeof(StartGameMenuController));
		}
		if(_startGameController == null)
		{
			_extrasMenuController = (ExtrasMenuController)FindObjectOfType(typeof(ExtrasMenuController));
		}
	}

	private void OnClick()
	{
		if(_controller != null)
		{
			_controller.ButtonPressed(gameObject);	
		}
		else if(_startGameController != null)
		{
			_startGameController.ButtonPressed(gameObject);
		}
		else
		{
			// Reached only when Start found neither of the first two controllers.
			_extrasMenuController.ButtonPressed(gameObject);
		}
	}
}
