/*
 * Sets the game controller's waterfall-gravity flag while the object named Player is inside this
 * trigger and clears it on exit; other colliders are ignored.
 */
using UnityEngine;

public class EnterWaterfall : MonoBehaviour 
{
	private GameController _gameController;
	
	private void Start()
	{
		_gameController = GameObject.Find ("GameController").GetComponent<GameController>();
	}
	
	private void Update()
	{
	}

	protected void OnTriggerEnter(Collider collider)
	{
		if (collider.name == "Player")
		{
			_gameController.IsInWaterfallGravity = true;
		}
	}

	protected void OnTriggerExit(Collider collider)
	{
		if (collider.name == "Player")
		{
			_gameController.IsInWaterfallGravity = false;
		}
	}
}
