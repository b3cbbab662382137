/*
 * In Arcade mode, removes some of the enemies that are not the main objective at scene start by
 * destroying their parent object; other modes and main objectives are left alone.
 */
using UnityEngine;

public class EnemyRandomDestroyer : MonoBehaviour  {
	
	protected GameController _gameController;

	void Start()
    {
        _gameController = GameController.GetGameController ();

        if(_gameController.GamePlayType == GameplayType.Arcade)        
        {
            if(GetComponent<EnemyBase>().IsMainObjective)
            {
                return;
            }

            // One engine generator serves every enemy, so enemies started together roll apart.
            int number = Random.Range(0,100);
            // The roll is 0 to 99, and 34 of those values leave remainder 0, so each enemy is
            // removed with a 34% chance.
            number %= 3;

            if(number == 0)
            {
                DestroyObject(gameObject.transform.parent.gameObject);
            }
        }
	}
}
