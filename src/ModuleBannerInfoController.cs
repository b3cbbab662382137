/*
 * Every frame this shows either the module banner's title or its lock label, depending on whether
 * the profile's total coins reach CoinsToUnLock. It also writes the cost as two digits into the
 * lock label. Level tiles read CoinsToUnLock from this banner to decide whether they are blocked.
 */
using UnityEngine;

public class ModuleBannerInfoController : MonoBehaviour {
	
	public int CoinsToUnLock;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int starsCount = GameController.Profile.TotalCoins;

		// Reaching the cost exactly unlocks the module, so 30 coins against a cost of 30 shows the
		// title.
		if(starsCount >= CoinsToUnLock)
		{
			gameObject.transform.FindChild("BannerTitle").GetComponent<UILabel>().enabled = true;
			NGUITools.SetActive(gameObject.transform.FindChild("LockModuleTitle").gameObject, false);
		}
		else
		{
			gameObject.transform.FindChild("BannerTitle").GetComponent<UILabel>().enabled = false;
			NGUITools.SetActive(gameObject.transform.FindChild("LockModuleTitle").gameObject, true);
		}	

		gameObject.transform.FindChild("LockModuleTitle").FindChild("ModuleNumberOfStars").GetComponent<UILabel>().text = this.CoinsToUnLock.ToString("00");
	}
}
