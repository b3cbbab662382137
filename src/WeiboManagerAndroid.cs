/*
 * Wraps Java methods on the current Android activity for authorising with Weibo and posting to it.
 * LoadWeiboComponent looks up the UnityPlayer class and its currentActivity once and stores them
 * in static fields that every instance shares. Authorize and PostMessage call it before invoking
 * activity methods by name.
 */
using UnityEngine;
using System.Collections;


public class WeiboManagerAndroid
{
    public static AndroidJavaClass UnityPlayer;
    public static AndroidJavaObject Activity;

    float _accumulatedTime;

    public WeiboManagerAndroid()
    {

    }
    private void LoadWeiboComponent()
    {
        if(UnityPlayer == null)
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        if(Activity == null)
        {
            Activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    /// <summary>
    /// Uses Activity without loading it, so Authorize or PostMessage must have run first.
    /// </summary>
    IEnumerator GetStatus()
    {
        string Status = Activity.Call<string>("GetStatus");
        _accumulatedTime = 0;
        // Polls every half second until the activity reports something other than null, empty or
        // "NotExecuted". It gives up after 30 seconds of waits, which is 60 polls.
        while((Status == null || Status == string.Empty || Status == "NotExecuted") && _accumulatedTime < 30.0f)
        {
            // Adds the fixed wait length rather than measured time.
            _accumulatedTime += 0.5f;
            yield return new WaitForSeconds(0.5f);
            Status = Activity.Call<string>("GetStatus");
        }
        if(Status == "True")
        {
        }
    }
    public void Authorize()
    {
        LoadWeiboComponent();
        Activity.Call("AuthorizeWeibo");
    }

    public void PostMessage(string message)
    {
        LoadWeiboComponent();
        Activity.Call("AuthorizeAndPublishWeibo", message);
    }
}
