/*
 * While any collider is inside this trigger, the game controller's inverted-polarity flag is on;
 * any exit clears it, whatever else is still inside.
 */
using UnityEngine;

public class EnterMagnet : MonoBehaviour 
{
	public GameController _gameController;

	protected void Start()
	{
		_gameController = GameController.GetGameController();
	}
		
	private void Update()
	{
	}

	protected void OnTriggerEnter(Collider collider)
	{
		_gameController.IsInvertedPolarity = true;
	}
	
	protected void OnTriggerExit(Collider collider)
	{
		_gameController.IsInvertedPolarity = false;
	}
}
