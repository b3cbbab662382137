/*
 * A share button for the network named by SocialID. Start shows it only for Weibo when the stored
 * language is simplified Chinese, or for Facebook otherwise. On click it posts a localized
 * message, and Facebook posts need a SocialManager on the same GameObject.
 */
using System;
using System.Text;
using UnityEngine;

public class ShareToFacebookController : MonoBehaviour {
	
	protected GameController _gameController;
	public GameObject _socialButton;

	public string MessageID ;
	public string SocialID;

	// Use this for initialization
	void Start () {
		_gameController = GameController.GetGameController();
		bool isSimplifiedChinese = PlayerPrefs.GetString("Language") == "ChineseSimplified";
		
		// The button is hidden first, so it stays hidden when SocialID is anything other than
		// Facebook or Weibo.
		_socialButton.SetActiveRecursively(false);
		if((SocialID == "Weibo" && isSimplifiedChinese) || (SocialID == "Facebook" && !isSimplifiedChinese))
		{
			_socialButton.SetActiveRecursively(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnClick()
	{
		Debug.Log("ONCLICK " + SocialID);
		if(SocialID == "Facebook")
		{
			PostMessageOnFacebook();
		}
		else if(SocialID == "Weibo")
		{
			ShareToWeibo();
		}
	}

	private void PostMessageOnFacebook()
	{
		string message = Localization.instance.Get("PostMessage");
		SocialManager manager = GetComponent<SocialManager>();
		SocialManager.FacebookSaveUserName();
		// The format gets the stored Facebook user name and the one-based level, so a CurrentLevel
		// of 4 is posted as 5.
		string text = String.Format(message, PlayerProfile.Current.UserNameFacebook 
		                            ,(_gameController.CurrentLevel + 1));
		manager.FacebookPostMessage(text);
	}

	private void ShareToWeibo()
	{
		string message = Localization.instance.Get(MessageID);
		// Only the "PostMessage" key is formatted, with an empty name and the one-based level. Any
		// other MessageID text is posted as-is.
		string weiboMessage = MessageID == "PostMessage" ? string.Format(message, string.Empty, _gameController.CurrentLevel + 1) : message;
		WeiboManagerAndroid weiboManager = new WeiboManagerAndroid();
		weiboManager.PostMessage(weiboMessage);
	}
}
