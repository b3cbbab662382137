/*
 * While this object overlaps a trigger named LeftLimit or RightLimit, it forbids dragging further
 * that way on the assigned GesturesController, and it allows dragging again on exit.
 * GestureController must be set in the Inspector.
 */
using UnityEngine;

public class LimitGesturesController : MonoBehaviour {
	
	public GesturesController GestureController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected void OnTriggerEnter (Collider collider)
	{
		if (collider.name == "LeftLimit")
		{
			GestureController.DenyLeftDrag = true;
		}
		
		if (collider.name == "RightLimit")
		{
			GestureController.DenyRightDrag = true;
		}
	}
	
	protected void OnTriggerExit (Collider collider)
	{
		if (collider.name == "LeftLimit")
		{
			GestureController.DenyLeftDrag = false;
		}
		
		if (collider.name == "RightLimit")
		{
			GestureController.DenyRightDrag = false;
		}
	}
}
