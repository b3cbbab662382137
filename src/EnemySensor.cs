using UnityEngine;

[AddComponentMenu("TORNENOR/Enemies/Enemy Sensor")]
public class EnemySensor : MonoBehaviour {

	protected GameController  _gameController;
	private EnemyBase _parentEnemy;

	void Start ()
    {
		_gameController =  GameController.GetGameController();
	}
	
	void OnTriggerEnter(Collider collider)
    {
        // The enemy is looked up on entry, and exit depends on it, so an exit without a prior
        // entry would dereference null.
        _parentEnemy = gameObject.transform.parent.GetComponentInChildren<EnemyBase>();

        if (_parentEnemy.IsMainObjective)
        {
            // The camera slows only near the main objective, and it resumes on exit with the same
            // duration.
            _gameController.SlowDownCamera(true, GameController.DefaultTimeToSlowDownOrRestore);
        }
	}
	
	void OnTriggerExit(Collider collider)
    {
        if (_parentEnemy.IsMainObjective)
        {
            _gameController.SlowDownCamera(false, GameController.DefaultTimeToSlowDownOrRestore);
        }
	}
}
