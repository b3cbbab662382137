/*
 * Compares the profile's completed level count with LevelsToUnLock every frame, showing the
 * unlocked part once it is reached and otherwise the locked part with the required level number.
 */
using UnityEngine;

public class WallpaperController : MonoBehaviour 
{
	public int LevelsToUnLock = 0;
	public Transform LockedPart;
	public Transform UnlockedPart;

	// Use this for initialization
	void Start () 
	{
		LockedPart.gameObject.SetActiveRecursively(true);
		UnlockedPart.gameObject.SetActiveRecursively(false);
	}	

	void Update () 
	{
        int numberLevelsCompleted = GameController.Profile.NumberLevelsCompleted();
		if ( numberLevelsCompleted >= LevelsToUnLock )
		{
			LockedPart.gameObject.SetActiveRecursively(false);
			UnlockedPart.gameObject.SetActiveRecursively(true);
		}
		else
		{
			LockedPart.gameObject.SetActiveRecursively(true);
			UnlockedPart.gameObject.SetActiveRecursively(false);

			LockedPart.transform.FindChild("lb_level").GetComponent<UILabel>().text = "LEVEL: " + LevelsToUnLock.ToString("00");
		}
		
		// The count label is found under LockedPart's third ancestor, so this hierarchy depth must
		// be kept; 3 completed levels show as LEVELS: 03.
		LockedPart.parent.parent.parent.FindChild("lb_levels").GetComponent<UILabel>().text = "LEVELS: " + numberLevelsCompleted.ToString("00");
	}	
}
