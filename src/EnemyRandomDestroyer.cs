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

            // The seed comes from the clock, so enemies started within the same tick roll the same
            // number.
            System.Random rand = new System.Random((int)System.DateTime.Now.Ticks);

            int number = rand.Next(0,100);
            // Values 0 to 99 mod 3 give 0 on 34 of 100 results, so about one in three side enemies
            // is removed.
            number %= 3;

            if(number == 0)
            {
                DestroyObject(gameObject.transform.parent.gameObject);
            }
        }
	}
}
