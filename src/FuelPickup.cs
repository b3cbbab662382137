/*
 * First trigger contact only: runs the base pickup handling, then adds this pickup's quantity to
 * fuel, capped at the controller's maximum.
 */
using UnityEngine;

[AddComponentMenu("TORNENOR/Pickups/Fuel")]
public class FuelPickup : PickupBase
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
		_gameController.IncreaseFuel(this);
	}
}
