/*
 * First trigger contact only: runs the base pickup handling, then passes the pickup to the game
 * controller, which adds coins only in tutorial play.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/Pickups/Coin")]
public class CoinPickup : PickupBase
{
    private bool IsProcessed;

	private void Start () 
	{
		base.Start();
	}
		
	private void Update()
	{
		base.Update();
	}

	private void OnTriggerEnter(Collider collider)
    {
        if(IsProcessed)
        {
            return;
        }

        IsProcessed = true;

		base.OnTriggerEnter(collider);
		_gameController.IncreaseCoins(this);
	}
}
