using UnityEngine;

public class Button3 : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnClick()
	{
		// Scene name must match one in the build settings.
		Application.LoadLevel ("Level 03");
	}
}
