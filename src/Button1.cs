/*
 * Loads the scene named "Level 01" whenever OnClick is invoked.
 */
using UnityEngine;

public class Button1 : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnClick()
	{
		// The scene must be listed in the build settings.
		Application.LoadLevel("Level 01");
	}
}
