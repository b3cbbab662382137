/*
 * Drives one level tile on the level-selection screen. Start finds the child widgets by name, and
 * every frame SetCoins refreshes them from the shared player profile. The stars show how many
 * coins the level has earned. A lock sprite marks a tile whose parent banner needs more total
 * coins than the profile holds. Either the select button or the other button is shown, depending
 * on whether the level is completed. StartLevel loads the level only while the tile is not
 * blocked.
 */
using UnityEngine;

public class LevelInfoController : MonoBehaviour {

	public int LevelNumber;

	private int _coinsToUnblock;

	private UISlicedSprite _star1;
	private UISlicedSprite _star2;
	private UISlicedSprite _star3;
	private UISlicedSprite _starBlocked;
	private UIImageButton _guillotineBlockedButton;
	private UIImageButton _selectLevelImageButton;

	private bool _isBlocked;

	// Use this for initialization
	void Start () {
		// Init label or level number.
		var label = this.gameObject.transform.FindChild("LevelNumber").GetComponent<UILabel>();
		// The "00" format pads to two digits, so level 7 shows as "07".
		label.text = LevelNumber.ToString("00");

		_star1 = this.gameObject.transform.FindChild("Star1").GetComponent<UISlicedSprite>();
		_star2 = this.gameObject.transform.FindChild("Star2").GetComponent<UISlicedSprite>();
		_star3 = this.gameObject.transform.FindChild("Star3").GetComponent<UISlicedSprite>();
		_starBlocked = this.gameObject.transform.FindChild("StarBlocked").GetComponent<UISlicedSprite>();
		_guillotineBlockedButton = this.gameObject.transform.FindChild("GuillotineBlockedButton").GetComponent<UIImageButton>();
		_selectLevelImageButton = this.gameObject.transform.FindChild("LevelSelectButton").GetComponent<UIImageButton>();
	}
	
	// Update is called once per frame
	void Update () {
		SetCoins();
	}

	private void SetCoins()
	{
		// The unlock cost comes from the parent banner each frame, so the tile's direct parent
		// needs a ModuleBannerInfoController.
		_coinsToUnblock = this.transform.parent.GetComponent<ModuleBannerInfoController>().CoinsToUnLock;

		// Profile levels are indexed from zero while LevelNumber starts at one, so level 1 reads
		// index 0. A value outside 0 to 3 leaves the stars as they were.
		int levelCoins = GameController.Profile.GetLevelCoins(LevelNumber - 1);
		if (levelCoins == 0) {
			_star1.enabled = false;
			_star2.enabled = false;
			_star3.enabled = false;
		}
		if (levelCoins == 1) {
			_star1.enabled = true;
			_star2.enabled = false;
			_star3.enabled = false;
		}
		if (levelCoins == 2) {
			_star1.enabled = true;
			_star2.enabled = true;
			_star3.enabled = false;
		}
		if (levelCoins == 3) {
			_star1.enabled = true;
			_star2.enabled = true;
			_star3.enabled = true;
		}

		// For example, a banner cost of 30 with 25 total coins blocks the tile, while 30 or more
		// unblocks it.
		if (GameController.Profile.TotalCoins < _coinsToUnblock)
		{
			_starBlocked.enabled = true;
			_isBlocked = true;
		}
		else{
			_starBlocked.enabled = false;
			_isBlocked = false;
		}

		if(GameController.Profile.IsLevelCompleted(LevelNumber - 1))
		{
			NGUITools.SetActive(_guillotineBlockedButton.gameObject, false);
			NGUITools.SetActive(_selectLevelImageButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(_guillotineBlockedButton.gameObject, true);
			NGUITools.SetActive(_selectLevelImageButton.gameObject, false);
		}

		// Turning off the first collider found in the children keeps a blocked tile from taking
		// clicks.
		if (_isBlocked)
		{
			GetComponentInChildren<Collider>().enabled = false;
		}
	}

	public void StartLevel()
	{
		// A blocked tile ignores the request even if its button is clicked.
		if (!_isBlocked) {
			GameController.LoadLevel(LevelNumber);
		}
	}
}
