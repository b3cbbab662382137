/*
 * Closes the tutorial window and its image on click, then reveals the level start label and button
 * and fills in the level number label. Start marks the GUIController as being in a tutorial, and
 * the tap-to-start button clears that flag later.
 */
using UnityEngine;

public class TutorialCloseButtonController : MonoBehaviour 
{
	Transform _tutorialWindow;
	UISlicedSprite _dynamicImage;
	public Transform StartLevelLabelOne;
	public Transform StartLevelButton;

	GameController _gameController;

    GUIController _guiController;

	// Use this for initialization
	void Start () 
	{		
		_gameController = GameObject.Find("GameController").GetComponent<GameController>();
		_tutorialWindow = GameObject.Find("TutorialWindow").GetComponent<Transform>();
		_dynamicImage = GameObject.Find("DynamicTutorialImage").GetComponent<UISlicedSprite>();
        _guiController = GameObject.Find("GUIController").GetComponent<GUIController>();

        _guiController.IsInTutorial = true;
	}	

	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick()
	{
		_tutorialWindow.gameObject.SetActiveRecursively(false);
		_dynamicImage.gameObject.SetActiveRecursively(false);
		
		StartLevelLabelOne.gameObject.SetActiveRecursively(true);		
		StartLevelButton.gameObject.SetActiveRecursively(true);

		if ( GameObject.Find("StartLevelNumberLabel") != null )
		{
			string levelInitialString = Localization.instance.Get ("Level");
			// Puts CurrentLevel + 1, padded to two digits, into the {0} of the localized Level
			// text, so CurrentLevel 4 gives 05.
			GameObject.Find("StartLevelNumberLabel").GetComponent<UILabel>().text = levelInitialString.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));			
		}
	}	
}
