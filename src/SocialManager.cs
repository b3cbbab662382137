/*
 * Wraps Android Facebook plugin calls for login, logout, sharing a link post and storing the
 * user's profile name. Login and logout call FacebookAndroid.init with ApplicationID before
 * touching the session. Posting starts a login instead of posting when the session is invalid.
 * Start subscribes a logging handler to a static plugin event, which OnDestroy removes, and
 * captures one screenshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SocialManager : MonoBehaviour {

	 string userId;
	
	bool canUserUseFacebookComposer;
	/// <summary>
	/// Public and static, so other classes can read the screenshot filename without a reference to
	/// this component.
	/// </summary>
	public static string screenshotFilename = "someScreenshot.png";
	string ApplicationID = "YOUR_FACEBOOK_APP_ID";
	public string WebSiteUrl = "http://www.facebook.com/fendelio";
	public string ImageUrl3 = "http://www.elvalor.example/logo_128.png";
	
	public string	Title = "The Guillotines";
	
	void completionHandler( string error, object result )
	{
		
		if( error != null ) {
			
			
			bool	isSessionValid = FacebookAndroid.isSessionValid();
			if( isSessionValid )
			{
				Debug.Log("error");
				
			}
			
		}else {
			ResultLogger.logObject( result );
		}
	}
	
	void customRequestReceived( object result )
	{
		ResultLogger.logObject( result );
	}
	
	void Start () {
		FacebookManager.customRequestReceivedEvent += customRequestReceived;
		
		Application.CaptureScreenshot( screenshotFilename );
	}
	
	void OnDestroy () {
		// The event is static, so the handler goes with this object.
		FacebookManager.customRequestReceivedEvent -= customRequestReceived;
	}

	public void FacebookLogout(){
		FacebookAndroid.init(ApplicationID);
		FacebookAndroid.logout();
	
	}
	public bool IsSessionValidFacebook() {
		return FacebookAndroid.isSessionValid();
	}
	
	public void FacebookLogin()
	{
		FacebookAndroid.init(ApplicationID);
		bool	isSessionValidNow = FacebookAndroid.isSessionValid();
		
		
		Debug.Log("Facebook is session valid: "+ isSessionValidNow );
		
		// Only the email permission is requested, and only when no valid session exists; an
		// existing session is left as is.
		if(!isSessionValidNow)
		{
			string[] permissions = new string[] { "email" };
			FacebookAndroid.loginWithRequestedPermissions( permissions );	
		}
	}
	
	public bool FacebookCheckAndAskPermissions()
	{
		
		return true;
	}
	
	/// <summary>
	/// With an invalid session this starts a login and returns without posting, so the caller has
	/// to call again once login completes.
	/// </summary>
	public void FacebookPostMessage(string message){
		if(!FacebookAndroid.isSessionValid())
		{
			FacebookLogin();
			return;
		}
		
		if(!FacebookCheckAndAskPermissions())
			return;
		
		string accessToken = FacebookAndroid.getAccessToken();
		
		// The dialog opens only with a non-empty access token. It carries WebSiteUrl as the link,
		// Title as the name, ImageUrl3 as the picture and message as the caption.
		if( accessToken.Length > 0 )
		{
			Debug.Log( "Posting Message" );
			
			Dictionary<string, string> facebookDictionary;
			facebookDictionary = new Dictionary<string, string> ();
			facebookDictionary.Add ("link", WebSiteUrl);
			facebookDictionary.Add ("name", Title);
			facebookDictionary.Add ("picture", ImageUrl3);
			facebookDictionary.Add ("caption", message);
			FacebookAndroid.showDialog ("stream.publish", facebookDictionary);
			
		}
	}
	
	public static void FacebookSaveUserName()
	{
		
		FacebookAndroid.getAccessToken();
		
		// The graph request completes later, so the profile is updated and saved inside the
		// callback; on an error or a null result nothing is stored.
		Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET, (error, obj) =>
		               {
                if( error != null )
                {
                    return;
                }
                
                if( obj == null )
                {
                    return;
                }
				
				// Fallback name that is stored when the response has no name entry.
				string userName = "The user";
				// convert the object into our required Hashtable
    	 		 System.Collections.Hashtable hash = obj as System.Collections.Hashtable;
				
				 if(hash["name"] != null)
    			{
					userName = hash["name"].ToString();
 				}
				
				
				PlayerProfile.Current.UserNameFacebook = userName ;
				PlayerProfile.Current.Save();
			});  
		
	}
	

}
