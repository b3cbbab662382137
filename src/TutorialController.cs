using UnityEngine;

public class TutorialController : MonoBehaviour 
{
	Transform _tutorialWindow;
	UISlicedSprite _dynamicImage;
	public Transform StartLevelLabelOne;
	public Transform StartLevelButton;

	GameController _gameController; 
	
	// Use this for initialization
	void Start () 
	{
		_gameController = GameObject.Find("GameController").GetComponent<GameController>();
		_tutorialWindow = GameObject.Find("TutorialWindow").GetComponent<Transform>();
		_dynamicImage = GameObject.Find("DynamicTutorialImage").GetComponent<UISlicedSprite>();

		// Tutorial levels keep the tutorial window and hide the start controls until the close
		// button swaps them.
		if ( IsTutorialLevel(_gameController.CurrentLevel + 1) )
		{
			StartLevelLabelOne.gameObject.SetActiveRecursively(false);
			StartLevelButton.gameObject.SetActiveRecursively(false);
		}
		else
		{			
			_tutorialWindow.gameObject.SetActiveRecursively(false);
			_dynamicImage.gameObject.SetActiveRecursively(false);

			if ( GameObject.Find("StartLevelNumberLabel") != null )
			{
				string levelInitialString = Localization.instance.Get ("Level");
                GameObject.Find("StartLevelNumberLabel").GetComponent<UILabel>().text = levelInitialString.Replace("{0}", (_gameController.CurrentLevel + 1).ToString("00"));			
			}
		}
	}	

	/// <summary>
	/// Determines whether the level is a tutorial level or not
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified level is a tutorial level; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='level'>
	/// The level number.
	/// </param>
	private bool IsTutorialLevel(int level)
	{
        // Arcade play never shows tutorials.
        if (_gameController.GamePlayType == GameplayType.Arcade)
        {
            return false;
        }
		// Levels are one based: the first two, then every fifth from 6 up to 41.
		if ( level == 1 || level == 2 || level == 6 || level == 11 || level == 16 || level == 21 || level == 26 || level == 31 || level == 36 || level == 41 )
		{
			return true;
		}
		return false;
	}

	// Update is called once per frame
	void Update () 
	{
	
	}	
}
