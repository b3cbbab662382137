/*
 * When clicked, hides the level start window through the scene's GameController and clears the
 * tutorial flag on the GUIController found in Start.
 */
using UnityEngine;

public class TapToStartButtonController : MonoBehaviour 
{
    GUIController _guiController;

    // Use this for initialization
	void Start () 
	{        
        _guiController = GameObject.Find("GUIController").GetComponent<GUIController>();
	}	

    void OnClick()
    {
        GameController gameController = (GameController)FindObjectOfType(typeof(GameController));
        gameController.HideStartLevelWindow();

        _guiController.IsInTutorial = false;
    }
}
