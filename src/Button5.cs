using UnityEngine;

public class Button5 : MonoBehaviour 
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
		Application.LoadLevel ("Level 05");
	}
}
