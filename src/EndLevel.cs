/*
 * Level-end trigger that stays inert for ten seconds after start. After that, a contact either
 * ends a tutorial run with victory or game over, or streams in the next level for other play
 * types.
 */
using System.Collections;
using UnityEngine;

public class EndLevel : MonoBehaviour
{
	protected GameController _gameController;
	private bool _isEnabled;
	public float XOffsetToLoadNextLevel;
	private PlayerController player;
	private GameController gameController;

	protected void Start()
	{
		_gameController = GameController.GetGameController();
		StartCoroutine("EnableTrigger");
	}
	
	private IEnumerator EnableTrigger()
	{
		yield return new WaitForSeconds(10);
		_isEnabled = true;
	}

	private void Update()
	{
	}

	protected void OnTriggerEnter(Collider collider)
	{
		if(!_isEnabled)
		{
			return;
		}

		if(_gameController.IsWaitingForVictoryMenu || _gameController.IsWaitingForGameOverMenu)
		{
			return;
		}

		// Cleared so a second contact does nothing; only the startup coroutine ever sets it true.
		_isEnabled = false;

		if(_gameController.GamePlayType == GameplayType.Tutorial)
		{
			if(!_gameController.IsMainObjectiveAchieved)
			{
				_gameController.GameOver();
			}
			else
			{
				_gameController.Victory();
			}
		}
		else
		{
			StartCoroutine("LoadNextLevelAdditive");
		}
	}
	
	private IEnumerator LoadNextLevelAdditive()
	{
		return _gameController.LoadNextLevelAdditive();
	}
}
